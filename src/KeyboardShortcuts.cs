/*
 * Init marks a keyboard available everywhere except on Android and iOS.
 */
using UnityEngine;

public static class KeyboardShortcuts
{
	public static void Init()
	{
		Platform.keyboardAvailable = !Platform.android && !Platform.iOS;
	}
}
