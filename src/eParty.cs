/*
 * Factions; player, value zero, is the side IsEnemyShipInArea tests against.
 */
using UnityEngine;

public enum eParty{player,freelancer,pirates,england,spain,france,holland}
