/*
 * Location kinds; the @ lets the C# keyword base serve as a name.
 */
using UnityEngine;

public enum eLoc{@base,town,pirates,patrol}
