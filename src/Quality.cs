/*
 * Shared water colours; waves show at any quality level above zero.
 */
using UnityEngine;

public static class Quality{
	public static Color colorWater,colorWaterNoSurface;
	public static bool WaterWaves(){return QualitySettings.GetQualityLevel()>0;}
}
