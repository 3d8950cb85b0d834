/*
 * Holds the list of weapons, empty at start, and the current weapon's index, zero at start.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour {
	public Weapon[] WeaponLists = new Weapon[0];
	public int CurrentWeapon;
}
