using UnityEngine;
using System.Collections.Generic;

public static class Player{
	public static int area=100,day=1,hour=12,maxMap=0,gold=100,reward;
	public static eParty homeParty=eParty.freelancer;
	public static bool openWorld;
	public static Upgrade upgrade=new Upgrade();
	public static Job job=new Job();
	public static List<Manifest> fleet=new List<Manifest>();
	public static int[] reputation=new int[7];
	public static int reputationPassenger,reputationCaptain;
	static List<Manifest> enemies=new List<Manifest>();
	static string mission;
	public static int GetGold(){return gold;}
	public static void AddGold(int g){gold+=g;}
	public static void AddReputation(int r,eParty p){reputation[(int)p]+=r;}
	public static void AddReputationPassenger(int r){reputationPassenger+=r;}
	public static void AddReputationCaptain(int r){reputationCaptain+=r;}
	// Level grows with days at sea: 1 + day/5.
	public static int GetLevel(){return 1+day/5;}
	// 1 + 5% per passenger reputation point, reputation counted from -5 to 10.
	public static float FerryPriceMul(){return 1+Mathf.Clamp(reputationPassenger,-5,10)*0.05f;}
	// Crew for hire: 1 + 10% per captain reputation point, counted from -5 to 10.
	public static float HireCrewMul(){return 1+Mathf.Clamp(reputationCaptain,-5,10)*0.1f;}
	// Coins per sailor: 2 + the highest map reached.
	public static int HirePrice(){return 2+maxMap;}
	public static int ClearCargoInAllShips(eCargo c){
		int sum=0;
		foreach(Manifest m in fleet){sum+=m.cargo[(int)c];m.cargo[(int)c]=0;}
		return sum;
	}
	public static List<Ship> GetSpawnedShipsInThisArea(){
		var l=new List<Ship>();
		foreach(Manifest m in fleet)if(m.ship)l.Add(m.ship);
		return l;
	}
	// A starting sloop with 5 of each good when the fleet is empty.
	public static void Init(){
		if(fleet.Count>0)return;
		var m=new Manifest();
		m.Init(eManifest.ship,0);
		for(int i=0;i<m.cargo.Length;i++)m.cargo[i]=5;
		fleet.Add(m);
	}
	public static void StartMission(){
		for(int i=0;i<fleet.Count;i++){
			fleet[i].SpawnShip(new Vector3(i*60,0,0),0);
			fleet[i].ship.SetParty(eParty.player);
		}
		ShipControl.ship=fleet.Count>0?fleet[0].ship:null;
		Location loc=Map.GetLocation(area);
		mission=loc.type.ToString();
		enemies.Clear();
		if(area<200){
			string t=job.Check();
			if(t!=string.Empty)Mission_UI.MessageBox(t,false,null);
		}else{
			// 1 + size ships: pirates sail brigs, patrols frigates.
			for(int i=0;i<=(int)loc.size;i++){
				var m=new Manifest();
				m.Init(eManifest.ship,loc.type==eLoc.pirates?1:3);
				m.SpawnShip(new Vector3(i*60,0,300),180);
				m.ship.SetParty(loc.party);
				enemies.Add(m);
			}
			var go=new GameObject("Mission");
			if(loc.type==eLoc.pirates)go.AddComponent<Mission_MeetPirates>();else go.AddComponent<Mission_MeetPatrol>();
		}
		GameAnalytics.LogMissionStarted(mission);
	}
	public static void StartMissionMulti(){new GameObject("Mission_Multiplayer").AddComponent<Mission_Multiplayer>();}
	// Reward: half the hull of every enemy ship of the encounter.
	public static void Victory(){
		reward=0;
		foreach(Manifest m in enemies)reward+=m.hull/2;
		AddGold(reward);
		GameAnalytics.LogMissionVictory(mission);
	}
}
