/*
 * Lists the three stages a shot's ammo passes through inside Weapon.
 */
using UnityEngine;

public enum AmmoState
{
    InWeapon, Flying, OnTarget
}
