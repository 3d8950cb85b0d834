/*
 * Has no members; adding it only gives an object a component of this type.
 */
using UnityEngine;

public class EnemyDead : MonoBehaviour {
}
