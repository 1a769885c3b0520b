/*
 * A click opens url through Application.OpenURL; url stays empty until SetUrl is called.
 */
using UnityEngine;

[System.Serializable]
public class MUI_OpenUrl : MonoBehaviour
{
	public string url = string.Empty;

	public virtual void SetUrl(string u)
	{
		url = u;
	}

	public virtual void OnClick()
	{
		Application.OpenURL(url);
	}
}
