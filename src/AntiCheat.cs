/*
 * Starts the library's cheating detection once; repeated Initialize calls do nothing, and a
 * detection only logs an error.
 */
using UnityEngine;
using CodeStage.AntiCheat.Detectors;

public static class AntiCheat
{
	static bool initialized = false;

	public static void Initialize()
	{
		if (initialized)
			return;
		initialized = true;
		ObscuredCheatingDetector.StartDetection(OnCheatingDetected);
	}

	static void OnCheatingDetected()
	{
		Debug.LogError("AntiCheat: cheating detected");
	}
}
