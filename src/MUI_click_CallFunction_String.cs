/*
 * A click sends functionName to target, with param, set by SetParam, as its one argument.
 */
using UnityEngine;

[System.Serializable]
public class MUI_click_CallFunction_String : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public string param;

	public virtual void SetParam(string p)
	{
		param = p;
	}

	public virtual void OnClick()
	{
		target.SendMessage(functionName, param);
	}
}
