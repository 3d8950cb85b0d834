using UnityEngine;
using Xunit;

public class SimpleAPITests : Play {
	[Fact]
	public void MoreGamesOpensTheStoredLinkElseTheDefaultPage () {
		Load(1);
		Type("call MainMenu OnMoreGames");
		PlayerPrefs.SetString("sf-gmg-link", "http://more.example/games");
		Load(3);
		Type("click More Games");
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio+Games\n", Output);
		Assert.Equal(1, Count("OpenURL http://more.example/games"));
	}
}
