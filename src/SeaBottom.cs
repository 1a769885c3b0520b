/*
 * Keeps the sea bottom under the player ship horizontally. UpdateY sets its height through the
 * static t, so t must be set in Awake before any call.
 */
using UnityEngine;

using System;

[Serializable]
public class SeaBottom : MonoBehaviour
{
	public static Transform t;

	public void Awake()
	{
		t = transform;
	}

	public void Update ()
	{
		Ship ship = ShipControl.GetShip();
		if(!ship) return;

		Vector3 tmp = transform.position;
		tmp.x = ship.transform.position.x;
		transform.position = tmp;

		tmp = transform.position;
		tmp.z = ship.transform.position.z;
		transform.position = tmp;
	}

	public static void UpdateY (float y)
	{
		// During a storm the bottom is never placed higher than -4.
		if(Weather.storm && y>-4)
			y = -4;

		Vector3 v = t.position;
		v.y = y;
		t.position = v;
	}
}
