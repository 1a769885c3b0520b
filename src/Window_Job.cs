/*
 * Opening the window generates a fresh job offer and shows its text; DontTake discards it.
 */
using UnityEngine;
using System;

[Serializable]
public class Window_Job : MonoBehaviour {
	public TextMesh text;
	
	public virtual void OnEnable () {
		Player.job.Generate();
		text.text=Player.job.GetText();
		text.gameObject.SendMessage("TextChanged");
	}
	public virtual void DontTake () {
		Player.job.Clear();
	}
	public virtual void Main () {}
}
