/*
 * Three equip button states; Locked is zero, so it is the default.
 */
using UnityEngine;

public enum EquipButtonType
{
	Locked, Unlocked, Equiped
}
