using UnityEngine;

/// <summary>
/// Description about shop item
/// </summary>
[System.Serializable]
public class IAPItemDescription {
	// Group of objects for description item
	public GameObject group;
	// Background
	public GameObject bkg;
	// Buy button
	public GameObject button;
	public GameObject buttonDisabled;
	// Name of item
	public TextMesh name;
	// Full description of item
	public TextMesh descr;
	
	/// <summary>
	/// -1 marks the layout value as not yet captured; these reset to -1 on each load as they are
	/// not serialized.
	/// </summary>
	[System.NonSerialized]
	[HideInInspector]
	public float initLineSize = -1;
	
	[System.NonSerialized]
	[HideInInspector]
	public float initBkgScale = -1;

	[System.NonSerialized]
	[HideInInspector]
	public float initBkgPos = -1;
}
