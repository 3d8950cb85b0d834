/*
 * Seeds default settings in PlayerPrefs on first run, restores the sound state and selected level,
 * then downloads three promo images one after another in the Start coroutine and reveals each slot
 * once its download ends. Button handlers toggle sound, store the chosen level, open a store link
 * for a slot, or load the "Classic" scene. Link overrides stored in PlayerPrefs replace the
 * inspector defaults before any download starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	
	public Text loadText;
	public Image soundon,soundoff;

	public RawImage Ad1,Ad2,Ad3;
	public Button AdButton1,AdButton2,AdButton3;
	public Text LevelText;
	public string url1 = "http://www.games.example/screens/policecityracing.png",
			url2 = "http://www.games.example/screens/dino.png",
			url3 = "http://www.games.example/screens/busbattle.png";
	public string clickurl1 = "market://details?id=com.example.gameone&referrer=cp.flight",
			clickurl2 = "market://details?id=com.example.gametwo&referrer=cp.flight",
			clickurl3 = "market://details?id=com.example.gamethree&referrer=cp.flight";
	public bool ShowAds=true;

	public void OpenAd(int adnumber){
		
		// adnumber 1 to 3 picks the matching click link; any other number opens nothing.
		if (adnumber == 1)
						Application.OpenURL (clickurl1);
				if (adnumber == 2)
						Application.OpenURL (clickurl2);
				if (adnumber == 3)
						Application.OpenURL (clickurl3);

	}
	void setAdValues(){
		// Only the presence of "app.clickurl1" is checked; when it is present, all six keys are
		// read, and any missing one comes back as GetString's empty default.
		if (PlayerPrefs.HasKey ("app.clickurl1")) {
				clickurl1 = PlayerPrefs.GetString ("app.clickurl1");
				clickurl2 = PlayerPrefs.GetString ("app.clickurl2");
				clickurl3 = PlayerPrefs.GetString ("app.clickurl3");
				url1 = PlayerPrefs.GetString ("app.imageurl1");
				url2 = PlayerPrefs.GetString ("app.imageurl2");
				url3 = PlayerPrefs.GetString ("app.imageurl3");
				
		}
	}
	IEnumerator Start () {
		// "sound" acts as a first-run marker: when it is absent, all defaults are written once, so
		// later runs keep the player's values.
		if (!PlayerPrefs.HasKey ("sound")) {
			PlayerPrefs.SetInt("sound",1);
			PlayerPrefs.SetInt("openlevel",1);
			PlayerPrefs.SetInt("currentlevel",1);
			PlayerPrefs.SetFloat("sensitivity",0.5f);
			PlayerPrefs.SetInt("swap",0);
			PlayerPrefs.SetInt("tilt",1);
		}

		// Runs before the downloads below so they use any overridden image links.
		setAdValues ();
		int level = PlayerPrefs.GetInt("currentlevel");
			//Fill level texts	

		if (LevelText) {
					LevelText.text = "" + (level);
		}


		// A stored 1 means sound on, so pause is its inverse; for example, a stored 0 gives pause
		// true, and SetSound then shows the off icon.
		AudioListener.pause = PlayerPrefs.GetInt("sound") == 1 ? false:true;
		SetSound ();
		if(ShowAds)
			SimpleAPI.ShowAd ();
		Debug.Log("getting: " + url1);
		// Each yield suspends the coroutine until that request finishes, so slot 2 starts only
		// after slot 1 is done.
		WWW www1 = new WWW(url1);
		// Wait for download to complete
		yield return www1;
		// The texture is assigned only when present, but the slot is activated either way.
		if (www1.texture) {
				Ad1.texture = www1.texture;
		}
		AdButton1.gameObject.SetActive (true);
		
		WWW www2 = new WWW(url2);
		// Wait for download to complete
		yield return www2;
		if (www2.texture) {
				Ad2.texture = www2.texture;
		}
		Ad2.gameObject.transform.parent.gameObject.SetActive (true);
		
		WWW www3 = new WWW(url3);
		// Wait for download to complete
		yield return www3;
		if (www3.texture) {
				Ad3.texture = www3.texture;
		}
		Ad3.gameObject.transform.parent.gameObject.SetActive (true);

	}
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)){
			Application.Quit();
		}
	}
	public void OnPlay(){
		// The loading text is shown first so it is visible during the scene switch.
		loadText.gameObject.SetActive(true);
		Application.LoadLevel("Classic");
		
		
	}
	public void SetSound(){
		soundon.gameObject.SetActive(AudioListener.pause?false:true);
		soundoff.gameObject.SetActive(AudioListener.pause?true:false);
	}
	public void SwitchSound(){
		AudioListener.pause=!AudioListener.pause;
		// Writes 1 when playing and 0 when paused, which is the format Start reads back.
		PlayerPrefs.SetInt("sound",!AudioListener.pause ?1:0);
		SetSound ();
	}
	public void SelectCurrentLevel(int level){
		// Persisted so Start shows this level the next time the menu loads; there is no range
		// check on level.
		PlayerPrefs.SetInt ("currentlevel", level);

		if (LevelText) {
			LevelText.text = "" + (level);
		}
	}
	public void OnMoreGames(){
		
		SimpleAPI.ShowGetMoreGames();
	}
}
