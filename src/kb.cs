/*
 * Shows the translation of key on its TextMesh at Start and on Translate.
 */
using UnityEngine;

[System.Serializable]
public class kb : MonoBehaviour
{
	public string key;

	public virtual void Start()
	{
		Translate();
	}

	public virtual void Translate()
	{
		((TextMesh) GetComponent(typeof(TextMesh))).text = Trl.Get(key);
	}
}
