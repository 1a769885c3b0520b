using UnityEngine;

public static class IngameUI{
	// Hidden while the message box or the victory window is open.
	public static bool IsVisible(){
		Mission_UI u=Mission_UI.instance;
		return !(u&&(u.messageBox.activeSelf||u.victoryWindow.activeSelf));
	}
}
