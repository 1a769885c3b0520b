/*
 * Checkbox: a click flips isChecked, then sends functionName to target without an argument.
 */
using UnityEngine;

[System.Serializable]
public class CloudSave_Checkbox : MonoBehaviour
{
	public bool isChecked;
	public GameObject target;
	public string functionName;

	public virtual void OnClick()
	{
		isChecked = !isChecked;
		target.SendMessage(functionName);
	}
}
