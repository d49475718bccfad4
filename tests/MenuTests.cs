/*
 * Tests the main menu against saved player settings, ad rewards, level unlocking and scene
 * loading. Each test loads the MainMenu scene through the base class's Menu helper, which builds
 * the scene and runs one frame. It then calls menu handlers directly or through reflection with
 * Call, and advances simulated time with Engine.Frame or Engine.Run. Settings are written to
 * PlayerPrefs before the scene loads so that the start code reads them. The ad counter
 * InterstitialAd.shown is read before an action and compared afterwards.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The MainMenu scene and its loading screen.
public class MenuTests : Play
{
	/// <summary>
	/// Levels are zero-based, so level 3 is levels[2]; the button's first child is the object whose
	/// active state the tests read as locked.
	/// </summary>
	static GameObject Lock (MenuManager menu, int level)
	{
		return menu.levels [level - 1].transform.GetChild (0).gameObject;
	}

	[Fact]
	public void MenuOpensWithTheSavedSettingsAndAsksForAds ()
	{
		// These are written before Menu() so that the menu's start code picks them up.
		PlayerPrefs.SetInt ("Coins", 120);
		PlayerPrefs.SetString ("Controls", "Tilt");
		PlayerPrefs.SetFloat ("Volume", 0.8f);
		MenuManager menu = Menu ();
		Assert.Equal ("120", menu.coinText.text);
		Assert.Equal (0.8f, menu.Music.value);
		Assert.True (Scenes.mainMenu.Tilt_Toggle.isOn);
		Assert.False (Scenes.mainMenu.Arrow_Toggle.isOn);
		int shown = InterstitialAd.shown;
		GoogleMobileAdsScript.Instance.ShowInterstitial ();
		Assert.Equal (shown + 1, InterstitialAd.shown);
		// A loaded Google rewarded video pays 50 coins when shown, so 120 becomes 170.
		RewardBasedVideoAd.Instance.SetLoaded (new Reward ());
		RewardBasedVideoAd.Instance.Show ();
		Assert.Equal ("170", menu.coinText.text);
	}

	[Fact]
	public void FirstStartUsesTheDefaultsAndAnUnknownQualityIsGood ()
	{
		// "Ultra" is not one of the saved quality names, and preset 5 is set beforehand, so the
		// expected level 3 can only come from the menu's fallback.
		PlayerPrefs.SetString ("Quality", "Ultra");
		QualitySettings.SetQualityLevel (5, true);
		MenuManager menu = Menu ();
		Assert.Equal ("0", menu.coinText.text);
		Assert.Equal (0.5f, menu.Music.value);
		// On a first start the menu itself writes "Arrows" as the control scheme.
		Assert.Equal ("Arrows", PlayerPrefs.GetString ("Controls"));
		Assert.True (Scenes.mainMenu.Arrow_Toggle.isOn);
		Assert.True (menu.Good_Toogle.isOn);
		Assert.Equal (3, QualitySettings.GetQualityLevel ());
	}

	[Fact]
	public void MusicFollowsTheSlider ()
	{
		MenuManager menu = Menu ();
		menu.Music.value = 0.3f;
		// The audio source picks up the slider value only after a frame runs.
		Engine.Frame ();
		Assert.Equal (0.3f, menu.MusicMain.volume);
	}

	[Fact]
	public void SettingsOpenAndCloseWithAnInterstitial ()
	{
		MenuManager menu = Menu ();
		menu.Settings ();
		Assert.True (menu.settingsPanel.activeSelf);
		menu.CloseSettings ();
		// CloseSettings only sets the animator flag; CloseSettingPanel is what hides the panel.
		Assert.True (menu.settingsPanel.GetComponent<Animator> ().GetBool ("PauseMenuOff"));
		// The volume is changed before CloseSettingPanel so the test can check that closing saves
		// it.
		menu.Music.value = 0.25f;
		Engine.Frame ();
		int shown = InterstitialAd.shown;
		menu.CloseSettingPanel ();
		Assert.False (menu.settingsPanel.activeSelf);
		Assert.True (menu.mainMenuPanel.activeSelf);
		Assert.Equal (0.25f, PlayerPrefs.GetFloat ("Volume"));
		Scenes.mainMenu.Settings ();
		Assert.False (menu.mainMenuPanel.activeSelf);
		Scenes.mainMenu.CloseSettingPanel ();
		Assert.True (menu.mainMenuPanel.activeSelf);
		// The snapshot was taken after the first open, so the two later panel actions, one through
		// each script, account for the two interstitials.
		Assert.Equal (shown + 2, InterstitialAd.shown);
	}

	/// <summary>
	/// Handler and field names are used exactly as the scripts spell them, since reflection looks
	/// them up by name.
	/// </summary>
	[Theory]
	[InlineData ("fastet", "Fastest", 0, "Fasest_Toogle")]
	[InlineData ("Fast", "Fast", 1, "Fast_Toogle")]
	[InlineData ("Good", "Good", 3, "Good_Toogle")]
	[InlineData ("Beautiful", "Beautiful", 4, "Beautiful_Toogle")]
	[InlineData ("Fantastic", "Fantastic", 5, "Fantastic_Toogle")]
	public void QualityIsSavedAndRestored (string handler, string name, int level, string toggle)
	{
		// Both scripts get the same handler, and the state is reset on each pass so the two runs
		// are independent.
		foreach (MonoBehaviour script in new MonoBehaviour[] { Menu (), Scenes.mainMenu }) {
			PlayerPrefs.SetString ("Quality", "");
			QualitySettings.SetQualityLevel (2, true);
			// A toggle turning off must leave both the saved name and the quality level as they
			// were.
			Call (script, handler, false);
			Assert.Equal ("", PlayerPrefs.GetString ("Quality"));
			Assert.Equal (2, QualitySettings.GetQualityLevel ());
			Call (script, handler, true);
			Assert.Equal (name, PlayerPrefs.GetString ("Quality"));
			Assert.Equal (level, QualitySettings.GetQualityLevel ());
		}
		// The level is set to 2 before reloading, so reaching the expected level proves the menu
		// restored it from PlayerPrefs.
		QualitySettings.SetQualityLevel (2, true);
		MenuManager menu = Menu ();
		Assert.Equal (level, QualitySettings.GetQualityLevel ());
		Assert.True (((Toggle)typeof (MenuManager).GetField (toggle).GetValue (menu)).isOn);
	}

	[Theory]
	[InlineData ("TiltA", "Controls", "Tilt")]
	[InlineData ("Steering", "Controls", "Steering")]
	[InlineData ("Arrows", "Controls", "Arrows")]
	[InlineData ("AutomaticGear", "Gearbox", "Automatic")]
	[InlineData ("ManualGear", "Gearbox", "Manual")]
	public void ControlsAndGearboxAreSaved (string handler, string key, string value)
	{
		// The scene is loaded only so that Scenes.mainMenu exists; the returned menu is not
		// needed.
		Menu ();
		// "none" is a marker showing that the false call writes nothing.
		PlayerPrefs.SetString (key, "none");
		Call (Scenes.mainMenu, handler, false);
		Assert.Equal ("none", PlayerPrefs.GetString (key));
		Call (Scenes.mainMenu, handler, true);
		Assert.Equal (value, PlayerPrefs.GetString (key));
	}

	[Fact]
	public void PlayOpensTheLevelPicker ()
	{
		MenuManager menu = Menu ();
		menu.Play ();
		Assert.True (menu.levelSelectionPanel.activeSelf);
		Assert.False (menu.mainMenuPanel.activeSelf);
		// Reloading gives the second check fresh panels.
		menu = Menu ();
		Scenes.mainMenu.Play ();
		Assert.True (menu.levelSelectionPanel.activeSelf);
		Assert.False (menu.mainMenuPanel.activeSelf);
	}

	[Fact]
	public void LevelPickerPlaysUnlockedLevelsAndAsksForLockedOnes ()
	{
		// A progress value of 2 leaves levels 1 and 2 open and level 3 locked.
		PlayerPrefs.SetInt ("jeepLevelCompleted", 2);
		MenuManager menu = Menu ();
		menu.Play ();
		Engine.Frame ();
		Assert.False (Lock (menu, 2).activeSelf);
		Assert.True (Lock (menu, 3).activeSelf);
		// Enabling CheckLevel stands in for clicking the button; a locked level opens the check
		// panel and records selectedLevel as index 2 + 1 = 3.
		menu.levels [2].GetComponent<CheckLevel> ().enabled = true;
		Assert.True (menu.levels [2].GetComponent<CheckLevel> ().levelCheckPanel.activeSelf);
		Assert.Equal (3, menu.selectedLevel);
		Assert.False (menu.LoadingPanel.activeSelf);
		// An open level saves its number and shows the loading panel in place of the picker.
		menu.levels [1].GetComponent<CheckLevel> ().enabled = true;
		Assert.Equal (2, PlayerPrefs.GetInt ("Level"));
		Assert.True (menu.LoadingPanel.activeSelf);
		Assert.False (menu.levelSelectionPanel.activeSelf);
		Scenes.mainMenu.StartLevelNo (5);
		Assert.Equal (5, PlayerPrefs.GetInt ("Level"));
	}

	[Theory]
	[InlineData (2, 200)]
	[InlineData (3, 500)]
	[InlineData (4, 800)]
	[InlineData (5, 1000)]
	[InlineData (6, 1300)]
	[InlineData (7, 1600)]
	[InlineData (8, 2000)]
	[InlineData (9, 2500)]
	[InlineData (10, 3000)]
	[InlineData (11, 3200)]
	[InlineData (12, 4000)]
	public void UnlockingALevelCostsItsPrice (int level, int price)
	{
		// One coin short of the price, so the purchase must be refused without changing anything.
		PlayerPrefs.SetInt ("Coins", price - 1);
		MenuManager menu = Menu ();
		menu.Play ();
		Engine.Frame ();
		CheckLevel check = menu.levels [level - 1].GetComponent<CheckLevel> ();
		check.enabled = true;
		menu.UnlockLevel ();
		Assert.Equal ("Not Enough Coins", menu.sceneText.text);
		Assert.Equal ((price - 1).ToString (), menu.coinText.text);
		Assert.True (Lock (menu, level).activeSelf);
		Assert.False (check.enabled);
		// With the price plus 5, for example 205 coins for a level costing 200, 5 coins remain
		// after the unlock.
		PlayerPrefs.SetInt ("Coins", price + 5);
		check.enabled = true;
		menu.UnlockLevel ();
		Assert.False (Lock (menu, level).activeSelf);
		Assert.Equal ("5", menu.coinText.text);
		Assert.False (check.enabled);
	}

	[Fact]
	public void UnlockRaisesProgressOnlyWhileItIsNotAboveLevel ()
	{
		// Buying level 4 (levels[3]) while progress is 3 raises the progress to 4.
		PlayerPrefs.SetInt ("Coins", 1000);
		PlayerPrefs.SetInt ("Level", 3);
		PlayerPrefs.SetInt ("jeepLevelCompleted", 3);
		MenuManager menu = Menu ();
		menu.Play ();
		Engine.Frame ();
		menu.levels [3].GetComponent<CheckLevel> ().enabled = true;
		menu.UnlockLevel ();
		Assert.Equal (4, PlayerPrefs.GetInt ("jeepLevelCompleted"));
		menu.levels [4].GetComponent<CheckLevel> ().enabled = true;
		menu.CancelLevel ();
		Assert.False (menu.levels [4].GetComponent<CheckLevel> ().enabled);
		// A progress of 6 is already above level 2, so unlocking level 2 must leave it at 6.
		PlayerPrefs.SetInt ("jeepLevelCompleted", 6);
		menu.levels [1].GetComponent<CheckLevel> ().enabled = true;
		menu.UnlockLevel ();
		Assert.Equal (6, PlayerPrefs.GetInt ("jeepLevelCompleted"));
	}

	[Fact]
	public void SceneHintsShowAndClear ()
	{
		MenuManager menu = Menu ();
		menu.Snow ();
		Assert.Equal ("4-7 levels are in North", menu.sceneText.text);
		menu.City ();
		Assert.Equal ("8-12 levels are in City", menu.sceneText.text);
		// Waiting past the City hint's lifetime means the Town hint's timer starts fresh. The 2.9
		// and 0.2 steps that follow show the hint clears between 2.9 and 3.1 seconds.
		Engine.Run (3.1f);
		menu.Town ();
		Assert.Equal ("1-3 levels are in Town", menu.sceneText.text);
		Engine.Run (2.9f);
		Assert.Equal ("1-3 levels are in Town", menu.sceneText.text);
		Engine.Run (0.2f);
		Assert.Equal ("", menu.sceneText.text);
	}

	[Fact]
	public void AGoogleRewardedVideoPays50 ()
	{
		PlayerPrefs.SetInt ("Coins", 10);
		// The menu is loaded twice, and the test checks the instance from the second load.
		Menu ();
		MenuManager menu = Menu ();
		RewardBasedVideoAd.Instance.SetLoaded (new Reward ());
		// Both networks are ready, but only Google pays: 10 becomes 60, and the Unity ad stays
		// ready.
		Advertisement.SetReady ("rewardedVideo", ShowResult.Finished);
		menu.ShowRewardedVideoAds ();
		Assert.Equal ("60", menu.coinText.text);
		Assert.Equal ("Great, you have been rewarded with 50 coins", menu.sceneText.text);
		Assert.True (Advertisement.IsReady ("rewardedVideo"));
		// The reward message clears after about two seconds.
		Engine.Run (2.1f);
		Assert.Equal ("", menu.sceneText.text);
	}

	[Theory]
	[InlineData (ShowResult.Finished, 60)]
	[InlineData (ShowResult.Skipped, 10)]
	public void AUnityAdsVideoPaysOnlyWhenFinished (ShowResult result, int coins)
	{
		PlayerPrefs.SetInt ("Coins", 10);
		MenuManager menu = Menu ();
		// Only the Unity ad is ready, so a finished video gives 10 + 50 = 60 while a skipped one
		// leaves 10, and the ad is used up either way.
		Advertisement.SetReady ("rewardedVideo", result);
		menu.ShowRewardedVideoAds ();
		Assert.Equal (coins, PlayerPrefs.GetInt ("Coins"));
		Assert.False (Advertisement.IsReady ("rewardedVideo"));
	}

	[Fact]
	public void WithNoAdReadyNothingIsPaid ()
	{
		MenuManager menu = Menu ();
		// With no ad ready, only the apology text appears and no coins are added.
		menu.ShowRewardedVideoAds ();
		Assert.Equal ("Sorry,the ad is not available", menu.sceneText.text);
		Assert.Equal ("0", menu.coinText.text);
		Engine.Run (2.1f);
		Assert.Equal ("", menu.sceneText.text);
	}

	[Fact]
	public void QuitButtonsAndEscapeQuit ()
	{
		MenuManager menu = Menu ();
		// A frame without a key press must not quit.
		Engine.Frame ();
		Assert.False (Application.quitCalled);
		Engine.Press (KeyCode.Escape);
		Engine.Frame ();
		Assert.True (Application.quitCalled);
		// The flag is reset so that each later check proves its own call.
		Application.quitCalled = false;
		menu.Quit ();
		Assert.True (Application.quitCalled);
		Application.quitCalled = false;
		Scenes.mainMenu.Quit ();
		Assert.True (Application.quitCalled);
	}

	[Fact]
	public void NextComesBackToTheLevelPickerAndMainMenuToTheMainPanel ()
	{
		GameManagerScript game = Level (1);
		game.Pause ();
		game.Next ();
		Assert.Equal (1, Time.timeScale);
		// With the 0.02 step, 0.04 seconds is two frames, enough for the scene switch.
		Engine.Run (0.04f);
		Assert.Equal ("MainMenu", Engine.activeScene);
		// Scenes.menu now refers to the newly loaded menu, which opens on the level picker.
		Assert.True (Scenes.menu.levelSelectionPanel.activeSelf);
		Assert.False (Scenes.menu.mainMenuPanel.activeSelf);
		game = Level (1);
		game.Pause ();
		game.MainMenu ();
		Assert.Equal (1, Time.timeScale);
		Engine.Run (0.04f);
		Assert.False (Scenes.menu.levelSelectionPanel.activeSelf);
		Assert.True (Scenes.menu.mainMenuPanel.activeSelf);
	}

	[Theory]
	[InlineData (3, "City_Scene")]
	[InlineData (4, "Snow_Scene")]
	[InlineData (12, "City_Scene2")]
	[InlineData (13, "MainMenu")]
	public void LoadingPicksTheLevelsScene (int level, string scene)
	{
		// Levels 3, 4 and 12 map to their scenes, and 13 has no level scene, so it falls back to
		// MainMenu.
		Menu ();
		int shown = InterstitialAd.shown;
		Scenes.mainMenu.StartLevelNo (level);
		Loadiing loading = Scenes.menu.LoadingPanel.GetComponent<Loadiing> ();
		Engine.Frame ();
		// After a single frame the loading text already shows 2%.
		Assert.Equal ("2%", loading.loadTxt.text);
		Engine.Run (5f);
		Assert.Equal (scene, Engine.activeScene);
		Assert.Equal (shown + 1, InterstitialAd.shown);
	}
}
