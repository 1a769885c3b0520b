/*
 * A fixed table of six ship types, indexed by type number, with hull, crew, port fee, civil flag
 * and map level per type. Initiate must run before any getter; IsReady reports whether it has.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ShipData{
	static string[] names;
	static int[] hull,crew,minCrew,maintCrew,portFee,map;
	static bool[] civil;
	public static void Initiate(){
		names=new[]{"Sloop","Brig","Fluyt","Frigate","Merchantman","Galleon"};
		hull=new[]{100,200,150,350,300,500};
		crew=new[]{40,80,50,180,120,250};
		minCrew=new[]{12,25,15,60,40,80};
		maintCrew=new[]{6,12,8,30,20,40};
		portFee=new[]{1,2,2,4,3,5};
		civil=new[]{false,false,true,false,true,false};
		map=new[]{0,0,0,1,1,2};
	}
	public static bool IsReady(){return names!=null;}
	public static int GetCivilShip(int maxMap){
		var l=new List<int>();
		// Picks uniformly among civil types at or under maxMap: maxMap 0 always gives Fluyt (2),
		// and maxMap 1 or more gives Fluyt or Merchantman (4).
		for(int i=0;i<names.Length;i++)if(civil[i]&&map[i]<=maxMap)l.Add(i);
		return l[Random.Range(0,l.Count)];
	}
	public static string GetName(int t){return names[t];}
	public static string GetTypeName(int t){return Trl.Get("tShip"+names[t]);}
	public static int GetHull(int t){return hull[t];}
	public static int GetPortFee(int t){return portFee[t];}
	public static int GetMinCrew(int t){return minCrew[t];}
	public static int GetMaintanenceCrew(int t){return maintCrew[t];}
	public static int GetCrew(Manifest m){return crew[m.typeID];}
}
