using UnityEngine;

public static class MultiplayerConfig
{
	public static float delayedVictoryTime = 3;
	public static string wwwUrl = "http://games-config.example/Multi";
	public static string wwwUrl_Steam = "http://games-config.example/Steam/Multi";

	public static void StartupIninitialize()
	{
		if (Platform.steam)
			wwwUrl = wwwUrl_Steam;
	}
}
