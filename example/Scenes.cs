/*
 * Register gives Engine the scene list and a builder callback. Engine.Load calls that callback
 * with loading set, so nothing is woken while objects are made, and only then wakes the active
 * roots. BuildMainMenu wires one set of panels and controls into both MenuManager and
 * MainMenuScript; BuildLevel wires the HUD, level list, stations, truck and water into
 * GameManagerScript and the scripts around it. Each static is set only by the builder of its own
 * kind of scene, so after a level loads, Scenes.menu still refers to menu objects that the load
 * removed from the engine.
 */
using UnityEngine;
using UnityEngine.UI;

// The engine's part in loading a scene: builds each scene's objects with the fields that the saved
// scene gives them. The start and the tests both load scenes through it.
public static class Scenes
{
	public static MenuManager menu;
	public static MainMenuScript mainMenu;
	public static StationTriggered[] stations;
	public static Collider truck;
	public static WaterTriggered water;

	public static void Register ()
	{
		// The position in this array is the build index that Scene.buildIndex and LoadScene(int)
		// use, so MainMenu is 0 and City_Scene2 is 3.
		Engine.scenes = new[] { "MainMenu", "City_Scene", "Snow_Scene", "City_Scene2" };
		// Every name other than MainMenu gets the same level layout, so the three level scenes
		// differ only in name.
		Engine.buildScene = name => {
			if (name == "MainMenu")
				BuildMainMenu ();
			else
				BuildLevel ();
		};
	}

	static GameObject Make (string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject (name);
		// The stub's parent setter adds the object to the parent's child list and needs a real
		// parent, so a null parent leaves the object a root.
		if (parent != null)
			go.transform.parent = parent;
		// While a scene is being built, SetActive(true) wakes nothing; an inactive object stays
		// unwoken until something activates it later.
		go.SetActive (active);
		return go;
	}

	static T Make<T> (string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		return Make (name, parent, active).AddComponent<T> ();
	}

	static void BuildMainMenu ()
	{
		Make<GoogleMobileAdsScript> ("Ads").interstitialAdID = "menu-interstitial";
		Transform canvas = Make ("Canvas").transform;
		// The level picker starts inactive, so its level buttons are woken only when the panel is
		// opened.
		GameObject levelPanel = Make ("LevelSelectionPanel", canvas, false);
		GameObject settings = Make ("SettingsPanel", canvas, false);
		settings.AddComponent<Animator> ();
		GameObject unlockPanel = Make ("UnlockPanel", canvas, false);
		Loadiing loading = Make<Loadiing> ("LoadingPanel", canvas, false);
		loading.loading = Make<Image> ("Bar", loading.transform);
		// The stub's Image starts full, so the bar is emptied before loading starts.
		loading.loading.fillAmount = 0;
		loading.loadTxt = Make<Text> ("Percent", loading.transform);
		loading.speed = 1;

		menu = Make<MenuManager> ("Menu");
		// MainMenuScript shares the MenuManager's object, and the chained assignments below hand
		// both scripts the same objects.
		mainMenu = menu.gameObject.AddComponent<MainMenuScript> ();
		menu.mainMenuPanel = mainMenu.MainMenuPanel = Make ("MainMenuPanel", canvas);
		menu.levelSelectionPanel = mainMenu.LevelPanel = levelPanel;
		menu.settingsPanel = mainMenu.SettingPanel = settings;
		menu.LoadingPanel = mainMenu.loadingPanel = loading.gameObject;
		menu.Music = mainMenu.Music = Make<Slider> ("Music", settings.transform);
		menu.MusicMain = mainMenu.MusicMain = menu.gameObject.AddComponent<AudioSource> ();
		menu.Fasest_Toogle = mainMenu.Fasest_Toogle = Make<Toggle> ("Fastest", settings.transform);
		menu.Fast_Toogle = mainMenu.Fast_Toogle = Make<Toggle> ("Fast", settings.transform);
		menu.Good_Toogle = mainMenu.Good_Toogle = Make<Toggle> ("Good", settings.transform);
		menu.Beautiful_Toogle = mainMenu.Beautiful_Toogle = Make<Toggle> ("Beautiful", settings.transform);
		menu.Fantastic_Toogle = mainMenu.Fantastic_Toogle = Make<Toggle> ("Fantastic", settings.transform);
		mainMenu.Tilt_Toggle = Make<Toggle> ("Tilt", settings.transform);
		mainMenu.Steering_Toggle = Make<Toggle> ("Steering", settings.transform);
		mainMenu.Arrow_Toggle = Make<Toggle> ("Arrows", settings.transform);
		mainMenu.Automatic_Toggle = Make<Toggle> ("Automatic", settings.transform);
		mainMenu.manual_Toggle = Make<Toggle> ("Manual", settings.transform);
		menu.sceneText = Make<Text> ("SceneText", canvas);
		menu.coinText = Make<Text> ("CoinText", canvas);
		menu.rewardedAdID = "menu-rewarded";
		menu.levels = new GameObject[12];
		for (int n = 1; n <= 12; n++) {
			GameObject button = Make ("Level" + n, levelPanel.transform);
			// The lock is made before any component is added, so it is the button's first child;
			// GetChild(0) reads it as the lock.
			Make ("Lock", button.transform);
			button.AddComponent<LevelIconController> ().level = n;
			CheckLevel check = button.AddComponent<CheckLevel> ();
			check.level = n;
			check.levelCheckPanel = unlockPanel;
			// Built disabled, so enabling the behaviour later fires its OnEnable; that is how a
			// click is made.
			check.enabled = false;
			// Level n goes to slot n - 1, so levels[0] is level 1.
			menu.levels [n - 1] = button;
		}
	}

