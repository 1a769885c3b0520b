/*
 * Describes one translation: its file, language code, version, display name and change prompt.
 */
using UnityEngine;

public class LocalizationInfo
{
	public string fileName;
	public string languageCode;
	public string version;
	public string name;
	public string changeLanguageQuestion;
}
