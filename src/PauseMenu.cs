/*
 * Handles pause, failure and completion menu buttons: resume, restart, return to scene 1 and sound
 * toggling, which drives the global AudioListener pause flag and is saved as 1 or 0 under "sound".
 * On the failed and completed menus, StartAdTimer arms a countdown that Update runs down to show
 * an ad once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {

	public TouchController ctrl;

	public Image soundon;
	public Image soundoff;

	public float addelay=2.0f;

	private GameUI ui;
	private float delay;

	void Start(){
		ui = (GameUI)FindObjectOfType (typeof(GameUI));
		// A missing sound key reads as 0, so audio starts paused.
		AudioListener.pause=PlayerPrefs.GetInt("sound")==1?false:true;
		SetSound ();
	}

	public void StartAdTimer(){
		if (this.name == "FailedMenu" || this.name == "CompletedMenu") {
			delay=addelay;
		}
	}

	void Update(){
		if (this.name == "FailedMenu" || this.name == "CompletedMenu") {
			if (delay>0){
				delay-=Time.deltaTime;
				if (delay<=0){
					Debug.Log ("Show me the ad");
					SimpleAPI.ShowAd();
				}
			}
		}

	}

	public void OnResume () {
		Time.timeScale=1.0f;
		if (ctrl) {
			ctrl.ShowController(1.0f);
			ctrl.EnableController();
		}
		ui.Mode=0;
	}

	public void OnRestart () {
		// Time scale is global and survives scene loads, so it is restored before reloading.
		Time.timeScale=1.0f;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void SetSound(){
		soundon.gameObject.SetActive (!AudioListener.pause);
		soundoff.gameObject.SetActive (AudioListener.pause);
	}

	public void SwitchSound () {
		AudioListener.pause=!AudioListener.pause;
		PlayerPrefs.SetInt ("sound", AudioListener.pause?0:1);
		SetSound ();
	}

	public void OnMenu () {
		Application.LoadLevel (1);
	}
}
