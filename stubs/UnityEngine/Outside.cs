// Stand-ins for the outside code the scripts name: Boo.Lang, the anti-cheat toolkit, Steamworks' SteamManager.
using System;
using UnityEngine;

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices { }
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>Nothing is obscured here: values sit in PlayerPrefs under keys of their own.</summary>
	public static class ObscuredPrefs
	{
		const string prefix = "ObscuredPrefs.";
		public static bool HasKey(string key) { return PlayerPrefs.HasKey(prefix + key); }
		public static string GetString(string key) { return PlayerPrefs.GetString(prefix + key); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(prefix + key, value); }
		public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(prefix + key); }
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>Keeps the callback; nothing is obscured here, so it never fires.</summary>
	public static class ObscuredCheatingDetector
	{
		public static Action callback;
		public static void StartDetection(Action onDetected) { callback = onDetected; }
	}
}

/// <summary>No Steam client on this machine.</summary>
public static class SteamManager
{
	public static bool Initialized { get { return false; } }
}
