/*
 * Sets up the sky, light and weather for a scene from one Ambient preset picked by game hour, then
 * starts the mission. Awake sets up the loading fade and ship data. The Start coroutine picks the
 * preset and pushes its values to Weather, RenderSettings, materials and global shader properties.
 * It then places the sun or moon, builds stars and clouds, and messages the cubemap object; two
 * frames later it removes the sky dome and starts the mission. The static sunAngle keeps the
 * chosen horizontal sun angle.
 */
using UnityEngine;
using System.Collections;

using System;

[Serializable]
public class SceneBuilder : MonoBehaviour
{
	public Font loadingFont;

	public GameObject cubemap;
	public GameObject skyDome;
	public GameObject sunHalo;
	public Transform  sunLight;

	public int ambientType = -1;
	public Ambient[] ambient;

	public Vector2 cloudsGroups = new Vector2(10,20);
	public Vector2 cloudsNum = new Vector2(10, 20);
	public Vector3 cloudsGroupPos = new Vector3(50, 10, 50);
	public Vector3 cloudsGroupSize = new Vector3(33, 5, 22);
	public Vector2 cloudsSize = new Vector2(5, 22);

	public GameObject cloudsPrefab;
	public GameObject cirrusPrefab;
	public GameObject starsPrefab;
	public GameObject Map_UI;
	public Renderer specular;

	public static float sunAngle = 0;

	GameObject scene;

	/// <summary>
	/// Preset index for each hour 0 to 23, read with the hour modulo 24; for example hour 13 gives
	/// preset 0.
	/// </summary>
	int[] ambientByHour = 
		{
			10,3,3,6, 6,7,7,2, 2,8,8,9, 
			9,0,0,0, 1,1,1,1, 4,4,4,10
		};

	public void Awake()
	{
		Time.timeScale = 1;

		MUI_Fade.In (3f);
		// The text uses the hint stored on the previous load; the new value computed below is only
		// shown next time.
		MUI_Fade.SetText (Trl.Get ("tHint" + MUI_Fade.hint));
		MUI_Fade.SetFont(loadingFont);
		
		MUI_Fade.hint = (Player.area + Player.day + Player.hour) % 35;

		if(!ShipData.IsReady())
			ShipData.Initiate();
	}
	
