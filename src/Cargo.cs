using UnityEngine;

public static class Cargo{
	static int[] price={5,2,8,15,20,12,18,22,25,10,40,50,30,35};
	public static string GetName(eCargo c){return Trl.Get("tCargo_"+c);}
	// Paid per unit: a job pays twice the base price, a smuggler four times.
	public static int SellPriceJob(int c){return price[c]*2;}
	public static int SellPriceSmuggler(int c){return price[c]*4;}
	// Today's event good: day*3 mod 14 (e.g. day 2: sugar).
	public static eCargo GetEventExpensiveCargo(){return (eCargo)(Player.day*3%14);}
}
