/*
 * Runs the main menu scene. Start builds the language buttons from the configured localizations,
 * syncs the analytics checkbox and fills the version labels. Each Update checks whether the config
 * download reported a newer version and whether a new-language notice is pending. The start, exit
 * and cloud coroutines share the loading flag, so only the first of them to pass its checks goes
 * on to change scene or quit. The other public methods apply language, analytics and credits
 * changes, and the test commands send leaderboard requests through MultiplayerWWW and log the
 * replies.
 */
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class MainMenu : MonoBehaviour
{
	public GameObject mainScreen;
	public GameObject textLoading;
	public TextMesh versionText;
	public TextMesh versionUnderscore;
	public TextMesh versionInfo;
	public GameObject newLanguageChangeScreen;
	public TextMesh newLanguageChangeText;
	public GameObject langButtonArea;
	public GameObject langButtonPrefab;
	public GameObject langButtonBack;
	public CloudSave_Checkbox switchGoogleAnalytics;
	public TextMesh specialVersionInfo;
	public TextMesh updateAvailableInfo;
	public GameObject creditsAnchor;
	public GameObject creditsScroller;
	public GameObject creditsAnchorTop;
	public TextMesh creditsText;
	public GameObject creditsBkg;
	/// <summary>
	/// Indexed by language count: row n holds n+1 positions, one per language button followed by
	/// one for the back button, in units of a third of the button area's half-size (see
	/// FillLanguagesScreen); row 0 only places the back button.
	/// </summary>
	public Vector2[][] langPositions = new Vector2[][]
	{
		// if you change count of langName in en.txt, you have to change it here:
		new Vector2[]{ new Vector2( 0f, 2f)},
		new Vector2[]{ new Vector2( 0f, 2f), new Vector2( 0f, 0.65f)},
		new Vector2[]{ new Vector2( 0f, 2f), new Vector2( 0f, 0.75f), new Vector2( 0f, -0.6f)},
		new Vector2[]{ new Vector2( 0f, 2f), new Vector2( 0f, 0.75f), new Vector2( 0f, -0.5f), new Vector2( 0f, -1.85f)},
		new Vector2[]{ new Vector2( -1.1f, 2f), new Vector2( 1.1f, 2f), new Vector2( -1.1f, 0.75f), new Vector2( 1.1f, 0.75f), new Vector2( 0f, -0.6f)},
		new Vector2[]{ new Vector2( -1.1f, 2f), new Vector2( 1.1f, 2f), new Vector2( -1.1f, 0.75f), new Vector2( 1.1f, 0.75f), new Vector2( 0f, -0.5f), new Vector2( 0f, -1.85f)},
		new Vector2[]{ new Vector2( -1.1f, 2f), new Vector2( 1.1f, 2f), new Vector2( -1.1f, 0.75f), new Vector2( 1.1f, 0.75f), new Vector2( -1.1f, -0.5f), new Vector2( 1.1f, -0.5f), new Vector2( 0f, -1.85f)},
		new Vector2[]{ new Vector2( -2.1f, 2f), new Vector2( 0f, 2f), new Vector2( 2.1f, 2f), new Vector2( -2.1f, 0.75f), new Vector2( 0f, 0.75f), new Vector2( 2.1f, 0.75f), new Vector2( 0f, -0.5f), new Vector2( 0f, -1.85f)},
		new Vector2[]{ new Vector2( -2.1f, 2f), new Vector2( 0f, 2f), new Vector2( 2.1f, 2f), new Vector2( -2.1f, 0.75f), new Vector2( 0f, 0.75f), new Vector2( 2.1f, 0.75f), new Vector2( -1.1f, -0.5f), new Vector2( 1.1f, -0.5f), new Vector2( 0f, -1.85f)},
		new Vector2[]{ new Vector2( -2.1f, 2f), new Vector2( 0f, 2f), new Vector2( 2.1f, 2f), new Vector2( -2.1f, 0.75f), new Vector2( 0f, 0.75f), new Vector2( 2.1f, 0.75f), new Vector2( -2.1f, -0.5f), new Vector2( 0f, -0.5f), new Vector2( 2.1f, -0.5f), new Vector2( 0f, -1.85f)},
		new Vector2[]{ new Vector2( -2.1f, 2.5f), new Vector2( 0f, 2.5f), new Vector2( 2.1f, 2.5f), new Vector2( -2.1f, 1.25f), new Vector2( 0f, 1.25f), new Vector2( 2.1f, 1.25f), new Vector2( -2.1f, 0), new Vector2( 0f, 0), new Vector2( 2.1f, 0), new Vector2( 0f, -1.25f), new Vector2( 0f, -2.6f)},
		new Vector2[]{ new Vector2( -2.1f, 2.5f), new Vector2( 0f, 2.5f), new Vector2( 2.1f, 2.5f), new Vector2( -2.1f, 1.25f), new Vector2( 0f, 1.25f), new Vector2( 2.1f, 1.25f), new Vector2( -2.1f, 0), new Vector2( 0f, 0), new Vector2( 2.1f, 0), new Vector2( -1.1f, -1.25f), new Vector2( 1.1f, -1.25f), new Vector2( 0f, -2.6f)},
		new Vector2[]{ new Vector2( -2.1f, 2.5f), new Vector2( 0f, 2.5f), new Vector2( 2.1f, 2.5f), new Vector2( -2.1f, 1.25f), new Vector2( 0f, 1.25f), new Vector2( 2.1f, 1.25f), new Vector2( -2.1f, 0), new Vector2( 0f, 0), new Vector2( 2.1f, 0), new Vector2( -2.1f, -1.25f), new Vector2( 0f, -1.25f), new Vector2( 2.1f, -1.25f), new Vector2( 0f, -2.6f)},
		new Vector2[]{ new Vector2( -2.1f, 2.2f), new Vector2( 0f, 2.2f), new Vector2( 2.1f, 2.2f), new Vector2( -2.1f, 1), new Vector2( 0f, 1), new Vector2( 2.1f, 1), new Vector2( -2.1f, -0.3f), new Vector2( 0f, -0.3f), new Vector2( 2.1f, -0.3f), new Vector2( -2.1f, -1.6f), new Vector2( 0f, -1.6f), new Vector2( 2.1f, -1.6f), new Vector2( -1.1f, -2.6f), new Vector2( 1.1f, -2.6f)},
		new Vector2[]{ new Vector2( -2.1f, 2.5f), new Vector2( 0f, 2.5f), new Vector2( 2.1f, 2.5f), new Vector2( -2.1f, 1.25f), new Vector2( 0f, 1.25f), new Vector2( 2.1f, 1.25f), new Vector2( -2.1f, 0), new Vector2( 0f, 0), new Vector2( 2.1f, 0), new Vector2( -2.1f, -1.25f), new Vector2( 0f, -1.25f), new Vector2( 2.1f, -1.25f), new Vector2( -2.1f, -2.5f), new Vector2( 2.1f, -2.5f), new Vector2( 0f, -2.5f)},
	};

	/// <summary>
	/// Set by OnStartGame, OnExit and OnCloud and never cleared here, so once one of them proceeds
	/// the others return at once.
	/// </summary>
	bool loading = false;

	/// <summary>
	/// True only until the first Update after the config connection succeeds, so the update check
	/// runs at most once per menu load.
	/// </summary>
	bool checkUpdateAvailableInfo = false;

	/// <summary>
	/// After the first layout of the credits, later calls only reset the scroll position.
	/// </summary>
	bool creditsUpdated = false;

	public virtual void Start ()
	{		
		FillLanguagesScreen();
		
		switchGoogleAnalytics.isChecked = GameAnalytics.AreEnabledAnalytics();
			
		if( specialVersionInfo && Platform.testVersionWithoutSaves)
			specialVersionInfo.text = "INTERNAL TESTING VERSION";

		if(updateAvailableInfo)
		{
			updateAvailableInfo.gameObject.SetActive(false);
            checkUpdateAvailableInfo = true;
		}
		
		if(versionText)
		{
			versionText.text = Trl.Get("tVerPrefix") + " " + GameConfig.GetApplicationVersion();
			// The underscore grows one character at a time until its rendered width reaches the
			// version text's. It starts as "_" and gets at most 15 more, so it never exceeds 16
			// characters.
			if( versionUnderscore && versionUnderscore.gameObject.activeSelf)
			{
				versionUnderscore.text = "_";
				// How many "_" we need to copy versionText ?
				for( int i = 0; i < 15 && versionUnderscore.renderer.bounds.size.x < versionText.renderer.bounds.size.x; i++)
				{
					versionUnderscore.text += "_";
				}
			}
		}
		
		if(versionInfo)
		{
			// Check, if key "tVersionInfox.x.y.z" exists and uses it as version info text.
			string str = null;
			if( Trl.Has("tVersionInfo" + GameConfig.GetApplicationVersion()))
				str = Trl.Get("tVersionInfo" + GameConfig.GetApplicationVersion());
			else
				str = "Ver. " + GameConfig.GetApplicationVersion();
			
			// RemoveSpecialTagsFromString(s) from string
			string[] lines = str.Replace("\r\n", "\n").Split('\n');
			str = string.Empty;
			// A line prefixed with <net> is kept only when multiplayer is enabled, and one
			// prefixed with <kbd> only when a keyboard is available; kept lines lose the prefix.
			// For example "A\n<kbd>B" with no keyboard becomes "A".
			for( int l = 0; l < lines.Length; l++)
			{
				if( lines[l].StartsWith( "<net>"))
				{
					if( !GameConfig.IsMultiplayerEnabled())
						continue;
					lines[l] = lines[l].Substring("<net>".Length);
				}
				else if( lines[l].StartsWith( "<kbd>"))
				{
					if( !Platform.keyboardAvailable)
						continue;
					lines[l] = lines[l].Substring("<kbd>".Length);
				}

				// The newline goes only between kept lines, so the result has no leading or
				// trailing newline.
				if( str.Length > 0)
					str += "\n";
				str += lines[l];
			}
			
			versionInfo.text = str;
		}
	}
	
	public virtual void Update ()
	{
		// If the config connection never succeeds, the update label stays hidden.
		if( checkUpdateAvailableInfo && GameConfig.IsCurrentConfigDownloadConnectionSucceeded())
		{
            checkUpdateAvailableInfo = false;
			if (GameConfig.GetNewerApplicationVersionAvailable().Length > 0 )
			{
			// Check for platform. If platform is 'undefined', the updates_link stays empty.
			string updates_link = "";
			// The link depends on the platform flags. When none of them is set, or the config
			// value is empty, no message is shown.
			if( Platform.amazonAppstore)
				updates_link = GameConfig.GetConfigValue("UpdatesLink_AmazonAppstore");
			else if( Platform.amazonUnderground)
				updates_link = GameConfig.GetConfigValue("UpdatesLink_AmazonUnderground");
			else if( Platform.google)
				updates_link = GameConfig.GetConfigValue("UpdatesLink_Google");

			// Valid link, show message
			if( updates_link.Length > 0)
			{
				updateAvailableInfo.text = Trl.GetFormat("tAppUpdateAvailableInfo", GameConfig.GetNewerApplicationVersionAvailable());
				updateAvailableInfo.gameObject.SetActive( true);
				// The link is passed to the label's own object through SetUrl.
				updateAvailableInfo.gameObject.SendMessage("SetUrl", updates_link);
			}
			}
		}

		// This is checked each frame only while the main screen is visible. Hiding the main screen
		// here stops it from firing again.
		if( mainScreen.activeSelf && GameConfig.HaveNewLanguageInfo())
		{
			newLanguageChangeText.text = GameConfig.GetNewLanguageInfoMessage();

			mainScreen.SetActive(false);
			newLanguageChangeScreen.SetActive(true);
		}
	}
	
	/// <summary>
	/// Refused while a cloud login is in progress or after another handler set loading. One frame
	/// passes with the loading text shown before the async load through the loading scene begins.
	/// </summary>
	public virtual IEnumerator OnStartGame()
	{
		if( CloudSave_Controller.Instance.IsLoggingIn())
			yield break;

		if(loading) yield break;
		
		loading = true;

		mainScreen.SetActive(false);
		textLoading.SetActive(true);

		yield return null;

		LoadingLevel.LoadLevel( LoadingLevel.levelGame, true);
	}

	/// <summary>
	/// Logs the exit and saves MUI_data, then starts a one-second fade and waits 0.99 s before
	/// quitting.
	/// </summary>
	public virtual IEnumerator OnExit()
	{
		if(loading) yield break;

		GameAnalytics.LogApplicationExit();

		loading = true;

		MUI_data.Save();
		
		MUI_Fade.Out(1);
		yield return new WaitForSeconds(0.99f);
		
		Application.Quit();
	}

	/// <summary>
	/// Skipped in the test build without saves, during a cloud login, or after another handler set
	/// loading. Otherwise it fades out over 0.35 s and opens the cloud save scene after 0.30 s.
	/// </summary>
	public virtual IEnumerator OnCloud()
    {
		if( Platform.testVersionWithoutSaves)
			yield break;

		if(CloudSave_Controller.Instance.IsLoggingIn())
			yield break;

		if(loading)
			yield break;

		loading = true;

		MUI_Fade.Out(0.35f);
		yield return new WaitForSeconds(0.30f);

		Application.LoadLevel(CloudSave_Config.cloudSaveSceneName);
	}

	public virtual void SaveSettings()
	{
		MUI_data.Save();
	}
	
	public virtual void SettingsUpdateQuality()
	{
		
	}

	public virtual void SettingsUpdateSteering(){}

	/// <summary>
	/// Reads the bounds of langButtonArea, then destroys it. It clones langButtonPrefab once per
	/// localization under the prefab's parent and places each clone at center + position * extents
	/// / 3 on x and y, keeping its z. The back button takes the position that follows the last
	/// language, and the prefab is destroyed once cloning is done.
	/// </summary>
	public virtual void FillLanguagesScreen()
	{
		int i = 0;
		
		// Destroy prefab after we get size from it.
		Bounds areaBounds = langButtonArea.renderer.bounds;
		Object.Destroy(langButtonArea);
		
		LocalizationInfo[] langs = GameConfig.GetLocalizationsInfo();
		int langCnt = langs.Length;

		// if we haven't enough langPositions
		if( langCnt >= langPositions.Length)
		{
			Debug.LogError( "MainMenu - not enough langPositions");
			langCnt = langPositions.Length - 1;
		}

		Vector2[] pos = langPositions[langCnt];
		// safety, if positions isn't set corectly
		if( pos.Length != langCnt + 1)
		{
			Debug.LogError( "MainMenu - langPositions - invalid number of items on index=" + langCnt);
		}

		for( ; i < langCnt; i++)
		{
			GameObject lbutton = (GameObject)Object.Instantiate(langButtonPrefab, langButtonPrefab.transform.position, langButtonPrefab.transform.rotation);
			// Each clone's click component gets the language code as its parameter, and the object
			// is named after that code.
			lbutton.GetComponent("MUI_click_CallFunction_String").SendMessage("SetParam", langs[i].languageCode);
			lbutton.name = langs[i].languageCode;
			lbutton.transform.parent = langButtonPrefab.transform.parent;
			
			// Worked example: with area center x 0, extents x 6 and position x -2.1, x_pos = 0 +
			// -2.1 * 6 / 3 = -4.2.
			float x_pos = areaBounds.center.x + pos[i].x * areaBounds.extents.x / 3;
			lbutton.transform.position = new Vector3(x_pos, lbutton.transform.position.y, lbutton.transform.position.z);
			
			float y_pos = areaBounds.center.y + pos[i].y * areaBounds.extents.y / 3;
			lbutton.transform.position = new Vector3(lbutton.transform.position.x, y_pos, lbutton.transform.position.z);
			
			// The display name goes to the TextMesh on the clone's first child.
			TextMesh text = (TextMesh)lbutton.transform.GetChild(0).GetComponent(typeof(TextMesh));
			text.text = langs[i].name;
		}
		
		// set button
		float x_pos2 = areaBounds.center.x + pos[i].x * areaBounds.extents.x / 3;
		langButtonBack.transform.position = new Vector3(x_pos2, langButtonBack.transform.position.y, langButtonBack.transform.position.z);
		float y_pos2 = areaBounds.center.y + pos[i].y * areaBounds.extents.y / 3;
		langButtonBack.transform.position = new Vector3(langButtonBack.transform.position.x, y_pos2, langButtonBack.transform.position.z);
		
		Object.Destroy(langButtonPrefab);
	}
	
	/// <summary>
	/// Sets the language, then calls Translate on every kb object that
	/// Resources.FindObjectsOfTypeAll returns, including inactive ones. Finally it tells the
	/// GameConfig instance, if there is one, about the change.
	/// </summary>
	public virtual void SetLanguage(string lan)
	{
		Trl.SetLanguage(lan);
		
		kb[] buttons = (kb[])Resources.FindObjectsOfTypeAll(typeof(kb));
		
		Debug.Log("Set Language " + lan + "  tran len: " + buttons.Length);
		
		foreach(kb ui in buttons)
		{
			ui.Translate();
		}

		// update language changes
		if(GameConfig.instance)
			GameConfig.instance.CheckUpdateChangedLanguage(lan);
	}

	public virtual void OnApplyNewLanguageChange()
	{
		if(GameConfig.instance)
			GameConfig.instance.OnApplyNewLanguageChange();
	}
	
	/// <summary>
	/// The stored flag is the inverse of the checkbox: checked writes 0 to GoogleAnalyticsDisabled
	/// and unchecked writes 1.
	/// </summary>
	public virtual void OnSwitchGoogleAnalytics()
	{
		if(switchGoogleAnalytics.isChecked)
			PlayerPrefs.SetInt("GoogleAnalyticsDisabled", 0);
		else
			PlayerPrefs.SetInt("GoogleAnalyticsDisabled", 1);

		GameAnalytics.EnableAnalytics( switchGoogleAnalytics.isChecked);
	}
	
	/// <summary>
	/// Returns early when the text or background is missing. The first run sets the credits text
	/// and stretches the background and the scroller to fit it; later runs only reset the scroll.
	/// </summary>
	public virtual void UpdateCreditsText()
	{
		if( !creditsText || !creditsBkg)
			return;
		
		MUI_Scroll scroller = (MUI_Scroll)creditsScroller.GetComponent(typeof(MUI_Scroll));
		if( creditsUpdated)
		{
			scroller.ResetScroll();
			return;
		}
		creditsUpdated = true;
		
		// UpdateScale is sent before the original sizes are read below.
		creditsAnchor.SendMessage("UpdateScale");
		
		// Get current size of BKG.
		float origSizeBkg = creditsBkg.transform.localScale.y;
		// Worked example: a background scale of 10, text growing from 4 to 10 world units and an
		// anchor scale of 2 give newSizeBkg = 10 + 6 / 2 = 13. A shrinking text leaves the scale
		// unchanged because of Mathf.Max.
		float origPosBkg = creditsBkg.transform.localPosition.y;
		float origSizeText = creditsText.renderer.bounds.size.y;
		
		
		creditsText.text = Trl.Get("tCredits") + "\n\n" + Trl.Get("tCredits2");
		
		// Update text.
		creditsText.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
		
		// Get new sizes.
		float newSizeBkg = origSizeBkg + Mathf.Max(creditsText.renderer.bounds.size.y - origSizeText, 0) / creditsAnchor.transform.localScale.y;

		// Stretch BKG to cover new text.
		Vector3 s = creditsBkg.transform.localScale;
		s.y = newSizeBkg;
		creditsBkg.transform.localScale = s;
		
		// Update BKG.
		// BKG is scaled to cover full screen. This must be done, when text is changed, because
		// background depends on text size.
		creditsBkg.SendMessage( "Calculate", SendMessageOptions.DontRequireReceiver);
		
		// move BKG in opposite direction so it is moved by half of its size difference
		float newPosBkg = origPosBkg - (creditsBkg.transform.localScale.y - origSizeBkg) / 2;
		// This uses the scale after Calculate, so any change made there is included. For example,
		// a scale going from 10 to 13 lowers the position by 1.5.
		Vector3 p = creditsBkg.transform.localPosition;
		p.y = newPosBkg;
		creditsBkg.transform.localPosition = p;

		// update scroller size
		Vector2 size = scroller.size;
		
		// New height is size of BKG.
		float bkgHeight = creditsBkg.renderer.bounds.size.y;
		// what is frame height in local coord ?
		float frameHeight = (creditsAnchorTop.transform.position.y - creditsAnchor.transform.position.y) * 2;
		// Worked example: background height 20, frame height 8 and anchor scale 2 give (max(20 - 8
		// + 3, 0)) / 2 + 3 = 10.5. SetSize then receives 21 for y, and the unchanged x is doubled
		// too.
		size.y = Mathf.Max(bkgHeight - frameHeight + 3, 0);
		size.y = size.y / creditsAnchor.transform.localScale.y;
		size.y += 3;

		// Wider interactable area. As good as BKG. Just a little wider, so you can not accidently touch outside BKG (and above text).
		scroller.SetSize(size * 2);
		scroller.SetSizeMinY(0);
		
		scroller.ResetScroll();
	}
	
	// Test commands - cloud
	public virtual void OnTestCmd1()
	{
		// send default score to leaderboard
		MultiplayerWWW.SendPlayerScore( 1, 1, 55, 666, CallbackSendPlayerScore, CallbackSendPlayerScoreError);
	}
	/// <summary>
	/// Requests the logged player's score; the callbacks below log the result or the error code.
	/// </summary>
	public virtual void OnTestCmd2()
	{
		// get player score
		MultiplayerWWW.GetPlayerScore( CallbackGetPlayerScore, CallbackGetPlayerScoreError);
	}
	/// <summary>
	/// Requests leaderboard type 2 with the flag set, and CallbackGetScoreLeaderboard logs each
	/// entry.
	/// </summary>
	public virtual void OnTestCmd3()
	{
		// get global leaderboard
		MultiplayerWWW.GetScoreLeaderboard( 2, true, CallbackGetScoreLeaderboard, CallbackGetScoreLeaderboardError);
	}
	public virtual void CallbackSendPlayerScore() { Debug.Log( "CallbackSendPlayerScore"); }
	public virtual void CallbackSendPlayerScoreError( MultiplayerWWWErrorCode e) { Debug.Log( "CallbackSendPlayerScoreError: " + e); }
	/// <summary>
	/// Builds one log line listing the three arrays in order: games count, scores, then positions.
	/// </summary>
	public virtual void CallbackGetPlayerScore( int[] gamesCnt, int[] scores, int[] positions)
	{
		string str = "CallbackGetPlayerScore";
		str += "  gamesCnt:";
		for( int i = 0; i < gamesCnt.Length; i++)
			str += " " + gamesCnt[i];
		str += "  scores:";
		for( int i = 0; i < scores.Length; i++)
			str += " " + scores[i];
		str += "  positions:";
		for( int i = 0; i < positions.Length; i++)
			str += " " + positions[i];
		Debug.Log( str);
	}
	public virtual void CallbackGetPlayerScoreError( MultiplayerWWWErrorCode e) { Debug.Log( "CallbackGetPlayerScoreError: " + e); }
	/// <summary>
	/// Type MultiplayerScoreType.Total is printed as TOTAL and other types as their number. An
	/// entry whose account id matches the logged-in account is marked "(You)".
	/// </summary>
	public virtual void CallbackGetScoreLeaderboard( int type, LeaderboardScore[] leaderboard)
	{
		Debug.Log( "leaderboard " + (type == (int)MultiplayerScoreType.Total ? "TOTAL" : type.ToString()));
		for( int i = 0; i < leaderboard.Length; i++)
		{
			Debug.Log( leaderboard[i].position + ". " + 
						 leaderboard[i].playerName + " (" + leaderboard[i].account_id + ") " +
						 leaderboard[i].points + " " +
						 leaderboard[i].gamesCnt + " " +
						 (leaderboard[i].account_id != CloudSave_UserSession.logged_account_id ? string.Empty : "(You)")
					);
		}
	}
	public virtual void CallbackGetScoreLeaderboardError( MultiplayerWWWErrorCode e) { Debug.Log( "CallbackGetScoreLeaderboardError: " + e); }
}
