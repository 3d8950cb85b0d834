using UnityEngine;

/// <summary>One weapon of WeaponController.WeaponLists; ReloadingProcess is the part of the reload still to go.</summary>
public class Weapon : MonoBehaviour {
	public int Ammo;
	public float ReloadingProcess;
	public bool InfinityAmmo;
}
