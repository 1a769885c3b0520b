/*
 * Counts Ship components in the scene that pass a test. Ships with hull under one count only with
 * includeSinking, and includeInactive also searches inactive objects. The public queries build
 * their tests on it.
 */
using UnityEngine;

public static class ShipsManager{
	static int Count(System.Predicate<Ship> ok,bool includeSinking,bool includeInactive){
		var a=(Ship[])(includeInactive?Resources.FindObjectsOfTypeAll(typeof(Ship)):Object.FindObjectsOfType(typeof(Ship)));
		int n=0;
		foreach(Ship s in a)if((includeSinking||s.manifest.hullLeft>=1)&&ok(s))n++;
		return n;
	}
	public static bool IsEnemyShip(eParty party){return Count(s=>Party.IsEnemy(s.party,party),false,false)>0;}
	public static bool IsEnemyShipInArea(){return IsEnemyShip(eParty.player);}
	public static int GetNumberOfPartyShips(eParty party,bool includeSinking,bool includeInactive){return Count(s=>s.party==party,includeSinking,includeInactive);}
	public static int GetNumberOfNonNetPlayerShips(bool includeSinking,bool includeInactive){
		var p=MultiplayerGame.instance?MultiplayerGame.instance.GetPlayers():null;
		// With no multiplayer session every ship counts; otherwise ships whose party matches any
		// network player's are left out.
		return Count(s=>p==null||!p.Exists(m=>m.party==s.party),includeSinking,includeInactive);
	}
}
