/*
 * Four message kinds; None is zero, so it is the default value.
 */
using UnityEngine;

public enum InGameMessageType
{
    None, ENEMY_TURN, SHOW_SWIM, SHOW_SHOOT
}
