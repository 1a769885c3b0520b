/*
 * Loads key=value game settings and localization data, picking between values bundled in Resources
 * and values downloaded earlier and kept in ObscuredPrefs, and exposes them through static getters
 * that lazily run Initialize. One scene object acts as the singleton: Awake runs Initialize, then
 * starts a coroutine that fetches a platform-specific config file and replaces the active values
 * when its ConfigVersion is higher. After the config download, the same coroutine checks whether
 * the system language or the current language has a newer localization listed, and downloads it
 * into PlayerPrefs. Localization entries are "loc" keys whose values hold file name, version,
 * display name and a change-language question.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class GameConfig : MonoBehaviour 
{
	[NonSerialized]
	public static string configFile = "GameConfig";
	[NonSerialized]
	public static string keyConfigVersion = "ConfigVersion";
	[NonSerialized]
	public static string keyApplicationVersion = "ApplicationVersion";
	
	/// <summary>
	/// Serialized fields, so a scene or prefab can override these per-platform base addresses in
	/// the Inspector; GetServerUrl picks one.
	/// </summary>
	public string serverUrl = "https://games-config.example/ThePirate";
	public string serverUrl_iOS = "https://games-config.example/ThePirate/iOS";
	public string serverUrl_OSX = "https://games-config.example/ThePirate/OSX";
	public string serverUrl_AppsClub = "https://games-config.example/ThePirate/AppsClub";
	public string serverUrl_WindowsStore = "https://games-config.example/ThePirate/WindowsStore";
	public string serverUrl_Steam = "https://games-config.example/ThePirate/Steam";
	
	[NonSerialized]
	protected static bool isMultiplayerEnabled = false;
	[NonSerialized]
	protected static bool newConfigValuesDownloaded = false;
	[NonSerialized]
	public static GameConfig instance = null;
	[NonSerialized]
	protected static bool isInitialized = false;
	[NonSerialized]
	protected static bool isDownloadAttemptFinished = false;
	[NonSerialized]
	protected static bool isDownloadConnectionSucceeded = false;
	/// <summary>
	/// Values read from the bundled Resources config, kept apart from configValues so bundled
	/// localization versions stay available after a downloaded config replaces the active set.
	/// </summary>
	[NonSerialized]
	protected static List<KeyValuePair<string, string>> resourcesConfigValues = null;
	[NonSerialized]
	protected static List<KeyValuePair<string, string>> configValues = null;
	[NonSerialized]
	public static string languageLocalizationDir = "Localization";
	[NonSerialized]
	public static string languageFilePrefix = "loc";
	[NonSerialized]
	public static string languagePlayerProfileKey = "Language";
	[NonSerialized]
	protected static string applicationVersion = string.Empty;
	[NonSerialized]
	protected static string newerApplicationVersionAvailable = string.Empty;
	/// <summary>
	/// Callbacks are only added, never removed; DownloadConfigFromServer runs them once per
	/// download, and only when a newer config was taken.
	/// </summary>
	[NonSerialized]
	protected static List<Action> configUpdatedEvents = new List<Action>();
	/// <summary>
	/// Pending prompt for a newly available system language, filled on a later launch by
	/// DownloadConfigFromServer and consumed by GetNewLanguageInfoMessage.
	/// </summary>
	[NonSerialized]
	protected static string newLanguageInfoCode = string.Empty;
	[NonSerialized]
	protected static string newLanguageInfoVersion = string.Empty;
	[NonSerialized]
	protected static string newLanguageInfoMessage = string.Empty;
	[NonSerialized]
	protected static string applyNewLanguageInfoCode = string.Empty;
	
	/// <summary>
	/// Packs up to four dot-separated parts into one comparable integer, two decimal digits per
	/// part: "1.2.3" gives 1*1000000 + 2*10000 + 3*100 = 1020300. An empty string gives 0, and a
	/// non-numeric part makes int.Parse throw.
	/// </summary>
	public static int GetVersionNumber(string ver) 
	{
		if (ver.Length == 0)
			return 0;
		string[] arr = ver.Trim().Split(".".ToCharArray());
		if (arr.Length > 4)
		{
			Debug.LogError("GetVersionNumber - too many parts in version (max 4): " + ver);
			return 0;
		}
		int result = 0, m = 1000000;
		for (int q = 0; q < arr.Length; q++) 
		{
			result += int.Parse(arr[q].Trim()) * m;
			m /= 100;
		}
		return result;
	}
	
	/// <summary>
	/// Same packing with one decimal digit per part: "1.2.3" gives 1000 + 200 + 30 = 1230. Results
	/// above 32767 are logged and clamped so the cast to short cannot wrap.
	/// </summary>
	public static short GetVersionNumberShort(string ver) 
	{
		if (ver.Length == 0)
			return 0;
		string[] arr = ver.Trim().Split(".".ToCharArray());
		if (arr.Length > 4)
		{
			Debug.LogError("GetVersionNumberShort - too many parts in version (max 4): " + ver);
			return 0;
		}
		int result = 0, m = 1000;
		for (int q = 0; q < arr.Length; q++) 
		{
			result += int.Parse(arr[q].Trim()) * m;
			m /= 10;
		}
		if (result > 32767) 
		{
			Debug.LogError("GetVersionNumberShort - version number too big");
			result = 32767;	
		}
		return (short) result;
	}
	
	/// <summary>
	/// Becomes true once the config download coroutine has finished, whether or not it succeeded.
	/// </summary>
	public static bool IsConfigDownloadAttemptFinished() 
	{
		return isDownloadAttemptFinished;
	}
	
	/// <summary>
	/// A 404 response still counts as a successful connection here.
	/// </summary>
	public static bool IsCurrentConfigDownloadConnectionSucceeded() 
	{
		return isDownloadConnectionSucceeded;
	}
	
	public static string GetApplicationVersion()
	{
		Initialize();
		return applicationVersion;
	}
	
	public static string GetNewerApplicationVersionAvailable()
	{
		return newerApplicationVersionAvailable;
	}

	public static bool IsMultiplayerEnabled()
	{
		Initialize();
		return isMultiplayerEnabled;
	}
	
	/// <summary>
	/// The callback only runs if a download brings a newer config; it is not called for the values
	/// already loaded.
	/// </summary>
	public static void RegisterConfigValuesDownloadedCallback(Action callback) 
	{
		configUpdatedEvents.Add(callback);
	}
	
	/// <summary>
	/// Key matching ignores case, like every lookup in this class.
	/// </summary>
	public static bool HaveConfigValue(string key) 
	{
		Initialize();
		for (int q = 0; q < configValues.Count; q++) 
		{
			if (string.Equals(key, configValues[q].Key, StringComparison.OrdinalIgnoreCase))
				return true;
		}
		return false;
	}
	
	public static string GetConfigValue(string key)
	{
		Initialize();
		return GetConfigValue(configValues, key);
	}
	
	/// <summary>
	/// Both a missing key and a non-integer value return 0; only the second one is logged.
	/// </summary>
	public static int GetConfigValueAsInt(string key) 
	{
		string valueStr = GetConfigValue(key);
		if (valueStr.Length == 0)
			return 0;
		int val = 0;
		if (int.TryParse(valueStr, out val)) 
		{
			return val;	
		}	
		else 
		{
			Debug.LogError("GetConfigValueAsInt(" + key + ") - value is not int: " + valueStr);
			return 0;
		}
	}

	/// <summary>
	/// Any non-zero integer counts as true; a missing key or a value like "true" reads as false,
	/// because it fails the integer parse.
	/// </summary>
	public static bool GetConfigValueAsBool(string key)
	{
		return GetConfigValueAsInt(key) != 0;
	}
	
	/// <summary>
	/// Parsing uses the invariant culture so "1.5" reads the same whatever the device locale.
	/// </summary>
	public static float GetConfigValueAsFloat(string key) 
	{
		string valueStr = GetConfigValue(key);
		if (valueStr.Length == 0)
			return 0;
		float val = 0;
		if (float.TryParse(valueStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val)) 
		{
			return val;	
		}	
		else 
		{
			Debug.LogError("GetConfigValueAsFloat(" + key + ") - value is not float: " + valueStr);
			return 0;
		}
	}
	
	public static string[] GetConfigValues(string key)
	{
		Initialize();
		return GetConfigValues(configValues, key);
	}

	public static TwoStringArrays GetConfigKeysAndValuesStartingWith(string key)
	{
		Initialize();
		return GetConfigKeysAndValuesStartingWith(configValues, key);
	}

	/// <summary>
	/// Expects a 9-character file name and keeps the first 5 characters, e.g. "locEN.txt" becomes
	/// "locEN", which matches the PlayerPrefs key DownloadLanguageFromServer stores under.
	/// </summary>
	public static string StripExtFromLanguageFileName(string fileName) 
	{
		if (fileName.Length != 9) 
		{
			Debug.LogError("StripExtFromLanguageFileName - invalid file name length: " + fileName);
			return "EN";
		}
		return fileName.Substring(0, 5);
	}

	public static LocalizationInfo[] GetLocalizationsInfo()
	{
		Initialize();
		return GetLocalizationsInfo(configValues);
	}

	/// <summary>
	/// A downloaded copy in PlayerPrefs counts as well as a bundled Resources asset; the loaded
	/// TextAsset converts to false when it is absent.
	/// </summary>
	public static bool HaveLanguageData(string lanCode) 
	{
		string pref = languageFilePrefix + lanCode;
		if (PlayerPrefs.HasKey(pref))
			return true;	
		TextAsset loc = (TextAsset) Resources.Load(languageLocalizationDir + "/" + pref, typeof(TextAsset));
		return loc;
	}
	
	/// <summary>
	/// Downloaded text takes precedence over the bundled asset. An optional second resource
	/// "loc&lt;code&gt;2" is appended after a newline whichever source was used; if neither primary
	/// source exists, the result is empty and the second resource is ignored.
	/// </summary>
	public static string GetLanguageData(string lanCode) 
	{
		string pref = languageFilePrefix + lanCode;
		string str = null;
		if (PlayerPrefs.HasKey(pref)) 
		{
			str = PlayerPrefs.GetString(pref);
		}
		else 
		{
			TextAsset loc = (TextAsset) Resources.Load(languageLocalizationDir + "/" + pref, typeof(TextAsset));
			if (!loc)
				return string.Empty;
			str = loc.text;
		}
		string pref2 = languageFilePrefix + lanCode + "2";
		TextAsset loc2 = (TextAsset) Resources.Load(languageLocalizationDir + "/" + pref2, typeof(TextAsset));
		if (loc2)
			str += "\n" + loc2.text;
		return str;
	}
	
	/// <summary>
	/// Without a download, the version comes from the bundled config list ("0" if the language is
	/// not listed); a download with no stored version counts as "0".
	/// </summary>
	public static string GetLanguageDataVersion(string lanCode) 
	{
		string pref = languageFilePrefix + lanCode;
		if (!PlayerPrefs.HasKey(pref))
			return GetLanguageVersionFromConfig(resourcesConfigValues, lanCode);
		return !PlayerPrefs.HasKey(pref + "_ver") ? "0" : PlayerPrefs.GetString(pref + "_ver");
	}
	
	public static bool HaveNewLanguageInfo() 
	{
		return newLanguageInfoCode.Length > 0;
	}
	
	/// <summary>
	/// Reading the message also consumes the pending info: it marks the language as offered, moves
	/// its code to applyNewLanguageInfoCode and clears the pending code, so HaveNewLanguageInfo
	/// turns false. Call it before OnApplyNewLanguageChange.
	/// </summary>
	public static string GetNewLanguageInfoMessage()
	{
		if (newLanguageInfoCode.Length > 0) 
		{
			string keyAvaliable = languageFilePrefix + newLanguageInfoCode + "_available";
			PlayerPrefs.SetInt(keyAvaliable, 1);
			applyNewLanguageInfoCode = newLanguageInfoCode;
			newLanguageInfoCode = string.Empty;
		}	
		return newLanguageInfoMessage;
	}
	
	/// <summary>
	/// Uses local data if present; otherwise downloads the version announced in the config and
	/// switches after download, also saving the choice in prefs.
	/// </summary>
	public virtual void OnApplyNewLanguageChange() 
	{
		if (applyNewLanguageInfoCode.Length == 0)
			return;
		if (HaveLanguageData(applyNewLanguageInfoCode)) 
		{
			Trl.SetDownloadedLanguage(applyNewLanguageInfoCode, true);
		}
		else 
		{
			StartCoroutine(DownloadLanguageFromServer(applyNewLanguageInfoCode, newLanguageInfoVersion, true, true));
		}
		applyNewLanguageInfoCode = string.Empty;
	}
	
	public virtual void CheckUpdateChangedLanguage(string lan) 
	{
		CheckDownloadNewerLanguage(lan, true, true);
	}
	
	/// <summary>
	/// Only the first instance survives scene loads; later ones destroy themselves before starting
	/// a second download. Initialize must run before the coroutine, which compares the download
	/// against configValues.
	/// </summary>
	public virtual void Awake()
	{
		AntiCheat.Initialize();
		if (instance == null) 
		{
			instance = this;
			GameObject.DontDestroyOnLoad(gameObject);
		}
		else 
		{
			Debug.LogError("GameConfig - duplicated object");
			GameObject.Destroy(gameObject);
			return;
		}
		Initialize();
		StartCoroutine(DownloadConfigFromServer());
	}
	
	public virtual void Update() 
	{
			
	}
	
	/// <summary>
	/// The flag is set before any work because the calls below (GetConfigValueAsBool,
	/// GetLocalizationsInfo) call Initialize again; without it they would recurse.
	/// </summary>
	protected static void Initialize()
	{
		if (isInitialized)
			return;
		isInitialized = true;
		Trl.UpdateChangedSystemLanguageID();
		List<KeyValuePair<string, string>> resValues = null;
		List<KeyValuePair<string, string>> localValues = null;
		TextAsset configRes = (TextAsset) Resources.Load(languageLocalizationDir + "/" + configFile, typeof(TextAsset));
		if (configRes) 
		{
			resValues = ReadConfigValues(configRes.text);
			applicationVersion = GetConfigValue(resValues, keyApplicationVersion);
		}
		else 
		{
			resValues = new List<KeyValuePair<string, string>>();
		}
		resourcesConfigValues = resValues;
		if (ObscuredPrefs.HasKey(configFile))
		{
			localValues = ReadConfigValues(ObscuredPrefs.GetString(configFile));
		}
		else 
		{
			localValues = new List<KeyValuePair<string, string>>();
		}
		// A bundled config at least as new as the stored download wins, so the download is treated
		// as stale. For example, bundled 1.3 against stored 1.2: the stored config and the
		// downloaded localizations it lists are deleted.
		if (GetVersionNumber(GetConfigValue(resValues, keyConfigVersion)) >= GetVersionNumber(GetConfigValue(localValues, keyConfigVersion))) 
		{
			configValues = resValues;
			if (ObscuredPrefs.HasKey(configFile)) 
			{
				ObscuredPrefs.DeleteKey(configFile);
				Debug.Log("GameConfig: GameConfig: Deleted old downloaded GameConfig");
			}
			LocalizationInfo[] localizations = GetLocalizationsInfo(resValues);
			for (int q = 0; q < localizations.Length; q ++) {
				// Keys take the form "locXX" and "locXX_ver", the same keys
				// DownloadLanguageFromServer writes.
				string lanCode = StripExtFromLanguageFileName(localizations[q].fileName);
				if (PlayerPrefs.HasKey(lanCode) || PlayerPrefs.HasKey(lanCode + "_ver")) 
				{
					PlayerPrefs.DeleteKey(lanCode);
					PlayerPrefs.DeleteKey(lanCode + "_ver");
					Debug.Log("GameConfig: Deleted old downloaded localization " + lanCode);
				}
			}
		}
		else 
		{
			configValues = localValues;
		}
		isMultiplayerEnabled = GetConfigValueAsBool("MultiplayerEnabled");
	}

	/// <summary>
	/// Returns the index of the first occurrence of c, or -1.
	/// </summary>
	protected static int IndexOf(string _str, char c) 
	{
		for (int q = 0; q < _str.Length; q ++) 
		{
			if (_str[q] == c)
				return q;
		}
		return -1;
	}
	
	/// <summary>
	/// Each line splits at its first '=' only, so "a=b=c" yields key "a" and value "b=c". Lines
	/// without '=' are skipped, Trim also removes a trailing '\r', and duplicate keys are kept in
	/// order.
	/// </summary>
	public static List<KeyValuePair<string, string>> ReadConfigValues(string text)
	{
		List<KeyValuePair<string, string>> res = new List<KeyValuePair<string, string>>();
		string[] lines = text.Split('\n');
		for (int q = 0; q < lines.Length; q ++) 
		{
			int pos = IndexOf(lines[q], '=');
			if (pos < 0)
				continue;
			res.Add(new KeyValuePair<string, string>(lines[q].Substring(0, pos).Trim(), lines[q].Substring(pos + 1).Trim()));
		}
		return res;
	}
	
	/// <summary>
	/// Checked in order iOS, macOS, the AppsClub store, Windows Store, Steam; the first matching
	/// platform wins, otherwise the default address is used.
	/// </summary>
	protected virtual string GetServerUrl() {
		return Platform.iOS ? serverUrl_iOS : ( Platform.macOsStandalone ? serverUrl_OSX : ( Platform.androidAppsClub ? serverUrl_AppsClub : (Platform.winStore ? serverUrl_WindowsStore : (Platform.steam ? serverUrl_Steam : serverUrl))));
	}

	protected virtual IEnumerator DownloadConfigFromServer() 
	{
		string address = GetServerUrl() + "/" + configFile + ".txt";
		Debug.Log("GameConfig: Downloading GameConfig from: " + address);
		WWW www = new WWW(address);
		yield return www;
		// A missing file (404, or the Android FileNotFoundException text) still means the server
		// answered, so only other errors mark the connection as failed.
		if (!string.IsNullOrEmpty(www.error)) 
		{
			if (www.error.Contains("404") || www.error.Contains("java.io.FileNotFoundException")) 
			{
				Debug.Log("GameConfig: Download GameConfig connection succeeded but there is no file on server.");
				isDownloadConnectionSucceeded = true;
			}
			else 
			{
				Debug.Log("GameConfig: Download GameConfig failed with error: " + www.error);	
				isDownloadConnectionSucceeded = false;
			}
		}
		else 
		{
			Debug.Log("GameConfig: Download GameConfig succeeded.");
			string valNet = www.text;
			List<KeyValuePair<string, string>> valuesNet = ReadConfigValues(valNet);
			string verNet = GetConfigValue(valuesNet, keyConfigVersion);
			// The comparison is against the active config, which may already be a stored download.
			// The raw text is persisted so Initialize can parse it again on the next launch.
			if (GetVersionNumber(verNet) > GetVersionNumber(GetConfigValue(keyConfigVersion))) 
			{
				Debug.Log("GameConfig: Downloaded newer GameConfig with version=" + verNet);
				ObscuredPrefs.SetString(configFile, valNet);
				configValues = valuesNet;
				newConfigValuesDownloaded = true;
			}
			string appVerNet = GetConfigValue(valuesNet, keyApplicationVersion);
			if (GetVersionNumber(appVerNet) > GetVersionNumber(applicationVersion))
				newerApplicationVersionAvailable = appVerNet;
			isDownloadConnectionSucceeded = true;
		}
		isDownloadAttemptFinished = true;
		// execute events
		if (newConfigValuesDownloaded) 
		{
			for (int idx = 0; idx < configUpdatedEvents.Count; idx ++) 
			{
				if (configUpdatedEvents[idx] != null)
					configUpdatedEvents[idx]();
			}
		}
		// The "_syschecked" key marks that the system language has been seen once. The
		// "_available" key marks that its localization was downloaded, offered or already in use,
		// so it is handled at most once.
		string sysLanCode = Trl.GetSystemLanguageID();
		string prefsAvailableKey = languageFilePrefix + sysLanCode + "_available";
		string prefsCheckedKey = languageFilePrefix + sysLanCode + "_syschecked";
		LocalizationInfo[] localizations = GetLocalizationsInfo(configValues);
		int idxLan = FindLanguageInConfig(localizations, sysLanCode);
		bool wasChecked = PlayerPrefs.HasKey(prefsCheckedKey);
		PlayerPrefs.SetInt(prefsCheckedKey, 1);
		if (idxLan >= 0 && !PlayerPrefs.HasKey(prefsAvailableKey)) 
		{
			if (Trl.GetCurrentLanguageCode() != sysLanCode) 
			{
				// On the first launch the system language is downloaded and applied without
				// asking. yield break skips the newer-version check for the current language on
				// that run.
				if (!wasChecked) 
				{
					PlayerPrefs.SetInt(prefsAvailableKey, 1);
					StartCoroutine(DownloadLanguageFromServer(sysLanCode, localizations[idxLan].version, true, false));
					yield break;
				}
				// On later launches the language is only recorded, so the game can ask through
				// GetNewLanguageInfoMessage.
				newLanguageInfoCode = sysLanCode;
				newLanguageInfoVersion = localizations[idxLan].version;
				newLanguageInfoMessage = localizations[idxLan].changeLanguageQuestion;
			}
			else 
			{
				PlayerPrefs.SetInt(prefsAvailableKey, 1);	
			}			
		}
		CheckDownloadNewerLanguage(Trl.GetCurrentLanguageCode(), true, false);
	}
	
	/// <summary>
	/// "0" maps to 0, so a listed language with no local data is downloaded. For example, stored
	/// "1.1" (1010000) against config "1.2" (1020000) starts a download.
	/// </summary>
	protected virtual void CheckDownloadNewerLanguage(string lan, bool setLanguageAfterDownload, bool setLanguageInPrefs) 
	{
		string verCurr = GetLanguageDataVersion(lan);
		int verCurrNum = GetVersionNumber(verCurr);
		string verNew = GetLanguageVersionFromConfig(configValues, lan);
		int verNewNum = GetVersionNumber(verNew);
		Debug.Log("GameConfig: CheckDownloadNewerLanguage curr=" + lan + " verCurr=" + verCurr + " verCurrNum=" + verCurrNum + " verNew=" + verNew + " verNewNum=" + verNewNum);
		if (verNewNum > verCurrNum) 
		{
			StartCoroutine(DownloadLanguageFromServer(lan, verNew, setLanguageAfterDownload, setLanguageInPrefs));
		}
	}

	/// <summary>
	/// On failure nothing is stored, so the old data and version remain and the check repeats on
	/// the next launch.
	/// </summary>
	protected virtual IEnumerator DownloadLanguageFromServer(string locCode, string locVer, bool setLanguageAfterDownload, bool setLanguageInPrefs) 
	{
		string locName = languageFilePrefix + locCode;
		string address = GetServerUrl() + "/" + locName + ".txt";
		Debug.Log("GameConfig: Downloading localization file from: " + address);
		WWW www = new WWW(address);
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) 
		{
			Debug.Log("GameConfig: Download localization file failed with error: " + www.error);
		}
		else 
		{
			Debug.Log("GameConfig: Download localization file " + locName + " with version " + locVer + " succeeded.");
			string valNet = www.text;
			PlayerPrefs.SetString(locName, valNet);
			PlayerPrefs.SetString(locName + "_ver", locVer);
			if (setLanguageAfterDownload) {
				Trl.SetDownloadedLanguage(locCode, setLanguageInPrefs);
			}
		}
	}

	/// <summary>
	/// Returns null only when the list itself is null, empty string for a missing key, and
	/// otherwise the first matching entry.
	/// </summary>
	protected static string GetConfigValue(List<KeyValuePair<string, string>> values, string key) 
	{
		if (values == null)
			return null;
		for (int q = 0; q < values.Count; q ++) {
			if (string.Equals(key, values[q].Key, StringComparison.OrdinalIgnoreCase))
			{
				return values[q].Value;
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Collects every entry with the key, in file order, which is how repeated "loc" lines become
	/// several localizations.
	/// </summary>
	protected static string[] GetConfigValues(List<KeyValuePair<string, string>> values, string key) 
	{
		Initialize();
		List<string> res = new List<string>();
		for (int q = 0; q < values.Count; q ++) {
			if (string.Equals(key, values[q].Key, StringComparison.OrdinalIgnoreCase)) 
			{
				res.Add(values[q].Value);
			}
		}
		return res.ToArray();
	}

	/// <summary>
	/// Keys are matched by case-insensitive prefix; the two arrays stay index-aligned.
	/// </summary>
	protected static TwoStringArrays GetConfigKeysAndValuesStartingWith(List<KeyValuePair<string, string>> values, string key) 
	{
		Initialize();
		List<string> res_k = new List<string>();
		List<string> res_v = new List<string>();
		for (int q = 0; q < values.Count; q ++) {
			if (values[q].Key.StartsWith(key, StringComparison.OrdinalIgnoreCase)) 
			{
				res_k.Add(values[q].Key);
				res_v.Add(values[q].Value);
			}
		}
		return new TwoStringArrays(res_k.ToArray(), res_v.ToArray());
	}

	/// <summary>
	/// Each "loc" value is split on spaces with empty tokens dropped. Tokens from the fourth on
	/// rejoin with single spaces, so "locDE.txt 1.2 Deutsch Sprache wechseln?" yields version
	/// "1.2", name "Deutsch" and question "Sprache wechseln?"; underscores in the name become
	/// spaces. Entries with fewer than four tokens or a file name not 9 characters long are logged
	/// and skipped.
	/// </summary>
	protected static LocalizationInfo[] GetLocalizationsInfo(List<KeyValuePair<string, string>> values)
	{
		string[] srcList = GetConfigValues(values, languageFilePrefix);
		List<LocalizationInfo> list = new List<LocalizationInfo>();
		string[] limitedLocList = GetConfigValue(values, "locAppsClub").Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		for (int q = 0; q < srcList.Length; q ++) {
			string[] parts = srcList[q].Split(" ".ToCharArray());
			List<string> parts2 = new List<string>();
			for (int w = 0; w < parts.Length; w ++) {
				if (parts[w].Length == 0)
					continue;
				if (parts2.Count == 4)
					parts2[3] = parts2[3] + " " + parts[w];
				else
					parts2.Add(parts[w]);
			}
			if (parts2.Count < 4) {
				Debug.LogError("GetLocalizationsInfo - not enough params in GameConfig loc=" + srcList[q]);
				continue;
			}
			LocalizationInfo locInfo = new LocalizationInfo();
			locInfo.fileName = parts2[0];
			if (locInfo.fileName.Length == 9) 
			{
				locInfo.languageCode = locInfo.fileName.Substring(3, 2);
			}
			else 
			{
				Debug.LogError("GetLocalizationsInfo - invalid file name length in GameConfig loc=" + srcList[q]);
				continue;	
			}
			// On the AppsClub build, a non-empty space-separated "locAppsClub" list restricts the
			// result to the language codes it names.
			if (Platform.androidAppsClub && limitedLocList.Length > 0 && Array.IndexOf(limitedLocList, locInfo.languageCode) < 0) {
				continue;
			}
			locInfo.version = parts2[1];
			locInfo.name = parts2[2].Replace("_", " ");
			locInfo.changeLanguageQuestion = parts2[3];
			list.Add(locInfo);
		}
		return list.ToArray();
	}
	
	protected static int FindLanguageInConfig(LocalizationInfo[] localizations, string languageCode)
	{
		for (int q = 0; q < localizations.Length; q ++) 
		{
			if (string.Equals(languageCode, localizations[q].languageCode, StringComparison.OrdinalIgnoreCase))
				return q;
		}
		return -1;
	}
	
	/// <summary>
	/// Returns "0" for an unlisted language, which GetVersionNumber turns into 0.
	/// </summary>
	protected static string GetLanguageVersionFromConfig(List<KeyValuePair<string, string>> values, string languageCode) {
		LocalizationInfo[] localizations = GetLocalizationsInfo(values);
		int pos = FindLanguageInConfig(localizations, languageCode);
		return pos < 0 ? "0" : localizations[pos].version;
	}
}
