// Builds in code the objects of each scene that the scripts find by name or are handed, as the editor's scenes would.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each build action runs inside Application.Load while building is set, so components added here
/// get Awake and OnEnable only after the whole scene exists.
/// </summary>
public static class Scenes {
	/// <summary>Registers the scenes in build order; startScene, when given, is the one that boot loads.</summary>
	public static void Register (string startScene) {
		// Clearing first lets a second Register replace the list; the order below fixes the
		// indexes: Boot 0, Mainmenu 1, Classic 2, Mainmeu 3.
		Application.scenes.Clear();
		Application.scenes.Add(("Boot", () => {
			var api = Add<SimpleAPI>("SimpleAPI");
			api.gameObject.AddComponent<GUITexture>();
			// A null startScene keeps whatever value SimpleAPI's field already holds.
			api.startScene = startScene ?? api.startScene;
			api.admobPublisher = "ca-app-pub-test";
			api.androidAdmobAd = "ca-app-pub-test/android";
			api.androidotherAdmobAd = "ca-app-pub-test/androidother";
			api.iphoneAdmobAd = "ca-app-pub-test/iphone";
			api.wpAdmobAd = "ca-app-pub-test/wp";
			api.adTimeOut = 30f;
		}));
		Application.scenes.Add(("Mainmenu", MainMenuScene));
		Application.scenes.Add(("Classic", ClassicScene));
		Application.scenes.Add(("Mainmeu", () => Add<Mainmeu>("Mainmeu")));
	}

	static void MainMenuScene () {
		var menu = Add<MainMenu>("MainMenu");
		// Created inactive, so its scripts are not enabled when the scene loads and it stays
		// hidden until something activates it.
		menu.loadText = Add<Text>("LoadingText", menu.gameObject, false);
		menu.loadText.text = "Loading...";
		menu.soundon = Add<Image>("SoundOn", menu.gameObject);
		menu.soundoff = Add<Image>("SoundOff", menu.gameObject);
		menu.LevelText = Add<Text>("LevelText", menu.gameObject);
		// The loop fills MainMenu's fields AdButton1 to AdButton3 and Ad1 to Ad3 through
		// reflection; a field of another name makes GetField return null and SetValue throw.
		for (int i = 1; i <= 3; i++) {
			var button = Add<Button>("AdButton" + i, menu.gameObject, false);
			var image = Add<RawImage>("Ad" + i, button.gameObject);
			image.texture = Art("Ad" + i);
			typeof(MainMenu).GetField("AdButton" + i).SetValue(menu, button);
			typeof(MainMenu).GetField("Ad" + i).SetValue(menu, image);
		}
		// MainPanel starts inactive and is handed to ScreenManager as the panel it opens first.
		Add<ScreenManager>("ScreenManager").initiallyOpen = Add<Animator>("MainPanel", null, false);
		var levels = Add<Animator>("LevelsPanel", null, false).gameObject;
		var selector = levels.AddComponent<LevelSelector>();
		// NumberOfLevels is read from a LevelSelector whose Awake and Start have not run, since
		// building defers them, so it is the field's initial value; each Level button gets a Lock
		// image child.
		for (int i = 1; i <= selector.NumberOfLevels; i++)
			Add<Image>("Lock" + i, Add<Button>("Level" + i, levels).gameObject);
		var options = Add<Animator>("OptionsPanel", null, false).gameObject.AddComponent<Options>();
		options.sensitivity = Add<Slider>("Sensitivity", options.gameObject);
		options.toggle = Add<Toggle>("Swap", options.gameObject);
		options.tiltToggle = Add<Toggle>("Tilt", options.gameObject);
		var loading = Add<LoadLevelAsync>("Loading");
		loading.loadingBar = Add<Slider>("LoadingBar", loading.gameObject, false);
	}

	static void ClassicScene () {
		Add<ScreenManager>("ScreenManager");
		var touch = Add<TouchController>("TouchController");
		// The rects follow Screen's 1280 by 720 size: the first zone is the right half (640, 0,
		// 640, 720), the second a 70 pixel square at (1200, 10).
		touch.touchZones = new[] {
			new TouchZone { rect = new Rect(Screen.width / 2, 0, Screen.width / 2, Screen.height) },
			new TouchZone { rect = new Rect(Screen.width - 80, 10, 70, 70) },
			new TouchZone { rect = new Rect(Screen.width - 120, Screen.height - 220, 100, 100) },
			new TouchZone { rect = new Rect(Screen.width - 200, 10, 70, 70) }
		};
		touch.sticks = new[] { new TouchStick { rect = new Rect(20, Screen.height - 220, 200, 200) } };
		// All three menus get children named SoundOn and SoundOff, so GameObject.Find by those
		// names returns the first active one in creation order.
		foreach (var name in new[] { "PauseMenu", "FailedMenu", "CompletedMenu" }) {
			var menu = Add<Animator>(name).gameObject.AddComponent<PauseMenu>();
			menu.ctrl = touch;
			menu.soundon = Add<Image>("SoundOn", menu.gameObject);
			menu.soundoff = Add<Image>("SoundOff", menu.gameObject);
		}
		var ui = Add<GameUI>("GameUI");
		ui.large_counter = Art("large_counter");
		ui.health = Art("health");
		ui.health_red = Art("health_red");
		Add<GameManager>("GameManager");
		var fighter = Add<PlayerManager>("Fighter").gameObject;
		var weapon = fighter.AddComponent<Weapon>();
		weapon.Ammo = 30;
		fighter.AddComponent<WeaponController>().WeaponLists = new[] { weapon };
		fighter.AddComponent<PlanePilot>();
		fighter.AddComponent<DamageManager>();
		// Nothing here adds Indicator directly, so one of the components added above must bring
		// it, as AddComponent does for a RequireComponent; otherwise GetComponent gives null and
		// this line throws.
		fighter.GetComponent<Indicator>().CockpitCamera = new[] { Add<Camera>("CockpitCamera", fighter) };
		Add<FlightView>("FlightView");
	}

	static T Add<T> (string name, GameObject parent = null, bool active = true) where T : Component {
		var g = new GameObject(name);
		if (parent != null)
			g.transform.SetParent(parent.transform);
		// Setting active to true is a no-op on a new object, which already starts active; false
		// makes the object and its subtree skipped by Load's enabling pass.
		g.SetActive(active);
		// While building, AddComponent sends no Awake or OnEnable; Load sends them afterwards to
		// every active object.
		return g.AddComponent<T>();
	}

	/// <summary>Missing art: a blank placeholder with a name.</summary>
	static Texture2D Art (string name) {
		// A blank 64 by 64 texture that carries only its name, which Show and the GUI draws print.
		return new Texture2D(64, 64) { name = name };
	}
}
