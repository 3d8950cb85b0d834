/*
 * Loads sensitivity, swap and tilt settings from PlayerPrefs into UI controls at start, writing
 * defaults on first run; SetValues saves the controls back and opens the ScreenManager's back
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour {
	public Slider sensitivity;
	public Toggle toggle;
	public Toggle tiltToggle;
	private ScreenManager sm;
	
	void Start () {
        // Defaults are written only when the sensitivity key is absent; swap and tilt are stored
        // as 1 or 0.
        if (!PlayerPrefs.HasKey("sensitivity"))  {
            PlayerPrefs.SetFloat("sensitivity", 0.5f);
            PlayerPrefs.SetInt("swap", 1);
            PlayerPrefs.SetInt("tilt", 1);
        }

	    float sensitivity1 = PlayerPrefs.GetFloat("sensitivity");
	    int swap = PlayerPrefs.GetInt("swap");
	    bool tilt = PlayerPrefs.GetInt("tilt") == 1 ? true : false;

		sensitivity.value = sensitivity1;
		toggle.isOn = swap == 1;
		tiltToggle.isOn = tilt;

		sm = GameObject.Find ("ScreenManager").GetComponent<ScreenManager>();
	}

	public void SetValues(){
		float v=sensitivity.value;
		bool s=toggle.isOn;
        bool t = tiltToggle.isOn;
		PlayerPrefs.SetFloat("sensitivity", v);
		PlayerPrefs.SetInt("swap", s?1:0);
        PlayerPrefs.SetInt("tilt", t ? 1 : 0);
        Debug.Log("updating values sensitivity " + v + " swap " + s);
						
		// A panel is opened only when backPanel is assigned.
		if (sm.backPanel) {
			sm.OpenPanel(sm.backPanel);			
		}

	}
}
