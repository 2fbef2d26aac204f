/*
 * Enumerates five states; None is zero, so it is the default value.
 */
using UnityEngine;

public enum BoyState
{
    None, WaitForSwim, WaitForAttack, WaitForTurn, Dead
}
