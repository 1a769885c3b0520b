/*
 * Moves one sea tile: while waves are enabled it scales it in time with a sine and drifts it along
 * x, wrapping the drift every size units. It also hops it to the grid cell under the ship with a
 * flatten, move and grow sequence.
 */
using UnityEngine;

using System;

[Serializable]
public class SeaMove : MonoBehaviour 
{
	public Ship ship;
	public float size	= 50;

	public int myX;
	public int myZ;
	public int X ;
	public int Z ;

	public float offsetX = 0;
	public float speed 	 = 1;
	public float yMul    = 1;
	public int jump 	 = 0;
	public float time    = 1;

	public float dt;

	public void Update () 
	{
		// Dividing by timeScale gives unscaled time, so the waves keep their speed under slow
		// motion.
		if(Time.timeScale == 0)
			dt = 0;
		else
			dt = Time.deltaTime/ Time.timeScale;

		time += dt;

	
		if(dt>0 && Quality.WaterWaves() )
		{
			int multX;
			int multZ;
			
			if(Weather.storm)
			{
				multX = 4;
				multZ = 6;
			}
			else
			{
				multX = 1;
				multZ = 1;
			}

			// Storms widen the tile four times and raise waves six times; the sine keeps height
			// between 3/7 and 5/7 of the base.
			transform.localScale = new Vector3( 1.5f*multX,  multZ*yMul * (4+Mathf.Sin(time))/7, 1.5f*multX);

			transform.position += new Vector3(dt*speed, 0, 0);

			offsetX += dt*speed;
			if(offsetX>size)
			{
				transform.position -= new Vector3(size, 0, 0);
				offsetX -= size;
			}
		}


		Ship s = ShipControl.GetShip();
		// jump 1 flattens the waves to 0.3, then moves the tile to the new cell; jump 2 grows them
		// back to 1 and returns to 0.
		if(jump == 1)
		{
			yMul -= dt;
			if(yMul<0.3f)
			{
				yMul = 0.3f;
				myX = X;
				myZ = Z;

				transform.position = new Vector3(myX, 0, myZ) * size + new Vector3(offsetX, 0, 0);

				jump = 2;
			}
		}
		else if(jump == 2)
		{
			yMul += dt;
			if(yMul>1)
			{
				yMul = 1;
				jump = 0;
			}
		}
		else
		{
			if(s && jump == 0)
			{
				// Rounds to the nearest cell: with size 50, x = 74 gives cell 1 and x = -30 gives
				// cell -1.
				if(s.transform.position.x >= 0)
					X = (int)((s.transform.position.x + size*0.5f) / size);
				else
					X = (int)((s.transform.position.x - size*0.5f) / size);

				if(s.transform.position.z >= 0)
					Z = (int)((s.transform.position.z + size*0.5f) / size);
				else
					Z = (int)((s.transform.position.z - size*0.5f) / size);

				if(X != myX || Z!= myZ)
					jump = 1;
			}
		}
	}
}
