/*
 * UpdateScale scales the object by screen height over 720, so a height of 1080 gives 1.5.
 */
using UnityEngine;

[System.Serializable]
public class MUI_ScaleToScreen : MonoBehaviour
{
	public float referenceHeight = 720;

	public virtual void UpdateScale()
	{
		transform.localScale = Vector3.one * (Screen.height / referenceHeight);
	}
}
