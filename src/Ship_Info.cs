/*
 * Formats the crew line: crew aboard against the type's full crew.
 */
using UnityEngine;

public static class Ship_Info{
	public static string CrewText(Manifest m){return Trl.GetFormat("tCrewAboard",m.crew,ShipData.GetCrew(m));}
}