	static void BuildLevel ()
	{
		Make<GoogleMobileAdsScript> ("Ads").interstitialAdID = "level-interstitial";
		Transform canvas = Make ("Canvas").transform;
		GameManagerScript game = Make<GameManagerScript> ("GameManager");
		// The horn plays through this source, which the horn test finds with GetComponent.
		game.gameObject.AddComponent<AudioSource> ();
		// With a 1.5 s clip, isPlaying stays true for 1.5 s of real time after PlayOneShot, so a
		// second horn 1 s later is not played but one 2 s later is.
		game.impact_horn = new AudioClip { name = "impact_horn", length = 1.5f };
		game.GameOver_CF2 = Make ("GameOverPanel", canvas, false);
		game.LevelComplete_CF2 = Make ("LevelCompletePanel", canvas, false);
		game.PausePanel_CF2 = Make ("PausePanel", canvas, false);
		game.levelCompText = Make<Text> ("LevelCompText", game.LevelComplete_CF2.transform);
		game.notificationText = Make<Text> ("Notification", canvas);
		game.timer = Make<Text> ("Clock", canvas);
		game.RemStation = Make<Text> ("RemainingStations", canvas);
		game.coins = Make<Text> ("Coins", canvas);
		game.s1 = new Sprite { name = "DoorClosed" };
		game.s2 = new Sprite { name = "DoorOpen" };
		game.Door_btn = Make<Button> ("DoorButton", canvas);
		// Button.image looks up an Image on the button's own object, so the sprite changes need
		// this component.
		game.Door_btn.gameObject.AddComponent<Image> ();
		// The door starts unusable; the station stop makes it interactable, which the run waits
		// for.
		game.Door_btn.interactable = false;
		Make<Text> ("Countdown", canvas).gameObject.AddComponent<Timer> ();

		LevelManager levels = Make<LevelManager> ("LevelManager");
		levels.rain_snow = Make ("RainSnow", null, false);
		levels.Levels = new GameObject[12];
		levels.timer = new Vector2[12];
		for (int n = 0; n < 12; n++) {
			levels.Levels [n] = Make ("Level" + (n + 1), levels.transform, false);
			// Integer division groups the levels in fours: index 0 (level 1) gives 4:00, index 1
			// gives 4:15, index 5 (level 6) gives 5:15 and index 11 gives 6:45.
			levels.timer [n] = new Vector2 (4 + n / 4, 15 * (n % 4));
		}
		// Two stations to count, which the HUD shows as "2" at the start.
		Make<StationCounter> ("StationCounter").sCount = 2;
		stations = new StationTriggered[3];
		for (int n = 0; n < stations.Length; n++) {
			stations [n] = Make<StationTriggered> ("Station" + (n + 1));
			// All stations share the level's one door button and notification text.
			stations [n].doorButton = game.Door_btn;
			stations [n].notificationText = game.notificationText;
		}
		truck = Make<Collider> ("Truck");
		// The truck is tagged so the triggers can tell it apart; in the tests, an untagged
		// collider named Rock changes nothing.
		truck.gameObject.tag = "Truck";
		truck.gameObject.AddComponent<CartScript> ();
		water = Make<WaterTriggered> ("Water");
	}
}
