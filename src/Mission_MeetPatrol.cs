/*
 * Sets up a patrol encounter: it picks the intro message by whether the player has a smuggling
 * job, moves one non-player ship to a clear spot 150 units from the player's ship, then checks
 * each second, while the in-game UI is visible, for victory once no enemy of the player remains.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mission_MeetPatrol : MonoBehaviour
{
	public virtual void Start ()
	{
		Party.ResetFriends ();
		
		// message
		if (Player.job.Has() && Player.job.GetJobType() == eJob.smuggle)
			Mission_UI.MessageBox ("tJobMeetPatrol", false, null);
		else
			Mission_UI.MessageBox ("tMeetPatrol", false, null);

		StartCoroutine_Auto (MoveShips ());
		StartCoroutine_Auto (Idle ());
	}
	

	public virtual IEnumerator Idle()
	{
		while (true)
		{
			yield return new WaitForSeconds (1.0f);

			if (IngameUI.IsVisible () == true)
			if (ShipsManager.IsEnemyShip (eParty.player) == false)
			{
				// give money
				Player.Victory ();

				// show win UI
				Mission_UI.Victory ();
				Mission_UI.EnableMap ();
				yield break;
			}
		}
	}


	public virtual IEnumerator MoveShips()
	{
		// find ships
		Ship[] ships = FindObjectsOfType(typeof(Ship)) as Ship[];
		
		// get player ship
		Ship myShip = ShipControl.GetShip();
		// Waits frame by frame until the player's ship exists.
		while (!myShip) {
			yield return null;
			myShip = ShipControl.GetShip();
		}
		
		// spawn away from players ship
		for (int i = 0; i < ships.Length; i++)
		if (ships[i].party != eParty.player)
		{
			Vector3 pos = GetFreeRandomPointAround (myShip.transform.position, 150, 40);
			// Getting the input position back means all 100 tries failed, so the next ship is
			// tried; the first successful move ends the coroutine.
			if (pos != myShip.transform.position)
			{
				ships[i].transform.position = pos;
				yield break;
			}
		}
	}
	
	
	public virtual Vector3 GetFreeRandomPointAround(Vector3 pos, float searchRadius, float sphereRadius)
	{	
		int failSafe = 100;
		while (failSafe > 0)
		{
			failSafe--;
			
			// try different positions until we find free one
			RaycastHit hit;
			// Picks a point exactly searchRadius away in a random flat direction, e.g. (0.6, 0,
			// 0.8) × 150 gives (90, 0, 120) from pos, then casts from y 300 down to y -55.
			Vector3 p = pos + new Vector3 (Random.Range (-1.0f, 1.0f), 0, Random.Range (-1.0f, 1.0f)).normalized * searchRadius;
			p.y = 300;
			if (Physics.SphereCast(p, sphereRadius, -Vector3.up, out hit, 355) == false)
			{
				p.y = 0;
			 	return p;
			}
		}
		
		// failsafe
		return pos;
	}
	
	public virtual void Main () {}
}
