/*
 * At Start, copies the inspector's sun, sky, water and horizon colors to global shader properties.
 * It also sets the fog start, a fog length of fogEnd minus fogStart (50 to 200 gives 150), a fixed
 * fog height of 100 and the sun light's forward direction.
 */
using UnityEngine;

[System.Serializable]
public class MainMenuSeaSetup : MonoBehaviour {

	public Color colorLight;
	public Color colorSky;
	public Color colorSkySun;
	public Color colorWater;
	public Color colorHorizon;
	public Color colorHorizonSun;
	public float fogStart;
	public float fogEnd;
	public GameObject sunLight;
	
	public virtual void Start ()
	{
		Shader.SetGlobalColor("_ColorSun", colorLight);
		Shader.SetGlobalColor("_ColorSky", colorSky);
		Shader.SetGlobalColor("_ColorSkySun", colorSkySun);
		Shader.SetGlobalColor("_ColorWater", colorWater);
		Shader.SetGlobalColor("_ColorFog", colorHorizon);
		Shader.SetGlobalColor("_ColorFogSun", colorHorizonSun);
		Shader.SetGlobalFloat("_FogStart", fogStart);
		Shader.SetGlobalFloat("_FogLength", fogEnd - fogStart);
		Shader.SetGlobalFloat("_FogHeight", 100);
		Shader.SetGlobalVector("_SunDir", sunLight.transform.forward);
	}
}
