/*
 * Builds each scene's objects in code when Application calls Build with the scene's name. Each
 * builder creates objects through Make, Text and Add and fills the fields its scripts read. Where
 * a script must see its fields on activation, its object is created inactive, filled, and then
 * activated. serverUrl and the multi* fields are inputs set before a scene is built. A name with
 * no builder loads an empty scene.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's scenes: each is built in code with just the objects and references its scripts use.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Set by Host.Start before the first scene and copied into GameConfig when the start scene is
	/// built.
	/// </summary>
	public static string serverUrl;
	/// <summary>The MultiStart session's settings, settable with the host's `set`.</summary>
	public static eMultiGameType multiGameType = eMultiGameType.eMultiGameTypePvP;
	/// <summary>
	/// multiHour and multiAllowStorm, with multiGameType, are copied into the MultiplayerGame
	/// config when MultiStart is built.
	/// </summary>
	public static int multiHour = 12;
	public static bool multiAllowStorm;

	public static void Build(string scene)
	{
		Debug.Log("Scene loaded: " + scene);
		switch (scene)
		{
			case "start": Start(); break;
			case "mainmenu": MainMenuScene(); break;
			case "loading": Loading(); break;
			case "sea": Sea(); break;
			case "MultiStart": MultiStart(); break;
			default: Debug.Log("Scene " + scene + " has no objects here: it loads empty."); break;
		}
	}

	/// <summary>
	/// Parents first, then applies the active flag, so a child created inactive stays inactive
	/// under an active parent.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// A small character size is set on every text. When a key is given, a kb component on the same
	/// object receives it.
	/// </summary>
	static TextMesh Text(string name, GameObject parent, string key = null)
	{
		TextMesh t = Make(name, parent).AddComponent<TextMesh>();
		t.characterSize = 0.1f;
		if (key != null) t.gameObject.AddComponent<kb>().key = key;
		return t;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	static void Start()
	{
		StartApplication app = Add<StartApplication>("StartApplication");
		// The loading text and the hidden window are wired into StartApplication. The window is
		// switched off after creation.
		app.loadingText = Text("LoadingText", null, "tMMLoading").gameObject;
		app.steamNotInitializedWindow = Text("SteamNotInitialized", null, "tSteamNotInitialized").gameObject;
		app.steamNotInitializedWindow.SetActive(false);
		GameConfig config = Add<GameConfig>("GameConfig");
		config.serverUrl = serverUrl;
		Add<GameAnalytics>("GameAnalytics");
	}

	static void MainMenuScene()
	{
		// Removes a MultiplayerGame instance that still exists when the menu is built.
		if (MultiplayerGame.instance) UnityEngine.Object.Destroy(MultiplayerGame.instance.gameObject);
		MainMenu m = Add<MainMenu>("MainMenu");
		GameObject main = m.mainScreen = Make("MainScreen");
		// Each menu text is named after its key, so Host's send, open and close commands can find
		// it by that key.
		foreach (string key in new[] { "tMMStart", "tMMCloud", "tMMLanguage", "tMMCredits", "tMMExit" }) Text(key, main, key);
		m.versionText = Text("VersionText", main);
		m.versionUnderscore = Text("VersionUnderscore", main);
		m.versionInfo = Text("VersionInfo", main);
		m.specialVersionInfo = Text("SpecialVersionInfo", main);
		m.updateAvailableInfo = Text("UpdateAvailableInfo", main);
		m.updateAvailableInfo.gameObject.AddComponent<MUI_OpenUrl>();
		m.textLoading = Text("TextLoading", null, "tMMLoading").gameObject;
		m.textLoading.SetActive(false);
		// The language-change prompt starts hidden, with its question text and a yes button under
		// it.
		m.newLanguageChangeScreen = Make("NewLanguageScreen", null, false);
		m.newLanguageChangeText = Text("NewLanguageText", m.newLanguageChangeScreen);
		Text("tMMYes", m.newLanguageChangeScreen, "tMMYes");

		GameObject languages = Make("LanguagesScreen", null, false);
		languages.AddComponent<GameAdsBannerOff>();
		m.langButtonArea = Make("LangButtonArea", languages);
		m.langButtonArea.transform.localScale = new Vector3(6, 6, 1);
		// The language button serves as a template. Its click component sends SetLanguage with its
		// param to the MainMenu object.
		m.langButtonPrefab = Make("LangButton", languages);
		MUI_click_CallFunction_String click = m.langButtonPrefab.AddComponent<MUI_click_CallFunction_String>();
		click.target = m.gameObject;
		click.functionName = "SetLanguage";
		Text("Label", m.langButtonPrefab);
		m.langButtonBack = Text("LangBack", languages, "tMMBack").gameObject;

		// A click flips the checkbox and sends OnSwitchGoogleAnalytics to the MainMenu object.
		CloudSave_Checkbox analytics = m.switchGoogleAnalytics = Add<CloudSave_Checkbox>("AnalyticsSwitch", main);
		analytics.target = m.gameObject;
		analytics.functionName = "OnSwitchGoogleAnalytics";
		Text("AnalyticsLabel", analytics.gameObject, "tMMAnalytics");

		GameObject options = Make("OptionsScreen", null, false);
		options.AddComponent<GameAdsBannerOff>();
		// Credits sit inside the options screen, and both start hidden. The scroller holds the
		// credits text and its background.
		GameObject credits = Make("CreditsScreen", options, false);
		credits.AddComponent<GameAdsBannerOff>();
		m.creditsAnchor = Make("CreditsAnchor", credits);
		m.creditsAnchor.AddComponent<MUI_ScaleToScreen>();
		m.creditsAnchorTop = Make("CreditsAnchorTop", m.creditsAnchor);
		m.creditsAnchorTop.transform.localPosition = new Vector3(0, 4, 0);
		m.creditsScroller = Make("CreditsScroller", m.creditsAnchor);
		m.creditsScroller.AddComponent<MUI_Scroll>();
		m.creditsText = Text("CreditsText", m.creditsScroller);
		m.creditsText.gameObject.AddComponent<MUI_TextWrap>();
		m.creditsBkg = Make("CreditsBkg", m.creditsScroller);
		m.creditsBkg.transform.localScale = new Vector3(8, 8, 1);

		// The daily reward lives under the main screen, with its info text as a child.
		DailyReward reward = Add<DailyReward>("DailyReward", main);
		reward.rewardInfoText = Text("DailyRewardText", reward.gameObject);

		// The menu's sea takes fixed colors, fog from 50 to 300, and a sun at angles 30, 200, 0.
		MainMenuSeaSetup sea = Add<MainMenuSeaSetup>("MainMenuSea");
		sea.colorLight = new Color(1, 0.95f, 0.8f);
		sea.colorSky = new Color(0.45f, 0.65f, 0.9f);
		sea.colorSkySun = new Color(1, 0.9f, 0.7f);
		sea.colorWater = new Color(0.1f, 0.3f, 0.4f);
		sea.colorHorizon = new Color(0.7f, 0.8f, 0.9f);
		sea.colorHorizonSun = new Color(1, 0.85f, 0.6f);
		sea.fogStart = 50;
		sea.fogEnd = 300;
		sea.sunLight = Make("SunLight");
		sea.sunLight.transform.eulerAngles = new Vector3(30, 200, 0);
	}

	static void Loading()
	{
		LoadingLevel l = Add<LoadingLevel>("LoadingLevel");
		l.progressGroup = Make("ProgressGroup");
		l.progressBar = Make("ProgressBar", l.progressGroup);
		// The progress bar's material starts at position 0.
		l.progressBar.renderer.material.SetFloat("_ProgressPos", 0);
	}

	/// <summary>One ambient of the hour table: a day's brightness, and night (dark, moon, stars) or storm.</summary>
	static Ambient Ambient(float light, bool night, bool storm = false)
	{
		// Grey at the given brightness with a bluish tint. Light 0.5 gives (0.5, 0.5, 0.55), and
		// light 1 gives white.
		Color c = new Color(light, light, light * 0.9f + 0.1f);
		// Night sets dark, moon and stars and clears clouds. Storm sets rain, dark and heavy
		// clouds. The sun's height is 40 at night, else 15 + 50 * light, e.g. 55 at 0.8. Storm fog
		// runs from 20 to 200, other fog from 100 to 600.
		return new Ambient
		{
			storm = storm, rain = storm, dark = night || storm, moon = night, stars = night, clouds = !night, heavyClouds = storm,
			colorAmbient = c * 0.5f, colorWater = new Color(0.1f, 0.3f, 0.4f) * light, colorWaterNoSurf = new Color(0.1f, 0.25f, 0.35f) * light,
			colorLight = c, colorSky = new Color(0.4f, 0.6f, 0.9f) * light, colorSkySun = c, colorHorizon = new Color(0.7f, 0.8f, 0.9f) * light,
			colorHorizonSun = c, colorClouds = c, specularPower = night ? 20 : 60, specularWave = storm ? 1 : 0.3f,
			sunAngleH = 120, sunAngleHOW = 150, sunAngleHBase = 200, sunAngleHTown = 250, sunAngleV = night ? 40 : 15 + 50 * light,
			fogStart = storm ? 20 : 100, fogEnd = storm ? 200 : 600
		};
	}

	static void Sea()
	{
		// Created inactive and activated only after every field is filled, so its Awake, which
		// runs on activation, sees them all.
		SceneBuilder b = Make("SceneBuilder", null, false).AddComponent<SceneBuilder>();
		b.loadingFont = new Font { name = "LoadingFont" };
		b.cubemap = Make("Cubemap");
		b.cubemap.AddComponent<CubemapRenderer>();
		b.skyDome = Make("SkyDome");
		b.sunHalo = Make("SunHalo");
		b.sunLight = Add<Light>("SunLight").transform;
		// Eleven ambients: entries 3, 6 and 10 are night, entry 5 is the storm, and the rest are
		// day at the given brightness.
		b.ambient = new[]
		{
			Ambient(1, false), Ambient(0.9f, false), Ambient(0.8f, false), Ambient(0.2f, true), Ambient(0.6f, false), Ambient(0.4f, false, true),
			Ambient(0.25f, true), Ambient(0.5f, false), Ambient(0.9f, false), Ambient(1, false), Ambient(0.15f, true)
		};
		b.cloudsPrefab = Make("CloudsPrefab");
		b.cirrusPrefab = Make("CirrusPrefab");
		b.starsPrefab = Make("StarsPrefab");
		b.Map_UI = Make("Map_UI");
		b.specular = Make("Specular").renderer;
		b.gameObject.SetActive(true);

		Add<CameraMovement>("Camera");
		Add<SeaMove>("Sea");
		Add<SeaBottom>("SeaBottom").transform.position = new Vector3(0, -10, 0);
		Add<SceneFogMove>("SceneFog");
		Add<Wind_Arrow>("WindArrow");
		// Areas below 200 are ports. For a port, a town center is placed 300 ahead and the camera
		// pivot follows the town, otherwise the ship. The pivot is filled while inactive.
		bool port = Player.area < 200;
		if (port) Make("TownCenter").transform.position = new Vector3(0, 0, 300);
		SetCameraPivot pivot = Make("CameraPivot", null, false).AddComponent<SetCameraPivot>();
		pivot.town = port;
		pivot.ship = !port;
		pivot.gameObject.SetActive(true);

		// The job and crew windows start hidden. The crew window gets six button texts.
		Window_Job job = Add<Window_Job>("Window_Job", null, false);
		job.text = Text("JobText", job.gameObject);
		job.text.gameObject.AddComponent<MUI_TextWrap>();
		Window_Crew crew = Add<Window_Crew>("Window_Crew", null, false);
		crew.text = Text("CrewText", crew.gameObject);
		crew.textCrew = Text("CrewHireText", crew.gameObject);
		crew.textMin = Text("CrewMinText", crew.gameObject);
		crew.textMin.gameObject.AddComponent<MUI_TextWrap>();
		crew.textB = new TextMesh[6];
		for (int i = 0; i < 6; i++) crew.textB[i] = Text("CrewButton" + i, crew.gameObject);

		Mission_UI ui = Add<Mission_UI>("Mission_UI");
		// The message box and the victory window start hidden. Their Mission_UI_Close lets a click
		// hide them through Mission_UI.Close.
		ui.messageBox = Make("MessageBox", ui.gameObject, false);
		ui.messageBox.AddComponent<Mission_UI_Close>();
		ui.messageText = Text("MessageText", ui.messageBox);
		ui.victoryWindow = Make("VictoryWindow", ui.gameObject, false);
		ui.victoryWindow.AddComponent<Mission_UI_Close>();
		ui.victoryText = Text("VictoryText", ui.victoryWindow);
		ui.map = Make("Map", ui.gameObject, false);
	}

	static void MultiStart()
	{
		// The session gets the configured type, hour and storm setting and two players, matching
		// playersCount. The remote player shares TeamA in PvE and takes TeamB otherwise.
		MultiplayerGame game = Add<MultiplayerGame>("MultiplayerGame");
		game.config.gameType = multiGameType;
		game.config.hour = multiHour;
		game.config.allowStorm = multiAllowStorm;
		game.config.playersCount = 2;
		game.players.Add(new MultiplayerPlayer { name = "Local", isLocal = true, networkNum = 0, party = eParty.player, team = MultiplayerTeam.TeamA });
		game.players.Add(new MultiplayerPlayer { name = "Remote", networkNum = 1, party = eParty.england, team = multiGameType == eMultiGameType.eMultiGameTypePvE ? MultiplayerTeam.TeamA : MultiplayerTeam.TeamB });
		// Loads the game level at once, so MultiStart itself is only passed through.
		Application.LoadLevel(LoadingLevel.levelGame);
	}
}
