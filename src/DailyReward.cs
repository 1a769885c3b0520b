/*
 * Decides whether a once-per-day reward is available and shows its status. InitializeDailyReward
 * computes that state once into static fields from two timestamps kept in ObscuredPrefs: when the
 * check first ran and when a reward was last taken. HaveDailyReward reads the cached state.
 * SetDailyRewardCurrent consumes it and saves the new claim time. Start resets the cache, so each
 * time the component starts the state is recomputed. The reward counters are stored separately as
 * plain PlayerPrefs ints by Save, Load and Clear.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class DailyReward : MonoBehaviour {
	/// <summary>
	/// Makes InitializeDailyReward compute only once; Start clears it to force a fresh check.
	/// </summary>
	protected static bool dailyRewardInitialized = false;
	protected static bool haveDailyReward = false;
	protected static DateTime minAllowedDate;
	/// <summary>
	/// Set on the very first run and on the first day, telling Start not to show the info text.
	/// </summary>
	protected static bool firstCheckDateNotShow = false;

	// Public variables
	public static int rewardSkillPoint = 0;
	public static int rewardRepairKit = 0;
	public static int rewardGold = 0;
	
	public static int dailyRewardBonusDays = 0;
	public static int dailyReward1dayGold = 0;

	public TextMesh rewardInfoText = null;

	protected static string dailyRewardPrev = string.Empty;
	
	public static void InitializeDailyReward () {
		if (dailyRewardInitialized) {
			return;
		}
		dailyRewardInitialized = true;

		DateTime now = DateTime.Now;
		string firstCheckDateStr = GetFirstCheckDate();
		if (firstCheckDateStr.Length == 0) {
			firstCheckDateNotShow = true;
			SetFirstCheckDate(now.ToString("s"));
			return;
		}

		DateTime firstCheckDate = DateTime.Parse(firstCheckDateStr);
		TimeSpan firstCheckDateTimeSpan = now - firstCheckDate;
		// Day one means less than a full day has passed and it is the same day of the month, e.g.
		// first check at 09:00 and now 22:00 that day gives no reward.
		if (firstCheckDateTimeSpan.Days <= 0 && firstCheckDate.Day == now.Day) {
			// Not allow reward in the first day
			// Show message only in start of game
			firstCheckDateNotShow = true;
			return;
		}

		DateTime prevTime;
		dailyRewardPrev = GetDailyRewardPrev();
		if (dailyRewardPrev.Length > 0) {
			prevTime = DateTime.Parse(dailyRewardPrev);
			
		} else {
			// With no stored claim, the last claim is taken to be exactly a day ago, so the
			// 24-hour test below passes and a reward is available.
			prevTime = now.AddDays(-1);
		}
		// Midnight of the last claim's day, the base for the fixed unlock hours below.
		DateTime prevLogDay = new DateTime(prevTime.Year, prevTime.Month, prevTime.Day, 0, 0, 0, 0);
		
		// The unlock time depends on the hour of the last claim and on whether today, not the
		// claim day, is a weekend. On a weekday, a claim at 09:00 unlocks at 20:00 the same day,
		// and a claim at 14:00 unlocks at 07:00 the next day (31 hours after midnight). On a
		// weekend, claims before 11, before 16 and later unlock at 16:00, 23:00 and 06:00 the next
		// day. A gap of 24 hours or more always unlocks.
		minAllowedDate = prevTime;
		// It is allowed only once a day
		if ((now - prevTime).TotalHours >= 24) {
			minAllowedDate = now;
			
		} else if (now.DayOfWeek == DayOfWeek.Sunday || now.DayOfWeek == DayOfWeek.Saturday) {
			if (prevTime.Hour < 11) {
				minAllowedDate = prevLogDay.AddHours(16);
				
			} else if (prevTime.Hour < 16) {
				minAllowedDate = prevLogDay.AddHours(23);
				
			} else {
				minAllowedDate = prevLogDay.AddHours(30);
			}
		} else {
			if (prevTime.Hour < 11) {
				minAllowedDate = prevLogDay.AddHours(20);
				
			} else {
				minAllowedDate = prevLogDay.AddHours(31);
			}
		}

		if (now >= minAllowedDate) {
			haveDailyReward = true;
			// Held only in memory here; SetDailyRewardCurrent writes it to prefs when the reward
			// is taken.
			dailyRewardPrev = now.ToString("s");
		} else {
			haveDailyReward = false;
		}
	}

	public static bool HaveDailyReward () {
		InitializeDailyReward();
		return haveDailyReward;
	}

	public static void SetDailyRewardCurrent () {
		if (!HaveDailyReward()) return;

		// Clearing the cached flag stops a second claim in the same scene, because the initialized
		// flag keeps InitializeDailyReward from recomputing until Start runs again.
		haveDailyReward = false;
		SetDailyRewardPrev(dailyRewardPrev);
	}

	static string GetDailyRewardPrev () {
		return ObscuredPrefs.HasKey("DailyReward_Prev")? ObscuredPrefs.GetString("DailyReward_Prev") : string.Empty;
	}
	
	static void SetDailyRewardPrev (string val) {
		ObscuredPrefs.SetString("DailyReward_Prev", val);
	}

	static string GetFirstCheckDate () {
		return ObscuredPrefs.HasKey("DailyReward_FirstTime")? ObscuredPrefs.GetString("DailyReward_FirstTime") : string.Empty;
	}
	
	static void SetFirstCheckDate (string val) {
		ObscuredPrefs.SetString("DailyReward_FirstTime", val);
	}

	public static bool HaveDailyRewardBonus () {
		return false;
	}

	public static int GetDailyRewardValue () {
		return 0;
	}

	public static int ConsumeDailyReward () {
		return 0;
	}

	// Use this for initialization
	public virtual void Start () {
		// Resetting forces a recompute against the current time each time this component starts.
		dailyRewardInitialized = false;
		InitializeDailyReward();
		
		if (rewardInfoText && !firstCheckDateNotShow) {
			if (HaveDailyReward()) {
				rewardInfoText.text = Trl.Get("tMMDailyReward");
				
			} else {
				// Only hours and minutes are shown; minutes get a leading zero, e.g. 5 becomes
				// "05".
				TimeSpan timeLeft = minAllowedDate - DateTime.Now;
				rewardInfoText.text = Trl.GetFormat("tDailyRewardTimeLeftFormat", 
					timeLeft.Hours.ToString(), 
					timeLeft.Minutes >= 10? timeLeft.Minutes.ToString() : "0" + timeLeft.Minutes.ToString());
			}
		} else {
			// With no text target, or on the first day, the object is hidden whenever there is no
			// reward.
			if (!HaveDailyReward()) {
				gameObject.SetActive(false);
			}
		}
	}
	
	public virtual void OnClickDailyReward () {
		if (!HaveDailyReward()) return;

		// Logged before consuming; GameAnalytics drops the event when analytics are off or no
		// instance exists.
		GameAnalytics.LogAnalyticsEvent("DailyReward", "Taken", "Taken", 1);

		SetDailyRewardCurrent();
		LoadingLevel.LoadLevel("DailyReward", false);
	}

	public static void Save () {
		PlayerPrefs.SetInt("DR1", rewardGold);
		PlayerPrefs.SetInt("DR2", rewardSkillPoint);
		PlayerPrefs.SetInt("DR3", rewardRepairKit);
		PlayerPrefs.Save();
	}
	
	public static void Load () {
		// Missing keys read as 0, the same values Clear leaves.
		rewardGold = PlayerPrefs.GetInt("DR1");
		rewardSkillPoint = PlayerPrefs.GetInt("DR2");
		rewardRepairKit = PlayerPrefs.GetInt("DR3");
	}
	
	public static void Clear () {
		rewardRepairKit = 0;
		rewardSkillPoint = 0;
		rewardGold = 0;
		PlayerPrefs.DeleteKey("DR1");
		PlayerPrefs.DeleteKey("DR2");
		PlayerPrefs.DeleteKey("DR3");
		PlayerPrefs.Save();
	}
}
