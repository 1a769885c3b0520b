/*
 * Kinds of cargo goods; values follow declaration order from zero.
 */
using UnityEngine;

public enum eCargo{food,water,planks,cloth,rum,sugar,tobacco,coffee,cocoa,cotton,spices,silk,wine,tea}
