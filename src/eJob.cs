/*
 * Job kinds; none, value zero, is the default of an unset field.
 */
using UnityEngine;

public enum eJob{none,passenger,cure,escort,cargo,smuggle,attackTown,protectTown}
