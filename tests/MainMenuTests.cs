/*
 * Checks the main menu and GameConfig: version and update texts, remote and stored config,
 * languages and whether the choice lasts, exit, the cloud button, the analytics switch, the
 * credits layout, and how version numbers and config lines are parsed. The constructor leaves the
 * host stopped, so each test sets Platform flags, prefs or the stored config first and then calls
 * Host.Start itself.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
	public MainMenuTests() : base(false)
	{
	}

	class LoggingIn : CloudSave_Controller { public override bool IsLoggingIn() { return true; } }

	[Fact]
	public void MenuShowsVersionAndTestingNotice()
	{
		Platform.testVersionWithoutSaves = true;
		Host.Start();
		Assert.Equal("Version 1.2.0", Text("VersionText"));
		// The underline has 13 characters, the length of "Version 1.2.0" (7 + 1 + 5).
		Assert.Equal(new string('_', 13), Text("VersionUnderscore"));
		Assert.Equal("INTERNAL TESTING VERSION", Text("SpecialVersionInfo"));
	}

	[Theory]
	[InlineData(1, false, "New Multiplayer: Keyboard:")]
	[InlineData(0, false, "New Keyboard:")]
	[InlineData(1, true, "New Multiplayer:")]
	public void VersionInfoLinesFollowNetAndKeyboard(int net, bool android, string firstWords)
	{
		ObscuredPrefs.SetString("GameConfig", "ConfigVersion=2\nMultiplayerEnabled=" + net);
		Platform.android = android;
		Host.Start();
		// Only the first word of each VersionInfo line is compared: the Multiplayer line comes
		// with MultiplayerEnabled=1, and the Keyboard line appears only when the platform is not
		// Android.
		Assert.Equal(firstWords, string.Join(" ", Text("VersionInfo").Split('\n').Select(l => l.Split(' ')[0])));
	}

	[Theory]
	[InlineData("GameConfig", true)]
	[InlineData("none", false)]
	public void RemoteConfigIsStoredAndShowsTheUpdate(string file, bool found)
	{
		Platform.google = true;
		GameConfig.GetApplicationVersion();
		GameConfig.configFile = file;
		Host.Start();
		Assert.True(GameConfig.IsCurrentConfigDownloadConnectionSucceeded());
		// A config file that is found is stored under its own name and shows the update line; with
		// "none" neither happens, yet the connection still counts as succeeded.
		Assert.Equal(found, ObscuredPrefs.HasKey(file));
		Assert.Equal(found, GameObject.Find("UpdateAvailableInfo") != null);
		if (!found) return;
		Assert.Equal("Version 1.3.0 is available. Click to update.", Text("UpdateAvailableInfo"));
		Run("send UpdateAvailableInfo OnClick");
		Assert.Contains("OpenURL: http://store.example/google/app", log);
	}

	[Fact]
	public void LanguageButtonsSwitchAndTheChoiceLastsToTheNextRun()
	{
		Host.Start();
		Run("open LanguagesScreen");
		Assert.Equal(new[] { 2, 0.75, -0.6 }, new[] { "EN", "DE", "LangBack" }.Select(n => Math.Round(GameObject.Find(n).transform.position.y, 2)));
		Assert.Equal("Deutsch", GameObject.Find("DE").transform.GetChild(0).GetComponent<TextMesh>().text);
		Run("send DE OnClick", "open NewLanguageScreen");
		Assert.Equal("Ja", Text("tMMYes"));
		PlayerPrefs.Save();
		string prefs = PlayerPrefs.path;
		// A second instance resets every static again; pointing PlayerPrefs back at the saved file
		// shows that the German choice lasts to the next start.
		using (MainMenuTests again = new MainMenuTests())
		{
			PlayerPrefs.path = prefs;
			Host.Start();
			Assert.Equal("Spiel starten", Text("tMMStart"));
			Assert.StartsWith("Neu in 1.2.0", Text("VersionInfo"));
			Assert.Equal("1.1", GameConfig.GetConfigValue("ConfigVersion"));
			Assert.DoesNotContain(again.log, l => l.Contains("Downloaded newer"));
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SystemLanguageFromTheServer(bool checkedBefore)
	{
		Application.systemLanguage = "DE";
		// When the check is already recorded, the menu asks before switching and hides MainScreen
		// until the change is applied; without it, German is in place right at start.
		if (checkedBefore) PlayerPrefs.SetInt("locDE_syschecked", 1);
		Host.Start();
		if (checkedBefore)
		{
			Assert.Equal("Auf Deutsch umschalten?", Text("NewLanguageText"));
			Assert.Null(GameObject.Find("MainScreen"));
			Run("send MainMenu OnApplyNewLanguageChange");
		}
		Assert.Equal(checkedBefore ? "Ja" : "Spiel starten", Text(checkedBefore ? "tMMYes" : "tMMStart"));
	}

	[Fact]
	public void ExitLogsSavesFadesAndQuits()
	{
		Host.Start();
		Run("send MainMenu OnExit", "wait 1");
		Assert.StartsWith("ApplicationExit/", AnalyticsTracker.lastEvent);
		Assert.True(File.Exists(PlayerPrefs.path));
		Assert.Equal(1, MUI_Fade.alpha);
		Assert.True(Application.quitRequested);
	}

	[Theory]
	[InlineData(false, false, "CloudSave")]
	[InlineData(true, false, "mainmenu")]
	[InlineData(false, true, "mainmenu")]
	public void CloudLoadsItsScene(bool testVersion, bool loggingIn, string scene)
	{
		Platform.testVersionWithoutSaves = testVersion;
		if (loggingIn) CloudSave_Controller.Instance = new LoggingIn();
		Host.Start();
		Run("send MainMenu OnCloud", "wait 0.5");
		// Only a build with saves and no login in progress goes to the CloudSave scene.
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void AnalyticsSwitchStopsAndRestartsEvents()
	{
		Host.Start();
		Run("send AnalyticsSwitch OnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("GoogleAnalyticsDisabled"));
		GameAnalytics.LogMissionStarted("off");
		Run("send AnalyticsSwitch OnClick");
		GameAnalytics.LogMissionStarted("on");
		Assert.Equal(0, PlayerPrefs.GetInt("GoogleAnalyticsDisabled"));
		// The event logged while the switch is off is not counted, so one event arrives, and it is
		// the later one.
		Assert.Equal(1, AnalyticsTracker.count);
		Assert.Equal("Gameplay/MissionStarted/on/1", AnalyticsTracker.lastEvent);
	}

	[Fact]
	public void CreditsFillStretchAndSizeOnce()
	{
		Host.Start();
		Run("open OptionsScreen", "open CreditsScreen", "send MainMenu UpdateCreditsText");
		MainMenu m = Find<MainMenu>();
		Assert.Equal(7, m.creditsText.text.Split('\n').Length);
		Assert.Equal(new Vector3(8, 8.6f, 1), m.creditsBkg.transform.localScale);
		Assert.Equal(-0.3f, m.creditsBkg.transform.localPosition.y, 4);
		Assert.Equal(13.2f, m.creditsScroller.GetComponent<MUI_Scroll>().size.y, 4);
		m.creditsScroller.transform.localPosition = Vector3.one;
		Run("send MainMenu UpdateCreditsText");
		// A second call puts the scroller back at zero and leaves the background scale as it was,
		// so repeating the call does not make the sizing grow.
		Assert.Equal(Vector3.zero, m.creditsScroller.transform.localPosition);
		Assert.Equal(8.6f, m.creditsBkg.transform.localScale.y, 4);
	}

	[Theory]
	[InlineData("", 0, 0, 0)]
	[InlineData(" 1.2.3.4 ", 1020304, 1234, 0)]
	[InlineData("40", 40000000, 32767, 1)]
	[InlineData("1.2.3.4.5", 0, 0, 2)]
	public void VersionNumbers(string ver, int number, short small, int errorCount)
	{
		Assert.Equal(number, GameConfig.GetVersionNumber(ver));
		Assert.Equal(small, GameConfig.GetVersionNumberShort(ver));
		Assert.Equal(errorCount, errors.Count);
	}

	[Theory]
	[InlineData(false, "locAppsClub=PT", "EN PT")]
	[InlineData(true, "locAppsClub=PT", "PT")]
	[InlineData(true, "", "EN PT")]
	public void ConfigLinesAndLocalizations(bool appsClub, string limited, string codes)
	{
		Platform.androidAppsClub = appsClub;
		// Spaces around keys and '=' must be trimmed, keys must match in any case, and a value
		// must keep everything after the first '='. Of the loc lines only EN and PT survive, and
		// the apps club build keeps only PT; PT's underscore becomes a space and the double space
		// in its question shrinks to one.
		ObscuredPrefs.SetString("GameConfig", " ConfigVersion = 9\r\nno line\nUrl=a=b\n" + limited + "\nloc=locEN.txt 1.0 English Yes?\nloc=locXX 1.0 Bad name x\nloc=locFR.txt 1.0 Fr\nloc=locPT.txt 2.0 Portugues_BR Mudar  já?");
		LocalizationInfo[] l = GameConfig.GetLocalizationsInfo();
		Assert.Equal("9", GameConfig.GetConfigValue("configversion"));
		Assert.Equal("a=b", GameConfig.GetConfigValue("URL"));
		Assert.Equal(codes, string.Join(" ", l.Select(i => i.languageCode)));
		Assert.Equal(new[] { "2.0", "Portugues BR", "Mudar já?" }, new[] { l.Last().version, l.Last().name, l.Last().changeLanguageQuestion });
		Assert.Equal(2, errors.Count);
	}

	[Fact]
	public void ConfigFloatsReadTheSameUnderACommaLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// German culture writes decimals with a comma, but the value must still read as 1.5; the
		// culture is put back in finally so later tests run under the old one.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		ObscuredPrefs.SetString("GameConfig", "ConfigVersion=2\nRate=1.5");
		try { Assert.Equal(1.5f, GameConfig.GetConfigValueAsFloat("Rate")); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	// Row n of langPositions has a slot for each of n buttons and one for Back; past the last row the count is cut.
	[Theory]
	[InlineData(13, 0)]
	[InlineData(15, 1)]
	public void ManyLanguagesStillPlaceTheBackButton(int count, int errorCount)
	{
		// This builds count loc lines for locAA.txt, locBA.txt and so on; 13 languages fit, while
		// 15 logs one error and the menu still starts.
		ObscuredPrefs.SetString("GameConfig", "ConfigVersion=2" + string.Concat(Enumerable.Range(0, count).Select(n => "\nloc=loc" + (char)('A' + n) + "A.txt 1.0 L" + n + " ?")));
		Host.Start();
		Assert.Equal("Version 1.2.0", Text("VersionText"));
		Assert.Equal(errorCount, errors.Count);
	}

	[Fact]
	public void AnOlderStoredConfigAndItsLanguagesAreDropped()
	{
		ObscuredPrefs.SetString("GameConfig", "ConfigVersion=0.9");
		PlayerPrefs.SetString("locDE", "x");
		// A stored config older than the built-in 1.0 is dropped together with the stored
		// translation, and the built-in version is read instead.
		Assert.Equal("1.0", GameConfig.GetConfigValue("ConfigVersion"));
		Assert.False(ObscuredPrefs.HasKey("GameConfig") || PlayerPrefs.HasKey("locDE"));
	}
}