	IEnumerator Start ()
	{
		Player.Init ();

		// Activating once and deactivating again runs the map UI's Awake and OnEnable callbacks
		// while leaving it hidden.
		Map_UI.SetActive(true);
		Map_UI.SetActive(false);

		ambientType = -1;

		if(ambientType < 0)
		{
			int h = Player.hour %24;
			if(MultiplayerGame.instance)
				h = MultiplayerGame.instance.GetGameConfig().hour %24;

			ambientType = ambientByHour[ h];

			if(MultiplayerGame.instance)
			{
				// Storm preset 5 can replace the hourly one only from hour 6 to 21. In single
				// player it also needs day above 20 and divisible by 4, so day 24 at hour 10 gives
				// a storm.
				if(h>5 && h<22 &&  MultiplayerGame.instance.GetGameConfig().allowStorm)
					ambientType = 5;
			}
			else
			{
				if(h>5 && h<22 && Player.day>20 && (Player.day%4)==0)
					ambientType = 5;
			}
		}

		// ambientType must index into ambient, so the array needs entries up to index 10 as well
		// as the storm preset 5.
		Ambient a = ambient[ ambientType ];

		Weather.SetStorm (a.storm);
		Weather.rain = a.rain;
		Weather.dark = a.dark;

		RenderSettings.ambientLight	= a.colorAmbient;
		RenderSettings.fog			= false;

		specular.material.SetInt("_power", a.specularPower);
		specular.material.SetFloat("_wave", a.specularWave);

		Color colorW = a.colorWater;
		// Hull and rigging materials always get full opacity, whatever alpha the preset's water
		// colour has.
		colorW.a = 1;

		int i = 0;
		// Loads Hull_0, Hull_1 and so on until a load returns null, so a gap in the numbering
		// stops the tinting there.
		Material mat = Resources.Load("Materials/Hull_" + i) as Material;
		while(mat != null)
		{
			mat.SetColor("_Color", colorW);
			i++;
			mat = Resources.Load("Materials/Hull_" + i) as Material;
		}

		i = 0;
		mat = Resources.Load("Materials/Wood_rig_" + i) as Material;
		while(mat != null)
		{
			mat.SetColor("_Color", colorW);
			i++;
			mat = Resources.Load("Materials/Wood_rig_" + i) as Material;
		}

		// Open world comes first; otherwise area below 100 uses the base angle, 100 to 199 the
		// town angle, and anything higher the default.
		if(Player.openWorld)	sunAngle = a.sunAngleHOW;
		else if(Player.area<100) sunAngle = a.sunAngleHBase;
		else if(Player.area<200) sunAngle = a.sunAngleHTown;
		else 					 sunAngle = a.sunAngleH;

		sunHalo.transform.position 		 = Vector3.zero;
		// Pitching by the negated vertical angle raises the halo above the horizon before it is
		// pushed 400 units along its new forward axis.
		sunHalo.transform.eulerAngles 	 = new Vector3(-a.sunAngleV, sunAngle, 0);
		sunHalo.transform.position 		+= sunHalo.transform.forward *400;
		sunHalo.transform.LookAt(cubemap.transform);

		// Moon and sun share one texture; the offset picks the half and the scale makes the moon a
		// quarter size and the sun 1.2 times larger.
		if(a.moon)
		{
			sunHalo.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0.5f)); // moon position on texture
			sunHalo.transform.localScale *= 0.25f;
		}
		else
		{
			sunHalo.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));  // sun position on texture
			sunHalo.transform.localScale *= 1.2f;
		}

		sunLight.GetComponent<Light>().color = a.colorLight;
		// The light copies the halo's rotation, so the lighting direction matches where the sun or
		// moon is drawn.
		sunLight.rotation = sunHalo.transform.rotation;
		Weather.sunDir = sunLight.transform.forward;

		Quality.colorWater  		= a.colorWater;
		Quality.colorWaterNoSurface = a.colorWaterNoSurf;

		if(a.dark)	Shader.SetGlobalFloat	   ("_Latern"			, 1);
		else		Shader.SetGlobalFloat	   ("_Latern"			, 0);
		
		Shader.SetGlobalColor                      ("_ColorSun"			, a.colorLight);
		Shader.SetGlobalColor                      ("_ColorSky"			, a.colorSky);
		Shader.SetGlobalColor                      ("_ColorSkySun"		, a.colorSkySun);
		Shader.SetGlobalColor                      ("_ColorWater"		, a.colorWater);
		
		Shader.SetGlobalColor                      ("_ColorFog"			, a.colorHorizon);
		Shader.SetGlobalColor                      ("_ColorFogSun"		, a.colorHorizonSun);
		Shader.SetGlobalFloat					   ("_FogStart"			, a.fogStart);

		// Open world fog fades out over a longer distance; with fogStart 100 and fogEnd 500 the
		// length is 600 instead of 400.
		if(Player.openWorld)	Shader.SetGlobalFloat				   ("_FogLength"		, (a.fogEnd - a.fogStart)*1.5f);
		else					Shader.SetGlobalFloat				   ("_FogLength"		, (a.fogEnd - a.fogStart));

		Shader.SetGlobalFloat					   ("_FogHeight"		, 100    );
		Shader.SetGlobalVector                     ("_SunDir"			, sunLight.transform.forward);

		StartCoroutine(GenerateStars( a));
		GenerateClouds( a);

		cubemap.SendMessage("SetBkgColor", a.colorHorizon);
		cubemap.SendMessage("RenderCubemap", 0);

		// The sky dome is kept for two more frames after the cubemap messages and only then
		// destroyed, before the mission begins.
		yield return null;
		yield return null;

		Destroy(skyDome);

		if(MultiplayerGame.instance)
			Player.StartMissionMulti();
		else
			Player.StartMission();
	}

	public IEnumerator GenerateStars(Ambient amb)
	{
		starsPrefab.SetActive(amb.stars);

		// The prefab is destroyed on both paths; with stars on it stays active for four frames
		// first.
		if(!amb.stars)
		{
			Destroy(starsPrefab);
			yield break;
		}

		yield return null;
		yield return null;
		yield return null;
		yield return null;

		Destroy(starsPrefab);
	}

	public void GenerateClouds(Ambient amb)
	{
		if(!amb.clouds)
		{
			Destroy(cloudsPrefab);
			Destroy(cirrusPrefab);

			return;
		}

		// All cloud groups and cirrus sheets become children of this object, so they are all
		// removed with it about 0.01 seconds later.
		GameObject cloudsParent = new GameObject();
		Destroy(cloudsParent, 0.01f);

		float rndGroups = UnityEngine.Random.Range(cloudsGroups.x, cloudsGroups.y);
		if(amb.heavyClouds) rndGroups = 44;

		// The count is a float, so a draw of 14.3 gives 15 groups; heavy clouds always use 44.
		for (int i=0; i<rndGroups; i++)
		{
			Vector3 rndGroupPos = new Vector3(UnityEngine.Random.Range(-cloudsGroupPos.x, cloudsGroupPos.x), UnityEngine.Random.Range(cloudsGroupPos.y, cloudsGroupPos.y), UnityEngine.Random.Range(-cloudsGroupPos.z, cloudsGroupPos.z));

			GameObject clouds = new GameObject();
			clouds.transform.position = cubemap.transform.position + rndGroupPos;
			clouds.transform.parent   = cloudsParent.transform;

			float rnd = UnityEngine.Random.Range(cloudsNum.x, cloudsNum.y);
			for (int j=0; j<rnd; j++)
			{
				Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-cloudsGroupSize.x, cloudsGroupSize.x), UnityEngine.Random.Range(-cloudsGroupSize.y, cloudsGroupSize.y), UnityEngine.Random.Range(-cloudsGroupSize.z, cloudsGroupSize.z));
				GameObject cloud = Instantiate(cloudsPrefab, clouds.transform.position+rndPos, Quaternion.identity) as GameObject;
				cloud.transform.LookAt(cubemap.transform);

				cloud.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 360));
				if(amb.heavyClouds)cloud.transform.localScale *= 1.3f;
				// Picks one cell of a 4 by 4 sheet: the integer Range excludes its max, so x
				// offsets are 0 to 0.75 and y offsets 0.25 to 0.75.
				cloud.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f*UnityEngine.Random.Range(0,4), 0.25f*UnityEngine.Random.Range(1,4)));

				// Height of the cloud within its group, from 0 at the bottom to 1 at the top,
				// mapped to a brightness of 0.9 to 1.0.
				float heightK = (cloud.transform.position.   y + cloudsGroupSize.y - clouds.transform.position.y)/(cloudsGroupSize.y*2);
					heightK   = 0.9f + Mathf.Sqrt(heightK)/10;

				// Alpha is zero unless the cloud faces within about 60 degrees of the sun
				// direction; a dot product of 0.75 gives (0.25·2)² = 0.25.
				float skyK    = Mathf.Max(0, (Vector3.Dot(sunLight.forward, cloud.transform.forward)-0.5f)*2);
					  skyK   *= skyK;

				cloud.renderer.material.color = amb.colorClouds * heightK;
				cloud.renderer.material.color = new Color(cloud.renderer.material.color.r, cloud.renderer.material.color.g, cloud.renderer.material.color.b, skyK);

				float size = UnityEngine.Random.Range(cloudsSize.x, cloudsSize.y);
				cloud.transform.localScale = new Vector3(size*UnityEngine.Random.Range(0.8f,1.3f), size*UnityEngine.Random.Range(0.8f,1.3f),  0.5f*size);
				cloud.transform.parent = clouds.transform;
			}
		}


		int cirrusLimitXZ = 700;
		int cirrusRotate  = UnityEngine.Random.Range(0, 360);

		// Two to six cirrus sheets at height 350, sharing one base rotation with up to 20 degrees
		// of extra turn each.
		float cirrusNum = UnityEngine.Random.Range(2, 7);
		for (int i=0; i<cirrusNum; i++)
		{
			Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-cirrusLimitXZ, cirrusLimitXZ), 350, UnityEngine.Random.Range(-cirrusLimitXZ, cirrusLimitXZ));
			GameObject cirrus = Instantiate(cirrusPrefab, rndPos, Quaternion.identity) as GameObject;
			cirrus.transform.Rotate(-90, 0, 0);
			cirrus.transform.Rotate(0, 0, cirrusRotate + UnityEngine.Random.Range(0f, 20));
			cirrus.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.25f*UnityEngine.Random.Range(1,4)));

			float size = UnityEngine.Random.Range(190, 550);
			// Sizes run 190 to 549, and each sheet is four times as wide as it is long.
			cirrus.transform.localScale = new Vector3(size*4, size, size);
			cirrus.transform.parent = cloudsParent.transform;
		}

		// Only the templates are destroyed here; the copies stay until their parent goes.
		Destroy(cloudsPrefab);
		Destroy(cirrusPrefab);
	}
}
