/*
 * Covers the daily reward, the persistence of pending rewards, the start-game loading flow,
 * LoadingLevel callbacks and full-screen ads, banner hiding, and the GameAnalytics switch and
 * single instance. Reward writes the first-run time and, if given, the last claim time into
 * ObscuredPrefs as sortable "s" strings. It then resets the reward's static flag, reloads the main
 * menu, and returns the reward label's text, or null when no label was built.
 */
using System;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class RewardLoadingTests : GameTest
{
	/// <summary>
	/// Counts how often LoadLevel invokes the callback passed to it.
	/// </summary>
	class Callback : Boo.Lang.ICallable { public int calls; public object Call(object[] a) { calls++; return null; } }
	/// <summary>
	/// Derives from DailyReward only to reach its static flag from the test.
	/// </summary>
	class NewRun : DailyReward { public static void Reset() { firstCheckDateNotShow = false; } }
	/// <summary>
	/// Forces IsLoggingIn to true once it is installed as the controller instance.
	/// </summary>
	class LoggingIn : CloudSave_Controller { public override bool IsLoggingIn() { return true; } }

	static string Reward(DateTime first, DateTime? prev = null)
	{
		ObscuredPrefs.SetString("DailyReward_FirstTime", first.ToString("s"));
		if (prev != null) ObscuredPrefs.SetString("DailyReward_Prev", prev.Value.ToString("s"));
		// The flag is cleared before every load, so each call checks the dates again.
		NewRun.Reset();
		Run("load mainmenu");
		GameObject w = GameObject.Find("DailyRewardText");
		return w ? Text("DailyRewardText") : null;
	}

	[Fact]
	public void DailyRewardFirstRunThenADayLaterClaimThenTimeLeft()
	{
		// The first-run key already exists before any call, and the first main menu shows no
		// reward object.
		Assert.True(ObscuredPrefs.HasKey("DailyReward_FirstTime"));
		Assert.Null(GameObject.Find("DailyReward"));
		Assert.Equal("Daily reward ready!", Reward(DateTime.Now.AddDays(-1)));
		Run("send DailyReward OnClickDailyReward");
		Assert.Contains("Analytics: DailyReward/Taken/Taken/1", log);
		Assert.Equal("DailyReward", Application.loadedLevelName);
		Assert.True(ObscuredPrefs.HasKey("DailyReward_Prev"));
		Run("load mainmenu");
		Assert.Matches(@"^Next reward in \d{1,2}:\d\d$", Text("DailyRewardText"));
		Assert.Empty(errors);
	}

	[Fact]
	public void FirstCalendarDayGivesNoRewardButAfterMidnightDoes()
	{
		// A first run stamped today gives no label at all. A first run one minute before today's
		// midnight falls on an earlier calendar day, so the reward is ready.
		Assert.Null(Reward(DateTime.Today));
		Assert.Equal("Daily reward ready!", Reward(DateTime.Today.AddMinutes(-1)));
	}

	// A claim at hour h unlocks at its day's midnight + offset (weekend or weekday offset by today), or after 24 hours.
	[Theory]
	[InlineData(9, 16, 20)]
	[InlineData(13, 23, 31)]
	[InlineData(17, 30, 31)]
	[InlineData(-30, 0, 0)]
	public void UnlockRules(int hour, int weekendOffset, int weekdayOffset)
	{
		// Near the end of a minute the test waits, so that its own Now and the game's Now give the
		// same minutes in the expected text.
		if (DateTime.Now.Second > 57) Thread.Sleep(2500);
		// The claim's day is today if the claim hour has already passed, otherwise yesterday. With
		// hour 13 on a weekday, the unlock is that day plus 31 hours, which is 07:00 the next day.
		DateTime now = DateTime.Now, day = now.Hour >= hour ? now.Date : now.Date.AddDays(-1);
		DateTime prev = hour < 0 ? now.AddHours(hour) : day.AddHours(hour);
		bool weekend = now.DayOfWeek == DayOfWeek.Saturday || now.DayOfWeek == DayOfWeek.Sunday;
		TimeSpan left = day.AddHours(weekend ? weekendOffset : weekdayOffset) - now;
		string text = Reward(now.AddDays(-10), prev);
		// Hour -30 puts the claim 30 hours back, past the 24-hour limit, so the reward is always
		// ready.
		if (hour < 0 || left <= TimeSpan.Zero) Assert.Equal("Daily reward ready!", text);
		else Assert.Equal("Next reward in " + left.Hours + ":" + left.Minutes.ToString("00"), text);
	}

	[Fact]
	public void PendingAmountsSaveLoadClear()
	{
		DailyReward.rewardGold = 5; DailyReward.rewardSkillPoint = 2; DailyReward.rewardRepairKit = 3;
		DailyReward.Save();
		// Save writes the pending amounts to the file at PlayerPrefs.path, and Load reads them
		// back.
		Assert.True(System.IO.File.Exists(PlayerPrefs.path));
		DailyReward.rewardGold = DailyReward.rewardSkillPoint = DailyReward.rewardRepairKit = 0;
		DailyReward.Load();
		Assert.Equal(new[] { 5, 2, 3 }, new[] { DailyReward.rewardGold, DailyReward.rewardSkillPoint, DailyReward.rewardRepairKit });
		DailyReward.Clear();
		Assert.Equal(0, DailyReward.rewardGold + DailyReward.rewardSkillPoint + DailyReward.rewardRepairKit);
		DailyReward.Load();
		// Clear also deletes the DR1–DR3 keys, so a later Load finds nothing.
		Assert.False(PlayerPrefs.HasKey("DR1") || PlayerPrefs.HasKey("DR2") || PlayerPrefs.HasKey("DR3"));
	}

	[Fact]
	public void StartGameShowsLoadingTextAndProgressThenSea()
	{
		MainMenu m = Find<MainMenu>();
		m.SendMessage("OnStartGame");
		Assert.True(m.textLoading.activeSelf);
		Assert.False(m.mainScreen.activeSelf);
		// Three frames after the start, the loading scene is shown with its bar at a quarter.
		Engine.Frames(3);
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Equal(0.25f, GameObject.Find("ProgressBar").renderer.material.GetFloat("_ProgressPos"));
		Run("wait 3");
		Assert.Equal("sea", Application.loadedLevelName);
	}

	[Fact]
	public void StartGameIgnoredWhileLoggingIn()
	{
		CloudSave_Controller.Instance = new LoggingIn();
		Run("send MainMenu OnStartGame", "wait 2");
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.False(Find<MainMenu>().textLoading.activeSelf);
	}

	[Fact]
	public void LoadLevelCallbackRunsOnceSyncAndWhenLoadingSceneGoesAsync()
	{
		Callback sync = new Callback(), async = new Callback();
		LoadingLevel.LoadLevel("sea", false, sync);
		// A load that does not go through the loading scene calls the callback before LoadLevel
		// returns.
		Assert.Equal(1, sync.calls);
		Run("wait 1");
		LoadingLevel.LoadLevel("mainmenu", true, async);
		Run("frames 2");
		Assert.Equal("loading", Application.loadedLevelName);
		// When the load goes through the loading scene, the callback waits until the target level
		// is active.
		Assert.Equal(0, async.calls);
		Run("wait 1");
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.Equal(1, async.calls);
		Assert.Equal(1, sync.calls);
	}

	[Theory]
	[InlineData("mainmenu", false, true)]
	[InlineData("MainMenu", false, true)]
	[InlineData("sea", true, true)]
	[InlineData("sea", false, false)]
	public void FullScreenAdOnMainMenuOrBackFromMultiplayer(string level, bool back, bool ad)
	{
		LoadingLevel.LoadLevel(level, false, null, back);
		// An ad is requested for the main menu in either case of the name. For any other level, it
		// is requested only when returning from multiplayer.
		Assert.Equal(ad, log.Contains("Ads: full-screen ad requested, backFromMultiplayer=" + back));
	}

	[Fact]
	public void BannerHiddenWhileAnyBannerOffScreenIsOpen()
	{
		Run("open LanguagesScreen");
		Assert.False(GameAdsController.bannerVisible);
		Run("close LanguagesScreen");
		Assert.True(GameAdsController.bannerVisible);
		Run("open OptionsScreen", "open CreditsScreen", "close CreditsScreen");
		// Closing Credits while Options is still open keeps the banner hidden.
		Assert.False(GameAdsController.bannerVisible);
		Run("open CreditsScreen", "close OptionsScreen");
		Assert.True(GameAdsController.bannerVisible);
		Run("open OptionsScreen", "load sea");
		// Loading another scene shows the banner even though Options was left open.
		Assert.True(GameAdsController.bannerVisible);
	}

	[Fact]
	public void AnalyticsEventsReachTrackerOnlyWhileEnabled()
	{
		GameAnalytics.LogMissionStarted("a");
		GameAnalytics.LogMissionVictory("b");
		GameAnalytics.LogMissionDefeat("c");
		GameAnalytics.LogAnalyticsEvent("x", "y", "z", 5);
		Assert.Equal(new[] { "Analytics: Gameplay/MissionStarted/a/1", "Analytics: Gameplay/MissionVictory/b/1", "Analytics: Gameplay/MissionDefeat/c/1", "Analytics: x/y/z/5" },
			log.FindAll(l => l.StartsWith("Analytics:")));
		GameAnalytics.EnableAnalytics(false);
		GameAnalytics.LogMissionStarted("d");
		// While analytics is disabled, nothing reaches the tracker, so lastEvent keeps the event
		// sent before.
		Assert.Equal("x/y/z/5", AnalyticsTracker.lastEvent);
		GameAnalytics.EnableAnalytics(true);
		GameAnalytics.LogMissionDefeat("e");
		Assert.Equal("Gameplay/MissionDefeat/e/1", AnalyticsTracker.lastEvent);
	}

	[Fact]
	public void SecondAnalyticsObjectDestroyedAndNoneKeptWhenOffAtStart()
	{
		GameAnalytics first = GameAnalytics.instance;
		Run("load start", "wait 1");
		// Loading a scene that has its own GameAnalytics keeps the first instance and destroys the
		// new one.
		Assert.Same(first, Find<GameAnalytics>());
		Assert.Single((GameAnalytics[])UnityEngine.Object.FindObjectsOfType(typeof(GameAnalytics)));
		PlayerPrefs.SetInt("GoogleAnalyticsDisabled", 1);
		UnityEngine.Object.Destroy(first.gameObject);
		GameAnalytics.instance = null;
		Run("load start", "wait 1");
		// With the disabled preference set at start, no instance survives, and later logging
		// reaches nothing even after EnableAnalytics(true).
		Assert.Null(Find<GameAnalytics>());
		GameAnalytics.EnableAnalytics(true);
		GameAnalytics.LogMissionStarted("f");
		Assert.DoesNotContain("Analytics: Gameplay/MissionStarted/f/1", log);
	}
}
