using UnityEngine;

public class PlanePilot : MonoBehaviour {
	public bool usetilt;

	void Start () {
		// Options stores "tilt" as 1 for tilt steering.
		usetilt = PlayerPrefs.GetInt("tilt") == 1;
	}
}
