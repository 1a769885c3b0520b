/*
 * Serializable lighting and weather preset: sky and weather flags, scene colors, specular values,
 * sun angles, and fog start and end distances.
 */
using UnityEngine;
using System;

[Serializable]
public class Ambient{
	public bool storm,rain,dark,moon,stars,clouds,heavyClouds;
	public Color colorAmbient,colorWater,colorWaterNoSurf,colorLight,colorSky,colorSkySun,colorHorizon,colorHorizonSun,colorClouds;
	public int specularPower;
	public float specularWave,sunAngleH,sunAngleHOW,sunAngleHBase,sunAngleHTown,sunAngleV,fogStart,fogEnd;
}
