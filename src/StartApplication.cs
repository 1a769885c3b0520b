using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class StartApplication : MonoBehaviour
{
	public GameObject loadingText;
	public GameObject steamNotInitializedWindow;
	
	public virtual void Awake ()
	{
		AntiCheat.Initialize ();
		
		// init static class - each platform has other setup
		MultiplayerConfig.StartupIninitialize();
		
		// setup keyboard shortcuts
		KeyboardShortcuts.Init ();

	}

	public virtual IEnumerator Start ()
	{
		// Skip first frame.
		yield return null;

		// Check, if Steam not initialized
		if( Platform.steam)
		{
			// Steam not Active
			if( !SteamManager.Initialized)
			{
				loadingText.SetActive( false);
				steamNotInitializedWindow.SetActive( true);
				yield break;
			}
		}
		
		// for Android or Windows7
		// On Android only GameObjects started frames after scene started (the frame when scene is started is 0) can find valid gameObjects !!!
		// and it has to wait about 2,5s
		if( Platform.android)
		{
			// Android needs about 2.5s before objects found after scene start are valid; other
			// platforms run ten frames.
			yield return new WaitForSeconds(2.5f);
		}
		else
		{
			// for Win7 its necesary to load some level and play one/two startup frames to have everything initialized correctly. 
			for( int i = 0; i < 10; i++)
				yield return null;
		}
		
		// With cloud saves enabled the cloud-save scene opens before the main menu.
		if(CloudSave_Game.IsCloudEnabled())
			Application.LoadLevel(CloudSave_Config.cloudSaveSceneName);
		else
			Application.LoadLevel(LoadingLevel.levelMainMenu);
	}

	public virtual void OnClickConfirmSteamNotInitialized()
	{
		Application.Quit();
	}
}
