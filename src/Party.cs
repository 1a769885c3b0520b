/*
 * Symmetric friendship table over the seven parties. Each party is a friend only of itself until
 * SetFriend links a pair both ways, and IsEnemy is the table's negation.
 */
using UnityEngine;

public static class Party{
	static bool[,] friends=new bool[7,7];
	static Party(){ResetFriends();}
	/// <summary>
	/// Resets every link except each party with itself; the static constructor runs it first.
	/// </summary>
	public static void ResetFriends(){for(int i=0;i<7;i++)for(int j=0;j<7;j++)friends[i,j]=i==j;}
	public static void SetFriend(eParty a,eParty b){friends[(int)a,(int)b]=friends[(int)b,(int)a]=true;}
	public static bool IsEnemy(eParty a,eParty b){return !friends[(int)a,(int)b];}
	public static bool IsNation(eParty p){return p>eParty.pirates;}
	public static eParty GetRandomEnemyParty(){
		eParty p;
		// Draws from england up to party 6 (the bound 7 is excluded) and redraws while the pick
		// equals Player.homeParty.
		do p=(eParty)Random.Range((int)eParty.england,7);while(p==Player.homeParty);
		return p;
	}
}
