using UnityEngine;

public static class ShipControl{
	// The ship the player steers; set by whoever spawns it.
	public static Ship ship;
	public static Ship GetShip(){return ship;}
}
