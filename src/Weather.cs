/*
 * Global weather flags and values; SetStorm sets only the storm flag.
 */
using UnityEngine;

public static class Weather{
	public static bool storm,rain,dark;
	public static Vector3 sunDir;
	public static float windAngle;
	public static void SetStorm(bool s){storm=s;}
}
