/*
 * Holds the multiplayer server address and the victory delay; StartupIninitialize replaces wwwUrl
 * with wwwUrl_Steam when Platform.steam is set.
 */
using UnityEngine;

public static class MultiplayerConfig
{
	public static float delayedVictoryTime = 3;
	public static string wwwUrl = "https://games-config.example/Multi";
	public static string wwwUrl_Steam = "https://games-config.example/Steam/Multi";

	public static void StartupIninitialize()
	{
		if (Platform.steam)
			wwwUrl = wwwUrl_Steam;
	}
}
