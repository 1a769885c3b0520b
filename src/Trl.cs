/*
 * Translates text keys with one language's table, loaded on first lookup from the saved choice,
 * else the system language, else EN, whichever first has data. A missing key comes back as its own
 * text. Choosing a language reloads the table and saves the code; a system language that differs
 * from the last run's clears the saved choice and the table, so the next lookup chooses afresh.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Trl
{
	// PlayerPrefs key of the system language seen on the last run
	public static string systemLanguageKey = "SystemLanguage";
	static Dictionary<string, string> texts = null;
	static string currentCode = "EN";

	static void Load()
	{
		if (texts != null)
			return;
		string code = PlayerPrefs.GetString(GameConfig.languagePlayerProfileKey, string.Empty);
		if (!GameConfig.HaveLanguageData(code))
			code = GetSystemLanguageID();
		if (!GameConfig.HaveLanguageData(code))
			code = "EN";
		Read(code);
	}

	static void Read(string code)
	{
		currentCode = code;
		texts = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> text in GameConfig.ReadConfigValues(GameConfig.GetLanguageData(code)))
			texts[text.Key] = text.Value.Replace("\\n", "\n");
	}

	public static string Get(string key)
	{
		Load();
		string val;
		return texts.TryGetValue(key, out val) ? val : key;
	}

	public static string GetFormat(string key, params object[] args)
	{
		return string.Format(Get(key), args);
	}

	public static bool Has(string key)
	{
		Load();
		return texts.ContainsKey(key);
	}

	public static string GetCurrentLanguageCode()
	{
		Load();
		return currentCode;
	}

	// MainMenu.SetLanguage translates the texts itself
	public static void SetLanguage(string code)
	{
		Read(code);
		PlayerPrefs.SetString(GameConfig.languagePlayerProfileKey, code);
	}

	public static void SetDownloadedLanguage(string code, bool setInPrefs)
	{
		Read(code);
		if (setInPrefs)
			PlayerPrefs.SetString(GameConfig.languagePlayerProfileKey, code);
		// a language that arrives by download shows at once
		foreach (kb k in (kb[])Resources.FindObjectsOfTypeAll(typeof(kb)))
			k.Translate();
	}

	public static string GetSystemLanguageID()
	{
		return Application.systemLanguage.ToUpper();
	}

	public static void UpdateChangedSystemLanguageID()
	{
		string sys = GetSystemLanguageID();
		// The first run only records the system language, since there is no earlier value to
		// compare.
		if (PlayerPrefs.HasKey(systemLanguageKey) && PlayerPrefs.GetString(systemLanguageKey) != sys)
		{
			PlayerPrefs.DeleteKey(GameConfig.languagePlayerProfileKey);
			texts = null;
		}
		PlayerPrefs.SetString(systemLanguageKey, sys);
	}
}
