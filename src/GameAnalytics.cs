using UnityEngine;
using System;

using CodeStage.AntiCheat.Detectors;

[System.Serializable]
public class GameAnalytics : MonoBehaviour {
	
	// Singleton instance
	public static GameAnalytics instance;
	
	protected bool analyticsEnabled = false;
	protected float startTime = 0;
	
	public virtual void Awake () {
		analyticsEnabled = AreEnabledAnalytics();

		// A duplicate, or any instance made while analytics are off, is destroyed, so no instance
		// exists after an opt-out at startup.
		if (instance == null && analyticsEnabled) {
			//Set instance to this.
			instance = this;
			
			//Make this object not be destroyed when a new scene is loaded.
			DontDestroyOnLoad(gameObject);
			
		} else {
			//Destroy duplicates
			Destroy(gameObject);  
		}
	}

	// Use this for initialization
	public virtual void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	// Returns true if providing statistic allowed
	public static bool AreEnabledAnalytics () {
		// A missing key means enabled; a stored 0 means enabled and any other value means
		// disabled.
		return !PlayerPrefs.HasKey("GoogleAnalyticsDisabled") || PlayerPrefs.GetInt("GoogleAnalyticsDisabled") == 0;
	}
	
	// Enables/Disables employing analytics
	public static void EnableAnalytics (bool enable) {
		if (enable) {
			PlayerPrefs.SetInt("GoogleAnalyticsDisabled", 0);
		} else {
			PlayerPrefs.SetInt("GoogleAnalyticsDisabled", 1);
		}

		// Updates the running instance too, so the change takes effect without a restart; with no
		// instance only the pref changes.
		if (instance) instance.analyticsEnabled = enable;
	}
	
	public static void LogApplicationExit () {
		if (!instance || !instance.analyticsEnabled) return;

		// Time.time counts from app start, so this is the time since this object's Start.
		float timeDelta = (Time.time - instance.startTime);
		AnalyticsTracker.LogExit(timeDelta);
	}
	
	public static void LogMissionStarted (string type) {
		LogAnalyticsEvent("Gameplay", "MissionStarted", type, 1);
	}
	
	public static void LogMissionVictory (string type) {
		LogAnalyticsEvent("Gameplay", "MissionVictory", type, 1);
	}
	
	public static void LogMissionDefeat (string type) {
		LogAnalyticsEvent("Gameplay", "MissionDefeat", type, 1);
	}
	
	/// <summary>
	/// Logs the analytics event
	/// </summary>
	public static void LogAnalyticsEvent (string eventCategory, string eventAction, string eventLabel, long value) {
		if (!instance || !instance.analyticsEnabled) return;
		AnalyticsTracker.LogEvent(eventCategory, eventAction, eventLabel, value);
	}
}
