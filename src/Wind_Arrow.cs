/*
 * Each frame turns this arrow about its local z axis to show the wind angle relative to the
 * current ship's heading, doing nothing without a ship.
 */
using UnityEngine;
using System;

[Serializable]
public class Wind_Arrow : MonoBehaviour{

	// Update is called once per frame
	public virtual void Update () {
		if(ShipControl.GetShip()){
			float a=-Weather.windAngle+ShipControl.GetShip().transform.eulerAngles.y+180;
			transform.localEulerAngles=new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,a);
		}
	}
	public virtual void Main() {}
}
