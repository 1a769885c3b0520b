/*
 * One panel per scene for mission messages, the victory window and the map; Awake stores the
 * instance in a static field. The static calls log the text instead when no instance exists.
 * MessageBox keeps one callback, replacing any earlier one, and Close runs it after hiding the
 * box.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Mission_UI : MonoBehaviour{
	public static Mission_UI instance;
	public GameObject messageBox;
	public TextMesh messageText;
	public GameObject victoryWindow;
	public TextMesh victoryText;
	public GameObject map;
	ICallable callback;
	public virtual void Awake(){instance=this;}
	public static void MessageBox(string key,bool question,ICallable cb){
		if(!instance){Debug.Log(Trl.Get(key));return;}
		instance.callback=cb;
		instance.messageText.text=Trl.Get(key);
		instance.messageBox.SetActive(true);
	}
	public static void Victory(){
		// The text is formatted with Player.reward before the instance check, so the log shows the
		// same text.
		string t=Trl.GetFormat("tVictory",Player.reward);
		if(!instance){Debug.Log(t);return;}
		instance.victoryText.text=t;
		instance.victoryWindow.SetActive(true);
	}
	public static void EnableMap(){if(instance)instance.map.SetActive(true);}
	public static void DisableMap(){HideMap();}
	public static void HideMap(){if(instance)instance.map.SetActive(false);}
	// A click on the box or the victory window closes it; the box then calls its callback.
	public static void Close(GameObject w){
		w.SetActive(false);
		// Closing the victory window, or closing without an instance, runs no callback.
		if(!instance||w!=instance.messageBox)return;
		ICallable c=instance.callback;
		// Cleared before the call, so a callback that opens a new box keeps that box's callback.
		instance.callback=null;
		if(c!=null)c.Call(new object[0]);
	}
}
