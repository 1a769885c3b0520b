using UnityEngine;

// The desktop build: every flag false; settable.
public static class Platform
{
	public static bool iOS, android, macOsStandalone, androidAppsClub, winStore, steam, amazonAppstore, amazonUnderground, google, testVersionWithoutSaves, keyboardAvailable;
}
