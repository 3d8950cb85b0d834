/*
 * Keeps a list of camera objects; AddCamera appends any argument, duplicates included.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlightView : MonoBehaviour {
	public List<GameObject> Cameras = new List<GameObject>();

	public void AddCamera (GameObject cam) {
		Cameras.Add(cam);
	}
}
