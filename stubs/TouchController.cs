// A stand-in for the touch-controls library: zones and sticks with a rect and a shown state, nothing drawn.
using UnityEngine;

public class TouchController : MonoBehaviour {
	public TouchZone[] touchZones = new TouchZone[0];
	public TouchStick[] sticks = new TouchStick[0];

	public TouchZone GetZone (int id) { return touchZones[id]; }
	public TouchStick GetStick (int id) { return sticks[id]; }
	public void EnableController () { enabled = true; }

	public void ShowController (float fadeDuration) {
		foreach (var zone in touchZones)
			zone.Show(false);
		foreach (var stick in sticks)
			stick.Show(false);
	}
}

public class TouchZone {
	public Rect rect;
	public bool shown;

	public Rect GetDisplayRect () { return rect; }
	public void Show (bool skipAnim) { shown = true; }
	public void Hide (bool skipAnim) { shown = false; }
}

public class TouchStick {
	public Rect rect;
	public bool shown;

	public void Show (bool skipAnim) { shown = true; }
	public void Hide (bool skipAnim) { shown = false; }
}
