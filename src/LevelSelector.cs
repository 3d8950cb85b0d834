/*
 * On start, reads saved level progress from PlayerPrefs, seeding it to 1 on first run, then
 * unlocks levels up to the open level and disables the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour {
	public int NumberOfLevels = 10;
	
	void Start () {
		int CurrentLevel = 1;
		int OpenLevel = 1;
		
		if (!PlayerPrefs.HasKey ("currentlevel")) {
			PlayerPrefs.SetInt ("currentlevel", 1);
			PlayerPrefs.SetInt ("openlevel", 1);
		}
		
		CurrentLevel = PlayerPrefs.GetInt ("currentlevel");
		OpenLevel = PlayerPrefs.GetInt ("openlevel");
		
		// With openlevel 3 and 10 levels, Lock1 to Lock3 are hidden and Level4 to Level10 become
		// non-interactable.
		for (int i=1; i<=NumberOfLevels; i++) {
			if(i <= OpenLevel)
			{
				GameObject l = GameObject.Find ("Lock"+i);
				l.SetActive(false);
			}
			else
			{
				GameObject g = GameObject.Find ("Level"+i);
				g.GetComponent<Button>().interactable = false;
			}
		}
	}

}
