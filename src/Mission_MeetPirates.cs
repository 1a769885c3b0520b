/*
 * Runs a pirate encounter: it moves one non-player ship to a clear spot 150 units from the
 * player's ship, declares victory once no enemy ship is left in the area, and, when the player has
 * an escort job, spawns the escorted ship and fails the job if it is lost.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mission_MeetPirates : MonoBehaviour
{
	public virtual void Start ()
	{
		Party.ResetFriends ();
		
		// message
		Mission_UI.MessageBox ("tMeetPirates", false, null);

		StartCoroutine_Auto (MovePirates ());
		StartCoroutine_Auto (Idle ());
		StartCoroutine_Auto (JobEscort ());
	}
	

	public virtual IEnumerator Idle()
	{
		while (true)
		{
			yield return new WaitForSeconds (1.0f);
			
			if (IngameUI.IsVisible () == true)
			if (ShipsManager.IsEnemyShipInArea () == false)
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

	
	public virtual IEnumerator JobEscort()
	{
		// end if there's no job
		if (!Player.job.Has())
			yield break;
		
		// end if it's not escort job
		if (Player.job.GetJobType() != eJob.escort)
			yield break;

		yield return null;
		yield return null;
		yield return null;
		
		// set player party
		Party.SetFriend (eParty.player, Player.job.party);
			
		// get player ship
		Ship myShip = ShipControl.GetShip();
		while (!myShip) {
			yield return null;
			myShip = ShipControl.GetShip();
		}
			
		// spawn ship to escort
		Manifest manifest = new Manifest();
		manifest.Init (eManifest.ship, Player.job.ship);		
		// If no free spot is found within 100 tries this returns the player's own position, and
		// the escorted ship spawns there.
		Vector3 pos = GetFreeRandomPointAround (myShip.transform.position, 200, 40);
		manifest.SpawnShip (pos, 0);
		Ship escortedShip = manifest.ship;
		
		// ship behaviour
		manifest.ship.SetParty (Player.job.party);
		// Behaviour is set by message, so whichever component on the ship handles SetBehaviour
		// receives eAI.follow.
		manifest.ship.gameObject.SendMessage("SetBehaviour", eAI.follow);
		
		// Polls once a second; the loop only exits on failure, so a surviving escort keeps this
		// coroutine running.
		while (true)
		{
			// check if it's still alive
			if (escortedShip.party != Player.job.party)
				escortedShip.HitHull (10000.0f, eParty.player);

			// Either hull value below 1 counts as losing the escort: reputation with the job's
			// party drops by 5 and the job is cleared.
			if (manifest.hull < 1 || manifest.hullLeft < 1)
			{
				// bad rep
				Player.AddReputation (-5, Player.job.party);
				Player.job.Clear ();
				
				// message
				Mission_UI.MessageBox ("tJobEscortFailure", false, null);	
				yield break;
			}			
			
			yield return new WaitForSeconds (1);
		}
	}
	

	public virtual IEnumerator MovePirates()
	{
		// find ships
		Ship[] ships = FindObjectsOfType(typeof(Ship)) as Ship[];
		
		// get player ship
		Ship myShip = ShipControl.GetShip();
		while (!myShip) {
			yield return null;
			myShip = ShipControl.GetShip();
		}
		
		// spawn away from players ship
		for (int i = 0; i < ships.Length; i++)
		if (ships[i].party != eParty.player)
		{
			Vector3 pos = GetFreeRandomPointAround (myShip.transform.position, 150, 40);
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
