/*
 * Manifest kinds; ship is the only one, passed to Manifest.Init.
 */
using UnityEngine;

public enum eManifest{ship}
