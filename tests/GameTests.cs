/*
 * Each test starts from the fresh state that Play's constructor sets, optionally seeds
 * PlayerPrefs, and loads scene 2. It then drives the level through typed host commands, each
 * followed by one 0.1 s frame, and through Run, which steps whole tenths of a second. The tests
 * check PlayerPrefs, panel animator states, Time.timeScale, touch controller visibility, the
 * recorded GUI.draws strings and counts of lines in the captured console output.
 */
using UnityEngine;
using Xunit;

public class GameTests : Play {
	/// <summary>
	/// Found by name on every access, so it always returns the TouchController of the scene loaded
	/// most recently.
	/// </summary>
	static TouchController Touch { get { return Find("TouchController").GetComponent<TouchController>(); } }

	[Fact]
	public void GameScenePanelsPauseFailAndCompleteTheLevelWithAnAd () {
		PlayerPrefs.SetInt("openlevel", 1);
		PlayerPrefs.SetInt("currentlevel", 3);
		Load(2);
		// Starting from openlevel 1 and currentlevel 3, completing the level must give openlevel 2
		// and currentlevel 4.
		Type("call ScreenManager LevelCompleted");
		Assert.Equal(2, PlayerPrefs.GetInt("openlevel"));
		Assert.Equal(4, PlayerPrefs.GetInt("currentlevel"));
		Assert.True(Open("CompletedMenu"));
		// Twenty frames of scaled time pass before counting, so the completed menu's ad has time
		// to appear.
		Run(2);
		Assert.Equal(1, Count("interstitial shown"));
		Type("call ScreenManager GameOver");
		Assert.True(Open("FailedMenu"));
		Type("call ScreenManager GamePaused");
		Assert.True(Open("PauseMenu"));
	}

	[Fact]
	public void PauseMenuSwitchesSoundResumesRestartsAndGoesToTheMenu () {
		PlayerPrefs.SetInt("sound", 0);
		Load(2);
		var menu = Find("PauseMenu").GetComponent<PauseMenu>();
		Assert.True(menu.soundoff.gameObject.activeSelf);
		// Escape opens the pause menu first, and SwitchSound then flips the stored sound from 0 to
		// 1.
		Type("press Escape", "call PauseMenu SwitchSound");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.True(menu.soundon.gameObject.activeSelf && !menu.soundoff.gameObject.activeSelf);
		Assert.False(Touch.GetZone(0).shown);
		// Called without stepping a frame, so the asserts below see only what OnResume itself
		// changed.
		Program.Command("call PauseMenu OnResume");
		Assert.True(Touch.GetZone(0).shown && Touch.enabled);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, Find("GameUI").GetComponent<GameUI>().Mode);
		// Time is stopped by hand here, so the next lines check that OnRestart restarts it.
		Time.timeScale = 0f;
		Type("call PauseMenu OnRestart");
		// Counts matches over this test's whole captured output, not only those since the restart.
		Assert.Equal(2, Count("LoadLevel Classic"));
		Assert.Equal(1f, Time.timeScale);
		Type("call PauseMenu OnMenu");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AdTimerRunsOnlyOnFailedAndCompletedMenusAndStallsWhileTimeStops () {
		Load(2);
		// Both timers are started, yet exactly one ad is expected below, so only FailedMenu's
		// timer may fire.
		Type("call PauseMenu StartAdTimer", "call FailedMenu StartAdTimer");
		Time.timeScale = 0f;
		Run(3);
		Assert.Equal(0, Count("Show me the ad"));
		Time.timeScale = 1f;
		// 21 frames of scaled time; the ad must not wait for the three stalled seconds.
		Run(2.1f);
		Assert.Equal(1, Count("Show me the ad"));
	}

	[Fact]
	public void HudDrawsScoreHealthAndAmmoAndEscapePauses () {
		Load(2);
		Type("set GameManager Score 120", "set GameManager Killed 3", "set Fighter HP 25");
		Assert.Contains("Label (120, 31, 150, 30) 120", GUI.draws);
		Assert.Contains("Label (120, 81, 150, 30) 3", GUI.draws);
		Assert.Contains("BeginGroup (180, 30, 75, 56.25)", GUI.draws);
		// Ammo is not set in this test, so 30 is the fighter's value as loaded.
		Assert.Contains("Label (1190, 680, 50, 30) 30", GUI.draws);
		Assert.True(Touch.GetStick(0).shown && Touch.GetZone(3).shown);
		Type("press Escape");
		// One extra frame after Escape before the paused state is checked.
		Run(0.1f);
		Assert.True(Open("PauseMenu"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Find("Fighter").GetComponent<PlayerController>().Active);
		Assert.False(Touch.GetZone(3).shown || Touch.GetStick(0).shown);
		SimpleAPI.ShowAd();
		Assert.Equal(1, Count("interstitial shown"));
	}

	[Fact]
	public void EscapeIsIgnoredForTwoSecondsAfterEachToggle () {
		Load(2);
		Type("press Escape");
		Run(1);
		// This press comes 1.1 s after the first and must be ignored, so time stays stopped.
		Type("press Escape");
		Assert.Equal(0f, Time.timeScale);
		Run(1.1f);
		// This press comes 2.3 s after the first but only 1.2 s after the ignored one, so an
		// ignored press does not restart the wait.
		Type("press Escape");
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData("0", "0.25", "False", "Label (1160, 680, 100, 30) Reloading 75%")]
	[InlineData("0", "0.25", "True", null)]
	[InlineData("5", "0", "False", "Label (1190, 680, 50, 30) 5")]
	public void AmmoShowsItsCountOrTheReloadAndNothingWhenInfinite (string ammo, string reloading, string infinite, string label) {
		Load(2);
		Type("set Fighter Ammo " + ammo, "set Fighter ReloadingProcess " + reloading, "set Fighter InfinityAmmo " + infinite);
		// FindLast returns null when no matching label was drawn, which is the expected value for
		// infinite ammo. The prefix matches the ammo labels at x 1160 and 1190 but not the score
		// labels at x 120.
		Assert.Equal(label, GUI.draws.FindLast(d => d.StartsWith("Label (11")));
	}

	[Fact]
	public void StickIsHiddenUnderTilt () {
		PlayerPrefs.SetInt("tilt", 1);
		Load(2);
		Assert.True(Touch.GetZone(0).shown && !Touch.GetStick(0).shown);
	}

	[Fact]
	public void PlayerComesWithItsComponentsAndRegistersItsCockpitCamera () {
		Load(2);
		var fighter = Find("Fighter");
		// Each component converts to bool, so the assert fails if any one of them is missing.
		Assert.True(fighter.GetComponent<PlayerController>() && fighter.GetComponent<Indicator>() && fighter.GetComponent<RadarSystem>()
			&& fighter.GetComponent<EnemyDead>() && fighter.GetComponent<PlayerDead>());
		Assert.Equal(new[] { Find("CockpitCamera") }, Find("FlightView").GetComponent<FlightView>().Cameras);
	}
}
