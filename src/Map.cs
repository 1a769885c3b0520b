/*
 * Fixed table of map places keyed by area id. It looks up a place, its name, or the rounded
 * straight-line distance between two places, and picks random towns for jobs. Each random pick
 * filters the towns with a predicate and returns -1 when no town qualifies.
 */
using UnityEngine;
using System.Collections.Generic;

// Area ids: below 100 bases, 100-199 towns, 200 and up sea encounters; positions in miles.
public static class Map{
	static Dictionary<int,Location> locs=new Dictionary<int,Location>{
		{0,new Location("Smugglers Cove",eLoc.@base,eLocSize.small,eParty.freelancer,0,0)},
		{1,new Location("Fort Hope",eLoc.@base,eLocSize.small,eParty.england,300,-200)},
		{100,new Location("Kingsport",eLoc.town,eLocSize.capital,eParty.england,100,50)},
		{101,new Location("Ashford",eLoc.town,eLocSize.small,eParty.england,250,120)},
		{102,new Location("San Lucas",eLoc.town,eLocSize.big,eParty.spain,-300,200)},
		{103,new Location("Santa Rosa",eLoc.town,eLocSize.med,eParty.spain,-420,-60)},
		{104,new Location("Port Etienne",eLoc.town,eLocSize.med,eParty.france,400,300)},
		{105,new Location("Belle Rive",eLoc.town,eLocSize.small,eParty.france,520,80)},
		{106,new Location("Nieuwhaven",eLoc.town,eLocSize.big,eParty.holland,-100,-350)},
		{200,new Location("Pirate Waters",eLoc.pirates,eLocSize.small,eParty.pirates,-150,120)},
		{201,new Location("Skull Reef",eLoc.pirates,eLocSize.med,eParty.pirates,350,-50)},
		{202,new Location("English Patrol",eLoc.patrol,eLocSize.small,eParty.england,180,80)},
		{203,new Location("Spanish Patrol",eLoc.patrol,eLocSize.small,eParty.spain,-350,80)},
		{204,new Location("French Patrol",eLoc.patrol,eLocSize.small,eParty.france,450,200)},
	};
	public static Location GetLocation(int area){
		Location l;
		return locs.TryGetValue(area,out l)?l:null;
	}
	/// <summary>
	/// Throws on an area id missing from the table, because GetLocation returns null for it.
	/// </summary>
	public static string GetLocationName(int area){return GetLocation(area).name;}
	/// <summary>
	/// Example: Kingsport (100, 50) to Ashford (250, 120) gives d = (-150, -70) and sqrt(22500 +
	/// 4900) ≈ 165.5, rounded to 166.
	/// </summary>
	public static int GetDistanceInMiles(int a,int b){
		Vector2 d=GetLocation(a).position-GetLocation(b).position;
		return Mathf.RoundToInt(Mathf.Sqrt(d.x*d.x+d.y*d.y));
	}
	static int RandomTown(System.Predicate<KeyValuePair<int,Location>> ok){
		var l=new List<int>();
		foreach(var e in locs)if(e.Value.type==eLoc.town&&ok(e))l.Add(e.Key);
		// Random.Range with ints excludes the upper bound, so the index always falls inside the
		// list.
		return l.Count==0?-1:l[Random.Range(0,l.Count)];
	}
	public static int GetJobTown(int area){return RandomTown(e=>e.Key!=area);}
	/// <summary>
	/// The current area is not excluded. With the default freelancer home party, which is friend
	/// only of itself, every town whose party is not freelancer qualifies.
	/// </summary>
	public static int GetJobAttackTown(int area){return RandomTown(e=>Party.IsEnemy(e.Value.party,Player.homeParty));}
	/// <summary>
	/// Needs a town of the home party other than the current area. With home party freelancer and
	/// no freelancer town in the table, this returns -1.
	/// </summary>
	public static int GetJobProtectTown(int area){return RandomTown(e=>e.Key!=area&&e.Value.party==Player.homeParty);}
}
