using UnityEngine;
using System;

[Serializable]
public class Manifest{
	public int typeID,hull,crew;
	public float hullLeft;
	public int[] cargo=new int[14];
	public Ship ship;
	// A new ship has full hull and its minimum crew.
	public virtual void Init(eManifest type,int id){
		typeID=id;
		hull=ShipData.GetHull(id);
		hullLeft=hull;
		crew=ShipData.GetMinCrew(id);
	}
	// Named Ship_<type>_<number of ships already in the scene>.
	public virtual void SpawnShip(Vector3 position,float angle){
		var go=new GameObject("Ship_"+ShipData.GetName(typeID)+"_"+UnityEngine.Object.FindObjectsOfType(typeof(Ship)).Length);
		go.transform.position=position;
		go.transform.eulerAngles=new Vector3(0,angle,0);
		go.AddComponent<SphereCollider>().radius=20;
		ship=go.AddComponent<Ship>();
		ship.manifest=this;
	}
	public virtual void CheckCrew(){crew=Mathf.Clamp(crew,0,ShipData.GetCrew(this));}
}
