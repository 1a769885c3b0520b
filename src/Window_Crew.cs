/*
 * Crew hiring window: on enable it sets the port's sailor pool and hire price, and AddCrew moves
 * sailors between that pool and the current ship, paying gold per hire. The pool is static and
 * regenerated only when the player's area changes, so reopening in the same port keeps what is
 * left. Net dismissals, counted in sum, cost captain reputation when the window closes.
 */
using UnityEngine;
using System;

[Serializable]
public class Window_Crew : MonoBehaviour{
	public TextMesh text;
	public TextMesh textCrew;
	public TextMesh textMin;
	[System.NonSerialized]
	public static int area=-1;
	[System.NonSerialized]
	public static int crew=20;
	[System.NonSerialized]
	public static int hirePrice=2;
	public Ship ship;
	public TextMesh[] textB;
	public int sum=0;

	public virtual void OnEnable () {
		if(area!=Player.area){
			area=Player.area;
			crew=UnityEngine.Random.Range(30,33);
			var loc=Map.GetLocation(area);
			if(loc && loc.type==eLoc.town){
				var size=loc.size;
				if(size==eLocSize.small) crew=UnityEngine.Random.Range(15,20);
				else if(size==eLocSize.med) crew=UnityEngine.Random.Range(30,35);
				else if(size==eLocSize.big) crew=UnityEngine.Random.Range(90,100);
				else if(size==eLocSize.capital) crew=UnityEngine.Random.Range(200,220);
				// Home-party towns offer twice as many, e.g. a big town gives 180 to 198.
				if(loc.party==Player.homeParty) crew*=2;
			}
			crew=(int)(crew*Player.HireCrewMul());
		}
		var ships=Player.GetSpawnedShipsInThisArea();
		// If a ship in this area is below its minimum crew, the pool grows to cover at least the
		// first such ship's shortfall.
		foreach(Ship s in ships) if(s.manifest.crew < ShipData.GetMinCrew(s.manifest.typeID)){
			crew=Mathf.Max(crew,ShipData.GetMinCrew(s.manifest.typeID)-s.manifest.crew);
			break;
		}
		hirePrice=Player.HirePrice();
		ship=ShipControl.GetShip();
		UpdateTextStart();
		UpdateText();
	}

	public virtual void OnDisable () {
		if(sum<0){
			// E.g. a net 15 dismissed gives (int)(-1-1.5)=-2 reputation.
			sum=(int)(-1+sum*0.1f);
			Player.AddReputationCaptain(sum);
		}
		sum=0;
	}
	
	public virtual void UpdateTextStart () {
		textMin.text=Trl.GetFormat("tMaitenanceCrew",string.Empty+ShipData.GetMinCrew(ship.manifest.typeID),string.Empty+ShipData.GetMaintanenceCrew(ship.manifest.typeID));
		textMin.text+="\n\n"+Trl.Get("tCrewSizeInfo");
		textMin.SendMessage("TextChanged");
	}
	public virtual void UpdateText () {
		text.text=Ship_Info.CrewText(ship.manifest);
		textCrew.text=Trl.GetFormat("tHirePrice",string.Empty+crew,string.Empty+hirePrice);
		int size=ShipData.GetCrew(ship.manifest);
		var shipCrew=ship.manifest.crew;
		// Hire buttons show 1, 10 or 100 capped by the pool and free berths; dismiss buttons are
		// capped by the current crew.
		var increase=Mathf.Min(Window_Crew.crew,size-shipCrew);
		textB[0].text=string.Empty+Mathf.Min(1,increase);
		textB[1].text=string.Empty+Mathf.Min(10,increase);
		textB[2].text=string.Empty+Mathf.Min(100,increase);
		textB[3].text=string.Empty+Mathf.Min(1,shipCrew);
		textB[4].text=string.Empty+Mathf.Min(10,shipCrew);
		textB[5].text=string.Empty+Mathf.Min(100,shipCrew);
	}
	public virtual void AddCrew ( int i ) {
		// Requests are clamped to the pool and, when dismissing, to the ship's crew; hiring stops
		// early at capacity or when gold runs short, since i=1 ends the loop.
		if(i>crew) i=crew;
		var m=ship.manifest;
		if(-i>m.crew) i=-m.crew;
		for(;i>0;i--) if(m.crew<ShipData.GetCrew(m)&&Player.GetGold()>=hirePrice){
			m.crew++;
			crew--;
			sum++;
			Player.AddGold(-hirePrice);
		}else i=1;
		for(;i<0;i++) if(m.crew>0){
			m.crew--;
			crew++;
			sum--;
		}
		m.CheckCrew();
		UpdateText();
	}
	public virtual void Main() {}
}
