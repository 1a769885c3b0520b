/*
 * Holds the player's single current job: Generate picks a job kind from the day number and fills
 * in destination, start port and price, GetText and GetLocationText describe it, and Check settles
 * it when the player reaches an area. A job is active while type is not eJob.none, and Clear ends
 * it. Check depends on a prior Generate, since it compares Player.area with the area and startArea
 * that Generate stored.
 */
using UnityEngine;
using System;

[Serializable]
public class Job{
	/// <summary>
	/// Current job kind; eJob.none means no active job, which Has, GetArea and GetText rely on.
	/// </summary>
	eJob type;
	int area;
	public int startArea;
	public int price;
	public eCargo cargo;
	public int ship;
	public eParty party;
	/// <summary>
	/// Kind chosen by the previous Generate call, read by GenerateCure to avoid offering two cures
	/// in a row.
	/// </summary>
	eJob lastJobType;
	
	public Job() {
		type=eJob.none;
		cargo=eCargo.rum;
		lastJobType=eJob.none;
	}
	public virtual void Generate () {
		// The day modulo 5 or 7 picks the kind; with modulo 5 only 0 to 4 occur, so attack and
		// protect jobs (5 and 6) reach only players with a home party. E.g. day 12 as a freelancer
		// gives 2, an escort if the party is a nation and the level exceeds 5; unmet conditions
		// fall through to cargo.
		int mod=(Player.day%5);
		if(Player.homeParty!=eParty.freelancer)mod=(Player.day%7);
		// Non-freelancers work for their home party, freelancers for the owner of the current
		// location.
		if(Player.homeParty!=eParty.freelancer)party=Player.homeParty;else party=Map.GetLocation(Player.area).party;
		if(mod == 0 && Player.upgrade.Has(17)) GeneratePassenger();
		else if(mod == 1 && Player.upgrade.Has(26)) GenerateSmuggle();
		else if(mod == 2 && Party.IsNation(party) && Player.GetLevel()>5) GenerateEscort();
		else if(mod == 3 && Player.upgrade.Has(17)) GenerateCure();
		else if(mod == 5)GenerateAttackTown();
		else if(mod == 6)GenerateProtectTown();
		else GenerateCargo(); 
		lastJobType=type;
	}
	public virtual void GeneratePassenger () {
		type=eJob.passenger;
		area=Map.GetJobTown(Player.area);
		startArea=Player.area;
		// Distance is capped at 500 miles, so the base fare is at most 10+500/16=41 with integer
		// division, before the ferry multiplier.
		int dist=Mathf.Min(500,Map.GetDistanceInMiles(Player.area,area));
		price=(int)((10+dist/16)*Player.FerryPriceMul());
	}
	public virtual void GenerateCure () {
		if(lastJobType==eJob.cure)GeneratePassenger();
		else{
			type=eJob.cure;
			area=Map.GetJobTown(Player.area);
			startArea=Player.area;
			int dist=Mathf.Min(500,Map.GetDistanceInMiles(Player.area,area));
			// Same base fare as a passenger times five, with no ferry multiplier; e.g. 160 miles
			// gives (10+10)*5=100.
			price=(10+dist/16)*5;
		}
	}
	public virtual void GenerateEscort () {
		type=eJob.escort;
		area=Map.GetJobTown(Player.area);
		startArea=Player.area;
		// Seeding with the day yields the same escorted ship for every generation on that day;
		// restoring the old seed leaves later random draws unaffected.
		var oldSeed=UnityEngine.Random.seed;
		UnityEngine.Random.seed=Player.day;
		ship=ShipData.GetCivilShip(Player.maxMap);
		UnityEngine.Random.seed=oldSeed;
		price=50+ShipData.GetPortFee(ship)*50;
	}
	public virtual void GenerateCargo () {
		type=eJob.cargo;
		area=Map.GetJobTown(Player.area);
		startArea=Player.area;
		// Cargo index cycles through 4 to 13 with the day; if it equals the event's expensive
		// cargo it moves two days ahead, e.g. day 7 gives 11, otherwise 13.
		cargo=(eCargo)(4+(Player.day%10));
		if(cargo==Cargo.GetEventExpensiveCargo()) 	cargo=(eCargo)(4+((Player.day+2)%10));
		price=Cargo.SellPriceJob((int)cargo);
	}
	public virtual void GenerateAttackTown () {
		type=eJob.attackTown;
		area=Map.GetJobAttackTown(Player.area);
		startArea=Player.area;
		// A negative area means no target town; GenerateCargo then overwrites type, area and price
		// with a cargo job.
		if(area<0)GenerateCargo();
		else price=1500;
	}
	public virtual void GenerateProtectTown () {
		type=eJob.protectTown;
		area=Map.GetJobProtectTown(Player.area);
		startArea=Player.area;
		if(area<0)GenerateCargo();
		else{
			// For this job party holds a random enemy party instead of the employer.
			party=Party.GetRandomEnemyParty();
			price=1000;
		}
	}
	public virtual void GenerateSmuggle () {
		// Reuses the cargo choice, then relabels the job and reprices it at the smuggler rate.
		GenerateCargo();
		type=eJob.smuggle;
		price=Cargo.SellPriceSmuggler((int)cargo);
	}
	/// <summary>
	/// Returns the message to show, or an empty string when nothing changed; cargo and smuggle
	/// share one settlement.
	/// </summary>
	public virtual string Check () {
		if(type==eJob.passenger) return CheckPassenger();
		else if(type==eJob.cure) return CheckCure();
		else if(type==eJob.escort) return CheckEscort();
		else if(type==eJob.attackTown) return CheckAttackTown();
		else if(type==eJob.protectTown) return CheckProtectTown();
		else if(type==eJob.cargo||type==eJob.smuggle) return CheckCargo();
		return string.Empty;
	}
	public virtual string CheckPassenger () {
		string t;
		// Reaching the destination pays; arriving at any other area below 200 that is not the
		// start port ends the job with a reputation loss, while the start port and areas of 200 or
		// more keep it pending.
		if(Player.area==area){
			t=Trl.Get("tPassengerPaid")+" "+price+" "+Trl.Get("tcoins");
			Player.AddGold(price);
			Player.AddReputationPassenger(1);
			Clear();
		}else if(Player.area<200 && Player.area!=startArea){
			Player.AddReputationPassenger(-1);
			Clear();
			t=Trl.Get("tPassengerLeft");
		}else t=string.Empty;
		return t;
	}
	public virtual string CheckCure () {
		string t;
		if(Player.area==area){
			Player.AddGold(price);
			Player.AddReputationPassenger(1);
			Clear();
			t=Trl.GetFormat("tJobCureEndOK",string.Empty+price);
		}else if(Player.area<200 && Player.area!=startArea){
			t=Trl.GetFormat("tJobCureWrongPort",Map.GetLocationName(area));
			Player.AddReputationPassenger(-1);
			Clear();
		}else t=string.Empty;
		return t;
	}
	public virtual string CheckEscort () {
		string t;
		if(Player.area==area){
			Player.AddGold(price);
			t=Trl.GetFormat("tJobEscortEndOK",string.Empty+price);
			Player.AddReputation(5,party);
			Clear();
		}else if(Player.area<200 && Player.area!=startArea){
			t=Trl.Get("tJobEscortWrongPort");
			Player.AddReputation(-2,party);
			Clear();
		}else t=string.Empty;
		return t;
	}
	public virtual string CheckAttackTown () {
		// Attack and protect jobs end with the wrong-port message whenever Check reaches them,
		// paying nothing.
		string t=Trl.Get("tJobAttackTownWrongPort");
		Clear();
		return t;
	}
	public virtual string CheckProtectTown () {
		string t=Trl.Get("tJobProtectTownWrongPort");
		Clear();
		return t;
	}
	public virtual string CheckCargo () {
		if(Player.area==area){
			// Pay is price per unit removed from all ships, e.g. price 12 and 5 units pay 60; with
			// no units the job still ends unpaid.
			var sum=Player.ClearCargoInAllShips(cargo);
			string t;
			if(sum<1)t=Trl.Get("tJobCargoNoCargo");
			else {
				Player.AddGold(price*sum);
				t=Trl.GetFormat("tJobCargoDelivered",string.Empty+(price*sum));
			}
			Clear();
			return t;
		}else if(Player.area<200 && Player.area!=startArea){
			string t=Trl.Get("tJobCargoWrongPort");
			Clear();
			return t;
		}
		return string.Empty;
	}
	public virtual void Clear () {
		type=eJob.none;
	}
	public virtual bool Has () {
		return type!=eJob.none;
	}
	public virtual int GetArea () {
		if(Has()) return area;
		else return -1;
	}
	public virtual eJob GetJobType () {
		return type;
	}
	public virtual string GetLocationText () {
		// Short summary for a location label; unknown or no job gives an empty string.
		if(type==eJob.passenger) return "\n"+Trl.Get("tPassengerTrip")+"\n"+price+" "+Trl.Get("tcoins");
		else if(type==eJob.cure) return "\n"+Trl.Get("tCureTrip")+"\n"+price+" "+Trl.Get("tcoins");
		else if(type==eJob.cargo||type==eJob.smuggle) return "\n"+Trl.GetFormat("tCargoTrip",Cargo.GetName(cargo));
		else if(type==eJob.escort) return "\n"+Trl.GetFormat("tEscortTrip",ShipData.GetTypeName(ship));
		else if(type==eJob.attackTown) return "\n"+Trl.Get("tJobAttackTown");
		else if(type==eJob.protectTown) return "\n"+Trl.Get("tJobProtectTown");
		return string.Empty;
	}
	public virtual string GetText () {
		if(type==eJob.passenger) return GetTextPassenger();
		else if(type==eJob.cure) return GetTextCure();
		else if(type==eJob.cargo) return GetTextCargo();
		else if(type==eJob.escort) return GetTextEscort();
		else if(type==eJob.attackTown) return GetTextAttackTown();
		else if(type==eJob.protectTown) return GetTextProtectTown();
		else if(type==eJob.smuggle) return GetTextSmuggle();
		// Shown when no job is active.
		return Trl.Get("tJobNoJob");
	}
	public virtual string GetTextPassenger () {
		// The area number picks text variants: area%10 one of ten openings, area%2 one of two pay
		// and destination phrasings.
		string s=Trl.Get("tMissionPassengerStart"+(area%10));
		s+=" "+Trl.Get("tMissionPassengerPay"+(area%2))+" "+price+" "+Trl.Get("tcoins");
		s+=" "+Trl.Get("tMissionPassengerDestination"+(area%2))+" "+Map.GetLocationName(area)+".";
		s+="\n\n"+Trl.Get("tMissionPassengerTakeTrip");
		return s;
	}
	public virtual string GetTextCure () {
		return Trl.GetFormat("tJobCureStart",Map.GetLocationName(area),string.Empty+price);
	}
	public virtual string GetTextCargo () {
		return Trl.GetFormat("tJobCargoStart",Map.GetLocationName(area),Cargo.GetName(cargo),string.Empty+price);
	}
	public virtual string GetTextAttackTown () {
		return Trl.GetFormat("tJobAttackTownStart",Map.GetLocationName(area),string.Empty+price);
	}
	public virtual string GetTextProtectTown () {
		return Trl.GetFormat("tJobProtectTownStart",Map.GetLocationName(area),string.Empty+price);
	}
	public virtual string GetTextSmuggle () {
		return Trl.GetFormat("tJobSmuggleStart",Map.GetLocationName(area),Cargo.GetName(cargo),string.Empty+price);
	}
	public virtual string GetTextEscort () {
		return Trl.GetFormat("tJobEscortStart",Map.GetLocationName(area),ShipData.GetTypeName(ship),string.Empty+price);
	}
}
