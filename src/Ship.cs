/*
 * A ship component: each hit lowers its manifest's hull, and once that falls below one the sinking
 * is logged, the manifest leaves Player.fleet and the object is destroyed; SetBehaviour(follow)
 * turns on the movement in Update.
 */
using UnityEngine;

[System.Serializable]
public class Ship : MonoBehaviour{
	public eParty party;
	public Manifest manifest;
	public float speed=10;
	bool follow;
	public virtual void SetParty(eParty p){party=p;}
	public virtual void HitHull(float damage,eParty fromParty){
		// A ship already under one point ignores later hits, so sinking runs once.
		if(manifest.hullLeft<1)return;
		manifest.hullLeft-=damage;
		if(manifest.hullLeft<1){
			Debug.Log(name+" ("+party+") sank, hit by "+fromParty);
			Player.fleet.Remove(manifest);
			Destroy(gameObject);
		}
	}
	public virtual void SetBehaviour(eAI ai){follow=ai==eAI.follow;}
	// Follow: sail toward the steered ship until within 60 units.
	public virtual void Update(){
		Ship s=ShipControl.GetShip();
		if(follow&&s&&Vector3.Distance(transform.position,s.transform.position)>60)
			transform.position=Vector3.MoveTowards(transform.position,s.transform.position,speed*Time.deltaTime);
	}
}
