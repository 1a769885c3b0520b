/*
 * AI behaviours; follow makes a ship trail the steered ship.
 */
using UnityEngine;

public enum eAI{follow}
