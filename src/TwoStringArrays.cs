/*
 * Pairs a key array with a value array, kept as given.
 */
using UnityEngine;

public class TwoStringArrays
{
	public string[] keys;
	public string[] values;

	public TwoStringArrays(string[] keys, string[] values)
	{
		this.keys = keys;
		this.values = values;
	}
}
