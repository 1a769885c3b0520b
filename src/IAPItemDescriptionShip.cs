using UnityEngine;

/// <summary>
/// Description about shop item
/// </summary>
[System.Serializable]
public class IAPItemDescriptionShip : IAPItemDescription {
	// Characteristics
	public TextMesh sails;
	public TextMesh hull;
	public TextMesh cargo;
	public TextMesh crew;
	public TextMesh cannons;
	public TextMesh speed;
	public TextMesh sideSpeed;
	public TextMesh deadAngle;
}
