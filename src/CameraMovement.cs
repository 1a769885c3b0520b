using UnityEngine;

[System.Serializable]
public class CameraMovement : MonoBehaviour{
	public static Transform t;
	public static Transform town;
	public Vector3 offset=new Vector3(0,60,-120);
	public virtual void Awake(){t=transform;}
	// Follows the town pivot when set, else the steered ship.
	public virtual void LateUpdate(){
		Transform p=town;
		if(!p){
			Ship s=ShipControl.GetShip();
			if(!s)return;
			p=s.transform;
		}
		transform.position=p.position+offset;
		transform.LookAt(p);
	}
}
