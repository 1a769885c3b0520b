using UnityEngine;

// On the message box and the victory window: a click closes them.
[System.Serializable]
public class Mission_UI_Close : MonoBehaviour{
	public virtual void OnClick(){Mission_UI.Close(gameObject);}
}
