/*
 * Location sizes in order from small to capital, values zero to three.
 */
using UnityEngine;

public enum eLocSize{small,med,big,capital}
