/*
 * Records owned upgrade ids; Has checks membership in that list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Upgrade{
	public List<int> owned=new List<int>();
	public virtual bool Has(int id){return owned.Contains(id);}
}
