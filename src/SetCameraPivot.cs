/*
 * Sets or clears the camera's town pivot whenever this object is enabled.
 */
using UnityEngine;

using System;

[Serializable]
public class SetCameraPivot : MonoBehaviour
{
	public bool town 	= true;
	public bool ship;

	public void OnEnable()
	{
		if(town)
		{
			GameObject p  = GameObject.Find("TownCenter");
			if(p) CameraMovement.town = p.transform;
		}
		
		// This check runs second, so with both flags set the pivot ends up cleared.
		if(ship)
		{
			CameraMovement.town = null;
		}
	}
}
