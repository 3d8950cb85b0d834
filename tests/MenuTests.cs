/*
 * Tests for the menu scenes. Scene 1 is driven through MainMenu, ScreenManager panels, the options
 * panel and LoadLevelAsync, and scene 3 is driven through the IMGUI Mainmeu by clicking button
 * labels. Find returning null is used as the sign that a panel or lock object is not active. Until
 * waits in real time for banner and image downloads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {
	[Fact]
	public void MainMenuSetsDefaultsShowsAnAdAndTheStoredBanners () {
		// Stores three click and image URL pairs, numbered 1 to 3, which the menu turns into
		// AdButton and Ad objects.
		for (int i = 1; i <= 3; i++) {
			PlayerPrefs.SetString("app.clickurl" + i, "http://store.example/" + i);
			PlayerPrefs.SetString("app.imageurl" + i, "http://banner.example/" + i + ".png");
		}
		// Cached before the load so that an interstitial is ready and is shown once when the menu
		// opens.
		SimpleAPI.CacheAd();
		Load(1);
		Until(() => Find("AdButton3"));
		// Play clears PlayerPrefs for each test, so the 1 here is the default that the menu
		// writes.
		Assert.Equal(1, PlayerPrefs.GetInt("tilt"));
		Assert.Equal("1", Find("LevelText").GetComponent<Text>().text);
		Assert.True(Find("SoundOn") && !Find("SoundOff"));
		Assert.Equal(1, Count("interstitial shown"));
		// A downloaded texture is named after the URL it came from.
		Assert.Equal("http://banner.example/2.png", Find("Ad2").GetComponent<RawImage>().texture.name);
		var loading = Find("MainMenu").GetComponent<MainMenu>().loadText.gameObject;
		Type("call MainMenu OpenAd 2", "call MainMenu OnPlay");
		Assert.Contains("OpenURL http://store.example/2", Output);
		Assert.True(loading.activeSelf);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void OpenAdWithAnotherNumberOpensNothing () {
		Load(1);
		// Only 1 to 3 map to stored banners, so neither 4 nor 0 opens a URL.
		Type("call MainMenu OpenAd 4", "call MainMenu OpenAd 0");
		Assert.DoesNotContain("OpenURL", Output);
	}

	[Fact]
	public void SwitchSoundAndSelectCurrentLevelAreSavedAndShown () {
		Load(1);
		// Sound starts on, so one switch pauses the audio and stores 0.
		Type("call MainMenu SwitchSound", "call MainMenu SelectCurrentLevel 3");
		Assert.True(AudioListener.pause);
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.True(Find("SoundOff") && !Find("SoundOn"));
		Assert.Equal(3, PlayerPrefs.GetInt("currentlevel"));
		Assert.Equal("3", Find("LevelText").GetComponent<Text>().text);
	}

	[Fact]
	public void ImguiMenuDrawsDoubledButtonsAndTheDownloadedImage () {
		Load(3);
		var menu = Find("Mainmeu").GetComponent<Mainmeu>();
		// Waits in real time for the menu's downloaded image before the first click.
		Until(() => menu.video);
		// Buttons are clicked by their label, and after Sound Off the same button reads Sound On.
		Type("click Sound Off");
		Assert.True(AudioListener.pause);
		Run(0.1f);
		Assert.Contains("Button (340, 440, 600, 60) More Games", GUI.draws);
		Assert.Contains("Button (340, 520, 600, 60) Sound On", GUI.draws);
		Assert.Contains("DrawTexture (490, 190, 300, 150) " + menu.url, GUI.draws);
		Type("click Play Now");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void LevelsUpToTheStoredOpenLevelAreUnlocked () {
		Load(1);
		// Set after loading but before the panel opens, so the panel reads 3 when it opens.
		PlayerPrefs.SetInt("openlevel", 3);
		Type("call ScreenManager OpenPanel LevelsPanel");
		// Levels up to and including the stored open level have their lock hidden.
		Assert.True(!Find("Lock3") && Find("Lock4"));
		Assert.True(Find("Level3").GetComponent<Button>().interactable);
		Assert.False(Find("Level4").GetComponent<Button>().interactable);
	}

	[Fact]
	public void LoadingBarFollowsTheLoadToTheLevel () {
		Load(1);
		var bar = Find("Loading").GetComponent<LoadLevelAsync>().loadingBar;
		Type("call Loading ClickAsync 2");
		Assert.True(bar.gameObject.activeSelf);
		Run(0.1f);
		// By this point two frames have passed since ClickAsync: the bar reads 0.3 and scene 1 is
		// still loaded. The switch to scene 2 happens one frame later.
		Assert.Equal(0.3f, bar.value);
		Assert.Equal(1, Application.loadedLevel);
		Run(0.1f);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void OptionsShowAndStoreTheSettingsThatThePlaneFliesWith () {
		Load(1);
		Type("call ScreenManager OpenPanel OptionsPanel");
		Assert.Equal(0.5f, Find("Sensitivity").GetComponent<Slider>().value);
		Assert.True(Find("Tilt").GetComponent<Toggle>().isOn);
		// The back panel is set before SetValues so that saving returns to MainPanel, which is
		// checked below.
		Type("call ScreenManager SetBackPanel MainPanel", "set Sensitivity value 0.8", "set Tilt isOn false", "call OptionsPanel SetValues");
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("sensitivity"));
		Assert.Equal(0, PlayerPrefs.GetInt("tilt"));
		Assert.True(Open("MainPanel"));
		// Reloading the level shows that PlanePilot reads the stored tilt setting when the scene
		// loads.
		Load(2);
		Assert.False(Find("Fighter").GetComponent<PlanePilot>().usetilt);
	}

	[Fact]
	public void OpenPanelBringsItForwardClosesTheOpenOneAndSelectsItsFirstControl () {
		Load(1);
		Assert.True(Open("MainPanel"));
		Type("call ScreenManager OpenPanel LevelsPanel");
		// The opened panel must be the last object in GameObject.all, which is the sign that it
		// was brought forward.
		Assert.Same(Find("LevelsPanel"), GameObject.all[GameObject.all.Count - 1]);
		Assert.Null(Find("MainPanel"));
		Assert.Equal("Level1", EventSystem.current.currentSelectedGameObject.name);
		Type("call ScreenManager CloseCurrent");
		Assert.Null(Find("LevelsPanel"));
	}

	[Fact]
	public void OpeningTheOpenPanelDoesNothing () {
		Load(1);
		Type("call ScreenManager OpenPanel LevelsPanel");
		// Selects a different control, so the next call can show whether reopening the same panel
		// reselects its first control.
		EventSystem.current.SetSelectedGameObject(Find("Level2"));
		Type("call ScreenManager OpenPanel LevelsPanel");
		Assert.Equal("Level2", EventSystem.current.currentSelectedGameObject.name);
	}
}
