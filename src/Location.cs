/*
 * Named map place with a type, size, owning party and 2D map position, all set by the constructor.
 */
using UnityEngine;

public class Location : Object{
	public eLoc type;
	public eLocSize size;
	public eParty party;
	public Vector2 position;
	public Location(string n,eLoc t,eLocSize s,eParty p,float x,float y){name=n;type=t;size=s;party=p;position=new Vector2(x,y);}
}
