/*
 * Switches scenes through static entry points that keep the target scene, the async flag and a
 * callback in static fields, so these survive into the next scene. An async request first opens
 * the loading scene. The component placed there starts the real load on its first Update, feeds
 * the operation's progress to the bar material each frame, and runs the stored callback in
 * OnDestroy when the scene change removes it. A synchronous request loads the target directly and
 * calls the callback right away, then clears it.
 */
using UnityEngine;
using System;

[Serializable]
public class LoadingLevel : MonoBehaviour
{
	// Level to load is one of blow:
	[NonSerialized]
	public static string levelStart = "start";
	[NonSerialized]
	public static string levelGame = "sea";
	[NonSerialized]
	public static string levelMainMenu = "mainmenu";
	[NonSerialized]
	public static string levelLoading = "loading";
	[NonSerialized]
	public static string levelMultiplayer = "MultiStart";
	[NonSerialized]
	public static string levelShipsBook = "ShipsBook";

	[NonSerialized]
	private static string levelToLoad = string.Empty;

	[NonSerialized]
	private static bool loadAsync = false;
	[NonSerialized]
	private static Boo.Lang.ICallable callbackLoaded;

	public GameObject progressGroup;
	public GameObject progressBar;

	private bool loading = false;
	private AsyncOperation asyncOp = null;

	public static void LoadLevel(string level, bool async)
	{
		LoadLevel( level, async, null, false);
	}
	public static void LoadLevel(string level, bool async, Boo.Lang.ICallable callback)
	{
		LoadLevel( level, async, callback, false);
	}

	public static void LoadLevel( string level, bool async, Boo.Lang.ICallable callback, bool backFromMultiplayer)
	{
		levelToLoad = level;
		loadAsync = async;
		callbackLoaded = callback;

		// The main-menu name is compared case-insensitively, so "MainMenu" also triggers the
		// full-screen call; backFromMultiplayer triggers it for any level.
		if( string.Equals( levelToLoad, levelMainMenu, StringComparison.OrdinalIgnoreCase) || backFromMultiplayer)
			GameAdsController.ShowFullScreen( backFromMultiplayer);

		if( loadAsync)
		{
			Application.LoadLevel(levelLoading);
			return;
		}

		Application.LoadLevel(levelToLoad);
		if(callbackLoaded != null)
        {
			callbackLoaded.Call(new object[0]);
			callbackLoaded = null;
		}
	}
	
	public virtual void Start()
	{
		if( !loadAsync && progressGroup)
			progressGroup.SetActive( false);
	}

	public virtual void Update()
	{
		if( !loading)
		{
			// Set before the load starts, so each loading-scene instance issues only one load even
			// though Update keeps running.
			loading = true;
			if( loadAsync)
				asyncOp = Application.LoadLevelAsync(levelToLoad);
			else
				Application.LoadLevel(levelToLoad);
		}

		if( asyncOp != null && progressBar)
			progressBar.renderer.material.SetFloat( "_ProgressPos", asyncOp.progress);
	}
	
	public virtual void OnDestroy()
	{
		if(callbackLoaded != null)
        {
			callbackLoaded.Call(new object[0]);
			callbackLoaded = null;
		}
	}
}
