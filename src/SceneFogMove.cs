/*
 * Keeps this object under the camera on the horizontal plane, always at height zero.
 */
using UnityEngine;

using System;

[Serializable]
public class SceneFogMove : MonoBehaviour
{

	public void Update ()
	{
		transform.position = CameraMovement.t.position;
		Vector3 tmp  = transform.position;
		tmp.y        = 0;
		transform.position = tmp;
	}
	
}
