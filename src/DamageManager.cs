/*
 * Only holds a hit-point count, 100 unless set otherwise, with no behaviour.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour {
	public int HP = 100;
}
