/*
 * Save writes the player preferences out through PlayerPrefs.Save.
 */
using UnityEngine;

public static class MUI_data
{
	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
