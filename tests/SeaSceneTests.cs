/*
 * Checks how SceneBuilder dresses the sea scene. The ambient is picked from the hour and the storm
 * days, or from the multiplayer session. The tests then follow that choice through the shader
 * globals, materials, sun halo, clouds, stars, fog and waves. They also check how the sea, the sea
 * bed, the camera, the fog and the wind arrow follow the player ship. Sea runs the given commands,
 * loads the sea scene, and returns the ambient entry picked by ambientType.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SeaSceneTests : GameTest
{
	static SceneBuilder B { get { return Find<SceneBuilder>(); } }

	static Ambient Sea(params string[] set)
	{
		Run(set);
		Run("load sea");
		return B.ambient[B.ambientType];
	}

	static int CloudGroups()
	{
		// FindObjectsOfTypeAll also returns inactive objects. Counting distinct parents gives the
		// number of cloud groups, not the number of clouds.
		return ((GameObject[])Resources.FindObjectsOfTypeAll(typeof(GameObject))).Where(g => g.name == "CloudsPrefab(Clone)").Select(g => g.transform.parent).Distinct().Count();
	}

	[Fact]
	public void SceneBuilderDressesTheDaySeaThenStartsTheMission()
	{
		Ambient a = Sea("set MUI_Fade.hint 5", "set Player.hour 16");
		Assert.Equal(1, B.ambientType);
		Assert.Equal("Hint: storms slow every ship.", MUI_Fade.text);
		// The hint index moves on to (100+1+16)%35, which is 117%35=12.
		Assert.Equal((100 + 1 + 16) % 35, MUI_Fade.hint);
		Assert.Equal(a.colorAmbient, RenderSettings.ambientLight);
		Assert.Equal(a.specularPower, B.specular.material.GetInt("_power"));
		Color w = a.colorWater;
		// Alpha is set to 1 before comparing, because the hull and rigging materials get the water
		// color as opaque.
		w.a = 1;
		foreach (string m in new[] { "Hull_0", "Wood_rig_0" }) Assert.Equal(w, ((Material)Resources.Load("Materials/" + m)).GetColor("_Color"));
		Assert.Equal(a.colorLight, B.sunLight.GetComponent<Light>().color);
		Assert.Equal(a.colorSky, Shader.GetGlobalColor("_ColorSky"));
		Assert.Equal(a.colorHorizonSun, Shader.GetGlobalColor("_ColorFogSun"));
		Assert.Equal(0f, Shader.GetGlobalFloat("_Latern"));
		Assert.Equal(B.sunLight.forward, Shader.GetGlobalVector("_SunDir"));
		Transform halo = B.sunHalo.transform;
		// The halo sits 400 units along the negative sun direction, so dividing its position by
		// -400 gives back that direction.
		Assert.True(Vector3.Distance(halo.position / -400, B.sunLight.forward) < 1e-4f);
		Assert.Equal(new Vector2(0, 0.5f), halo.renderer.material.GetTextureOffset("_MainTex"));
		Assert.Equal(1.2f, halo.localScale.x);
		Assert.False(B.starsPrefab);
		Assert.InRange(CloudGroups(), 10, 20);
		CubemapRenderer c = Find<CubemapRenderer>();
		Assert.Equal(a.colorHorizon, c.bkgColor);
		Assert.Equal(63, c.faceMask);
		Assert.True(B.skyDome);
		Run("frames 1");
		// The player ship does not exist after the first frame. It appears on the second frame,
		// when the sky dome is removed.
		Assert.False(ShipControl.GetShip());
		Run("frames 1");
		Assert.False(B.skyDome);
		Assert.True(ShipControl.GetShip());
		Assert.Contains("Analytics: Gameplay/MissionStarted/town/1", log);
		Assert.Empty(errors);
	}

	[Fact]
	public void NightShowsTheMoonAndStarsForFourFrames()
	{
		Sea("set Player.hour 0");
		Assert.Equal(10, B.ambientType);
		Assert.Equal(new Vector2(0.5f, 0.5f), B.sunHalo.renderer.material.GetTextureOffset("_MainTex"));
		Assert.Equal(0.25f, B.sunHalo.transform.localScale.x);
		Assert.Equal(1f, Shader.GetGlobalFloat("_Latern"));
		Assert.Equal(0, CloudGroups());
		GameObject stars = B.starsPrefab;
		Assert.True(stars.activeSelf);
		Run("frames 3");
		Assert.True(stars);
		Run("frames 1");
		// The stars object survives three frames and is destroyed on the fourth.
		Assert.False(stars);
	}

	[Theory]
	[InlineData(12, 1, 9)]
	[InlineData(25, 1, 3)]
	[InlineData(6, 24, 5)]
	[InlineData(21, 28, 5)]
	[InlineData(5, 24, 7)]
	[InlineData(22, 24, 4)]
	[InlineData(12, 20, 9)]
	[InlineData(12, 26, 9)]
	public void AmbientFromTheHourTableStormOnEveryFourthDayAfter20(int hour, int day, int type)
	{
		// Day 24 or 28 with hours 6 to 21 gives the storm ambient 5, with 44 cloud groups. Days 20
		// and 26 at noon keep the normal ambient 9.
		Sea("set Player.hour " + hour, "set Player.day " + day);
		Assert.Equal(type, B.ambientType);
		Assert.Equal(type == 5, Weather.storm);
		Assert.Equal(type == 5, CloudGroups() == 44);
	}

	[Theory]
	[InlineData(21, true, 5)]
	[InlineData(5, true, 7)]
	[InlineData(22, true, 4)]
	[InlineData(12, false, 9)]
	public void MultiplayerTakesTheSessionsHourAndStorm(int hour, bool storm, int type)
	{
		// Player hour 0 and day 24 would give night or storm in single player, so matching rows
		// show that the session's hour and storm win.
		Run("set Player.hour 0", "set Player.day 24", "set Scenes.multiHour " + hour, "set Scenes.multiAllowStorm " + storm, "load MultiStart", "wait 1");
		Assert.Equal(type, B.ambientType);
		Assert.NotNull(Find<Mission_Multiplayer>());
	}

	[Theory]
	[InlineData(1, false, 200, 1)]
	[InlineData(104, false, 250, 1)]
	[InlineData(202, false, 120, 1)]
	[InlineData(100, true, 150, 1.5f)]
	public void SunAngleAndFogByPlace(int area, bool openWorld, float angle, float fog)
	{
		Ambient a = Sea("set Player.area " + area, "set Player.openWorld " + openWorld);
		Assert.Equal(angle, SceneBuilder.sunAngle);
		// The halo position is rebuilt from the ambient's vertical angle and the place's sunAngle,
		// at 400 units.
		Assert.True(Vector3.Distance(Quaternion.Euler(-a.sunAngleV, angle, 0) * Vector3.forward * 400, B.sunHalo.transform.position) < 1e-3f);
		// The open world stretches the fog length by 1.5.
		Assert.Equal((a.fogEnd - a.fogStart) * fog, Shader.GetGlobalFloat("_FogLength"));
	}

	[Theory]
	[InlineData(3, 1, 1.5f, -3)]
	[InlineData(3, 24, 6, -4)]
	[InlineData(0, 24, 1, -4)]
	public void WavesNeedWaterWavesStormSizesThemAndKeepsTheBedLow(int quality, int day, float scale, float bed)
	{
		QualitySettings.SetQualityLevel(quality);
		Sea("set Player.day " + day);
		Transform sea = Find<SeaMove>().transform;
		float x = sea.position.x;
		Run("frames 3");
		Assert.Equal(scale, sea.localScale.x);
		// The sea only drifts when the quality level is above 0.
		Assert.Equal(quality > 0, sea.position.x > x);
		SeaBottom.UpdateY(-3);
		// UpdateY(-3) holds the bed at its existing depth when that is lower (-4 on storm days),
		// while -6 is taken as given.
		Assert.Equal(bed, SeaBottom.t.position.y);
		SeaBottom.UpdateY(-6);
		Assert.Equal(-6, SeaBottom.t.position.y);
	}

	[Fact]
	public void SeaFlattensJumpsToTheShipsTileAndRaises()
	{
		Sea();
		Run("frames 2");
		SeaMove sea = Find<SeaMove>();
		ShipControl.GetShip().transform.position = new Vector3(60, 0, -30);
		Run("frames 1");
		Assert.Equal(1, sea.jump);
		Run("wait 1");
		Assert.Equal(2, sea.jump);
		// The ship at (60, -30) moves the sea to tile (50, -50) plus offsetX: jump goes 1, then 2
		// with the new position, then back to 0 with yMul restored to 1.
		Assert.Equal(new Vector3(50 + sea.offsetX, 0, -50), sea.transform.position);
		Run("wait 1");
		Assert.Equal(0, sea.jump);
		Assert.Equal(1, sea.yMul);
	}

	[Theory]
	[InlineData(100, 0, 300)]
	[InlineData(202, 30, 40)]
	public void BedFogCameraAndWindArrowFollow(int area, float x, float z)
	{
		Sea();
		// The scene is loaded once with defaults and again with the area, so the second build
		// replaces the first.
		Sea("set Player.area " + area);
		Run("frames 2");
		GameObject town = GameObject.Find("TownCenter");
		Assert.Same(town ? town.transform : null, CameraMovement.town);
		Transform s = ShipControl.GetShip().transform;
		s.position = new Vector3(30, 0, 40);
		s.eulerAngles = new Vector3(0, 30, 0);
		Run("frames 2");
		Assert.Equal(new Vector3(30, -10, 40), Find<SeaBottom>().transform.position);
		// At town area 100 the camera stays at x 0, z 300 minus 120. At area 202 it follows the
		// ship's x and z.
		Assert.Equal(new Vector3(x, 60, z - 120), CameraMovement.t.position);
		Assert.Equal(new Vector3(x, 0, z - 120), Find<SceneFogMove>().transform.position);
		Assert.Equal(210, Find<Wind_Arrow>().transform.localEulerAngles.z, 3);
	}

	[Fact]
	public void MainMenuSeaSetsTheShaderGlobals()
	{
		MainMenuSeaSetup m = Find<MainMenuSeaSetup>();
		Assert.Equal(m.colorHorizon, Shader.GetGlobalColor("_ColorFog"));
		// The main-menu scene uses a fixed fog length of 250.
		Assert.Equal(250f, Shader.GetGlobalFloat("_FogLength"));
		Assert.Equal(m.sunLight.transform.forward, Shader.GetGlobalVector("_SunDir"));
	}
}
