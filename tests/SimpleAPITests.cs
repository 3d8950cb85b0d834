/*
 * Tests for the boot path in scene 0 and for SimpleAPI's ads, settings, side banner and quitting.
 * The loopback ad server answers the settings request with the contents of the settings file, so
 * writing, or not writing, that file before booting decides the answer. Settings received from the
 * server are cached in PlayerPrefs, and each prop is stored under its own name.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SimpleAPITests : Play {
	/// <summary>
	/// The two prop names become PlayerPrefs keys, as the link assert below checks.
	/// </summary>
	const string Promo = "<settings><sparrow><config><prop name=\"sf-promo-img\" value=\"http://promo.example/side.png\"/>"
		+ "<prop name=\"sf-promo-link\" value=\"http://promo.example/go\"/></config></sparrow></settings>";

	/// <summary>Boots into Mainmenu and waits for its banner downloads, which start after the promo's.</summary>
	static void Boot () {
		// Booting from scene 0 ends in scene 1, where the banner buttons appear once their
		// downloads finish.
		Load(0);
		Until(() => Find("AdButton3"));
	}

	[Fact]
	public void BootCountsAsksForTheSettingsStoresThemAndLoadsTheStartScene () {
		File.WriteAllText(settings, Promo);
		Boot();
		Assert.Equal(1, PlayerPrefs.GetInt("sf.bootcnt"));
		// The uid and installdate are read back from PlayerPrefs, so boot must have generated and
		// stored them. The bc value matches the boot count of 1.
		Assert.Contains("CONNECT adserver.example:443\nAdServer: GET /ads/?a=200&app=test&bld=android&store=androidother&uid=" + PlayerPrefs.GetString("sf.uid")
			+ "&ad=" + PlayerPrefs.GetString("sf.installdate") + "&v=1&w=1280&h=720&bc=1&dui=", Output);
		Assert.Equal(Promo, PlayerPrefs.GetString("sf.onlinesettings"));
		Assert.Equal("http://promo.example/go", PlayerPrefs.GetString("sf-promo-link"));
		Assert.Contains("interstitial requested", Output);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Find("SimpleAPI"));
	}

	[Theory]
	[InlineData("<html>down</html>")]
	[InlineData(null)]
	public void AnInvalidOrAbsentAnswerFallsBackToTheCachedSettings (string answer) {
		PlayerPrefs.SetString("sf.onlinesettings", Promo);
		// With null no file is written, and Play's constructor has already deleted any earlier
		// one, so the server has no settings to send.
		if (answer != null)
			File.WriteAllText(settings, answer);
		Boot();
		Assert.Equal(Promo, PlayerPrefs.GetString("sf.onlinesettings"));
		Assert.Equal("http://promo.example/go", PlayerPrefs.GetString("sf-promo-link"));
	}

	[Fact]
	public void CacheAdReadiesTheInterstitialThatShowAdShows () {
		Boot();
		// 31 s is enough for the ad timeout to pass, so the second show is counted; without
		// waiting, the next test shows it is refused.
		Run(31);
		SimpleAPI.CacheAd();
		SimpleAPI.ShowAd();
		Assert.Equal(2, Count("interstitial shown"));
	}

	[Fact]
	public void ShowAdWithinAdTimeOutShowsNothing () {
		Boot();
		SimpleAPI.CacheAd();
		SimpleAPI.ShowAd();
		Assert.Equal(1, Count("interstitial shown"));
	}

	[Fact]
	public void MoreGamesOpensTheStoredLinkElseTheDefaultPage () {
		Load(1);
		Type("call MainMenu OnMoreGames");
		PlayerPrefs.SetString("sf-gmg-link", "http://more.example/games");
		Load(3);
		Type("click More Games");
		// The trailing newline pins the default URL exactly.
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio+Games\n", Output);
		Assert.Equal(1, Count("OpenURL http://more.example/games"));
	}

	[Fact]
	public void SideBannerSlidesInOpensItsLinkAndGoesOnDisable () {
		File.WriteAllText(settings, Promo);
		Boot();
		var banner = Find("SimpleAPI").GetComponent<GUITexture>();
		Type("call SimpleAPI EnableSideBanner");
		// The banner starts at x −116 and slides to x 1 within four seconds.
		Assert.Equal(-116f, banner.pixelInset.x);
		Assert.Equal("http://promo.example/side.png", banner.texture.name);
		Run(4);
		Assert.Equal(1f, banner.pixelInset.x);
		Type("call SimpleAPI OnMouseDown", "call SimpleAPI DisableSideBanner");
		Assert.Contains("OpenURL http://promo.example/go", Output);
		Assert.Null(banner.texture);
	}

	[Fact]
	public void QuitGameQuitsAfterTwoSecondsAndKeepsTheBanner () {
		File.WriteAllText(settings, Promo);
		Boot();
		// The quit starts about 0.1 s after the Enable command. The checks below fall about 1.7 s
		// and 2.2 s after it, which places the quit at two seconds. Disabling the banner after
		// QuitGame leaves its texture in place.
		Type("call SimpleAPI EnableSideBanner", "call SimpleAPI QuitGame", "call SimpleAPI DisableSideBanner");
		Run(1.5f);
		Assert.False(Application.isQuitting);
		Run(0.5f);
		Assert.True(Application.isQuitting);
		Assert.NotNull(Find("SimpleAPI").GetComponent<GUITexture>().texture);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	public void EscapeQuitsTheMenusAtOnce (int scene) {
		Load(scene);
		Type("press Escape");
		// One extra frame is enough for Escape to quit either menu scene.
		Run(0.1f);
		Assert.True(Application.isQuitting);
	}
}
