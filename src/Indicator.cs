/*
 * Holds an array of cockpit cameras, empty at start, and nothing else.
 */
using UnityEngine;

public class Indicator : MonoBehaviour {
	public Camera[] CockpitCamera = new Camera[0];
}
