/*
 * Checks a level scene built by Scenes.BuildLevel, and two shop and garage scripts in scenes built
 * by hand, through the stub engine's frames. The tests move time with Engine.Run, send triggers
 * with SendMessage, and read results off the HUD texts, PlayerPrefs, Time.timeScale and the static
 * InterstitialAd.shown counter. They compare that counter with a reading taken just before.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// A level scene, and the two scripts that other scenes carry.
public class LevelTests : Play
{
	// One physics step of the truck standing in a station, then a frame.
	static void Stay (StationTriggered station)
	{
		station.gameObject.SendMessage ("OnTriggerStay", Scenes.truck);
		Engine.Frame ();
	}

	[Theory]
	[InlineData (5, true)]
	[InlineData (6, false)]
	public void LevelSetupFollowsTheSavedLevel (int level, bool rain)
	{
		PlayerPrefs.SetInt ("Level", level);
		// No frame runs after the load, so the setup checked below is expected to be done by the
		// wake that Load performs.
		Engine.Load ("Snow_Scene");
		Timer timer = Object.FindObjectOfType<Timer> ();
		LevelManager manager = Object.FindObjectOfType<LevelManager> ();
		// Level 5 reads timer[4] = (5, 0) and level 6 reads timer[5] = (5, 15).
		Assert.Equal (manager.timer [level - 1].x, timer.minutes);
		Assert.Equal (manager.timer [level - 1].y, timer.seconds);
		Assert.Equal (rain, manager.rain_snow.activeSelf);
		Assert.True (manager.Levels [level - 1].activeSelf);
		// Levels[level] is the next level's object, which must stay hidden.
		Assert.False (manager.Levels [level].activeSelf);
	}

	[Fact]
	public void CountdownBorrowsMinutesAndEndsTheGameOnce ()
	{
		GameManagerScript game = Level (2);
		Timer timer = Object.FindObjectOfType<Timer> ();
		// Level 2 uses timer[1] = (4, 15).
		Assert.Equal ("04:15", timer.CounterText.text);
		Engine.Run (15.1f);
		// 4:15 less 15.1 s leaves 3:59.9, shown as "03:59", so the countdown borrows a minute when
		// the seconds run out.
		Assert.Equal ("03:59", timer.CounterText.text);
		int shown = InterstitialAd.shown;
		// 265.1 s in all is more than the 255 s on the clock, so the countdown stops at zero and
		// ends the game with a single interstitial.
		Engine.Run (250f);
		Assert.Equal ("00:00", timer.CounterText.text);
		Assert.True (game.GameOver_CF2.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (shown + 1, InterstitialAd.shown);
	}

	[Fact]
	public void HudShowsHalfSpeedClockStationsAndCoins ()
	{
		PlayerPrefs.SetInt ("Coins", 75);
		GameManagerScript game = Level (1);
		Engine.Run (10f);
		// 10 s of frames show 5 on the clock, which counts at half the rate of Engine.time.
		Assert.Equal ("5", game.timer.text);
		Assert.Equal ("2", game.RemStation.text);
		Assert.Equal ("75", game.coins.text);
	}

	[Fact]
	public void DoorCyclesClosedOpenClosed ()
	{
		GameManagerScript game = Level (1);
		// Starting closed, three presses show open, closed, open, and each notification text
		// follows the sprite.
		string[] sprites = { "DoorOpen", "DoorClosed", "DoorOpen" };
		foreach (string sprite in sprites) {
			game.Door ();
			Engine.Run (0.1f);
			game.DoorNotification ();
			Assert.Equal (sprite, game.Door_btn.image.sprite.name);
			Assert.Equal (sprite == "DoorOpen" ? "Passenger aboard. Close doors" : "Door Closed.Lets go.", game.notificationText.text);
		}
	}

	[Fact]
	public void FirstStationBoardsAndLaterOnesCount ()
	{
		GameManagerScript game = Level (1);
		StationTriggered first = Scenes.stations [0], next = Scenes.stations [1];
		CartScript.moveSpeed = 1f;
		first.gameObject.SendMessage ("OnTriggerEnter");
		Assert.Equal ("Passenger aboard. Close Door", game.notificationText.text);
		// The braking test takes 0.12 to 0.02 in two stays, so about 0.05 comes off per stay: 20
		// stays bring speed 1 to about zero, and the 21st holds it at 0.
		for (int step = 0; step < 21; step++)
			Stay (first);
		Assert.Equal (0f, CartScript.moveSpeed);
		Stay (first);
		Assert.True (game.Door_btn.interactable);
		Assert.Equal ("Passenger aboard. Close Door", game.notificationText.text);
		// The first station only boards passengers, so the count stays at 2.
		Assert.Equal ("2", game.RemStation.text);
		game.Door ();
		first.gameObject.SendMessage ("OnTriggerExit", Scenes.truck);
		Assert.Equal ("On The Way", game.notificationText.text);
		Assert.False (game.Door_btn.interactable);
		Assert.False (GameManagerScript.doorButtonCheck);
		Engine.Run (3f);
		// Entering slowly gives "Stop": 0.1 drops to 0.05 and then 0, and the third stay counts
		// the station, leaving 1.
		CartScript.moveSpeed = 0.1f;
		next.gameObject.SendMessage ("OnTriggerEnter");
		Assert.Equal ("Stop", game.notificationText.text);
		for (int step = 0; step < 3; step++)
			Stay (next);
		Assert.Equal ("Stopped on station", game.notificationText.text);
		Assert.Equal ("1", game.RemStation.text);
		// An exit by a collider other than the truck is ignored, so a further stay does not count
		// the station a second time.
		next.gameObject.SendMessage ("OnTriggerExit", new GameObject ("Rock").AddComponent<Collider> ());
		Stay (next);
		Assert.Equal ("1", game.RemStation.text);
	}

	[Fact]
	public void BrakingStopsAtZeroAndNotOnceTheDoorIsUsed ()
	{
		Level (1);
		CartScript.moveSpeed = 0.12f;
		Stay (Scenes.stations [0]);
		Stay (Scenes.stations [0]);
		// 0.12 less two steps of 0.05 is 0.02, checked to four places; the third step would pass
		// zero and is held at 0.
		Assert.Equal (0.02f, CartScript.moveSpeed, 4);
		Stay (Scenes.stations [0]);
		Assert.Equal (0f, CartScript.moveSpeed);
		GameManagerScript.Instance.Door ();
		// Once the door has been used, stays no longer brake.
		CartScript.moveSpeed = 0.5f;
		Stay (Scenes.stations [0]);
		Assert.Equal (0.5f, CartScript.moveSpeed);
	}

	[Fact]
	public void LastStationCompletesTheLevelOnce ()
	{
		GameManagerScript game = Level (1);
		// These statics are set by hand to stand for the stations already passed.
		StationTriggered.startOnce = true;
		StationCounter.remStation = 1;
		int shown = InterstitialAd.shown;
		Stay (Scenes.stations [2]);
		Engine.Run (1f);
		Assert.True (game.LevelComplete_CF2.activeSelf);
		Assert.Equal ("You Earned 250 coins", game.levelCompText.text);
		Assert.Equal (250, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (shown + 1, InterstitialAd.shown);
	}

	[Theory]
	[InlineData (1, 60, 250)]
	[InlineData (4, 70, 200)]
	[InlineData (1, 71, 150)]
	[InlineData (2, 60, 300)]
	[InlineData (5, 80, 250)]
	[InlineData (8, 81, 150)]
	[InlineData (3, 70, 400)]
	[InlineData (6, 90, 300)]
	[InlineData (9, 91, 250)]
	[InlineData (7, 90, 400)]
	[InlineData (10, 110, 350)]
	[InlineData (11, 111, 300)]
	[InlineData (12, 90, 500)]
	[InlineData (12, 110, 450)]
	[InlineData (12, 111, 350)]
	[InlineData (13, 60, 0)]
	public void CoinsFollowTheLevelGroupAndRoundedTime (int level, int clock, int coins)
	{
		// Levels above 12 build the level 1 scene, and the level saved just after is what the
		// payout reads.
		GameManagerScript game = Level (level > 12 ? 1 : level);
		PlayerPrefs.SetInt ("Level", level);
		// With 0.5 s frames, clock 60 needs Run(119.5): the frames at t = 0, 0.5 and on up to 119
		// make 239 frames, or 119.5 s. That is 59.75 at half speed, which the test expects the
		// clock to show as 60.
		Engine.step = 0.5f;
		Engine.Run (2 * clock - 0.5f);
		Assert.Equal (clock.ToString (), game.timer.text);
		game.LevelCompleteFunc ();
		Assert.Equal (coins, PlayerPrefs.GetInt ("Coins"));
		// Level 13 pays nothing and leaves the text empty.
		Assert.Equal (coins == 0 ? "" : "You Earned " + coins + " coins", game.levelCompText.text);
	}

	[Fact]
	public void WaterEndsTheGameWithAnInterstitial ()
	{
		GameManagerScript game = Level (1);
		int shown = InterstitialAd.shown;
		// A collider other than the truck doesn't end the game.
		Scenes.water.gameObject.SendMessage ("OnTriggerEnter", new GameObject ("Rock").AddComponent<Collider> ());
		Engine.Run (2.1f);
		Assert.False (game.GameOver_CF2.activeSelf);
		Scenes.water.gameObject.SendMessage ("OnTriggerEnter", Scenes.truck);
		// Game over comes between 1.9 and 2.1 s after the truck enters the water.
		Engine.Run (1.9f);
		Assert.False (game.GameOver_CF2.activeSelf);
		Engine.Run (0.2f);
		Assert.True (game.GameOver_CF2.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (shown + 1, InterstitialAd.shown);
	}

	[Fact]
	public void AReadyUnityAdIsShownInstead ()
	{
		GameManagerScript game = Level (1);
		// A ready Unity Ads video is shown in place of the interstitial; showing it uses up the
		// stub's ready state, so IsReady turns false.
		Advertisement.SetReady (Advertisement.defaultPlacement, ShowResult.Finished);
		int shown = InterstitialAd.shown;
		game.GameOverFunc ();
		Assert.False (Advertisement.IsReady ());
		Assert.Equal (shown, InterstitialAd.shown);
		Assert.True (game.GameOver_CF2.activeSelf);
	}

	[Fact]
	public void PauseAndResume ()
	{
		GameManagerScript game = Level (1);
		int shown = InterstitialAd.shown;
		game.Pause ();
		Assert.Equal (0, Time.timeScale);
		Assert.True (game.PausePanel_CF2.activeSelf);
		Assert.Equal (shown + 1, InterstitialAd.shown);
		game.Resume ();
		Assert.Equal (1, Time.timeScale);
		Assert.False (game.PausePanel_CF2.activeSelf);
	}

	[Fact]
	public void RestartReloadsTheScene ()
	{
		GameManagerScript game = Level (4, "Snow_Scene");
		game.Pause ();
		game.Restart ();
		// The stub's LoadScene only marks the scene as pending, so the reload happens at the end
		// of a frame.
		Engine.Frame ();
		Engine.Frame ();
		Assert.Equal ("Snow_Scene", Engine.activeScene);
		Assert.NotSame (game, GameManagerScript.Instance);
		// Restart sets time back to normal after the pause had set it to 0.
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void RateUsOpensTheStorePage ()
	{
		Level (1).RateUs ();
		Assert.StartsWith ("https://play.google.com/store/apps/details?id=", Application.lastURL);
	}

	[Fact]
	public void HornPlaysAtHalfVolumeAndDoesNotStack ()
	{
		GameManagerScript game = Level (1);
		AudioSource source = game.GetComponent<AudioSource> ();
		game.Horn ();
		Assert.Same (game.impact_horn, source.lastPlayed);
		Assert.Equal (0.5f, source.lastVolumeScale);
		// Clearing the last clip shows whether the next Horn call plays.
		source.lastPlayed = null;
		Engine.Run (1f);
		game.Horn ();
		// 1 s into the 1.5 s clip the source is still playing, so the horn is not played again.
		Assert.Null (source.lastPlayed);
		Engine.Run (1f);
		game.Horn ();
		Assert.Same (game.impact_horn, source.lastPlayed);
	}

	[Fact]
	public void VehicleTurnsTwoDegreesAFrame ()
	{
		RotateVehicle vehicle = null;
		// The test's own builder replaces the scene builder, so the name "Garage" only labels the
		// load.
		Engine.buildScene = name => vehicle = new GameObject ("Vehicle").AddComponent<RotateVehicle> ();
		Engine.Load ("Garage");
		Engine.Frame ();
		Engine.Frame ();
		// Two Updates at 2 degrees each.
		Assert.Equal (4f, vehicle.transform.eulerAngles.y);
	}

	[Theory]
	[InlineData ("Unlocked", false)]
	[InlineData ("locked", true)]
	public void UnlockedWeaponsLoseTheirOverlay (string saved, bool locked)
	{
		// The saved key is the name of the overlay's parent object.
		PlayerPrefs.SetString ("Rifle", saved);
		UnlockWeapons overlay = null;
		Engine.buildScene = name => {
			GameObject weapon = new GameObject ("Rifle");
			overlay = new GameObject ("Overlay").AddComponent<UnlockWeapons> ();
			overlay.transform.parent = weapon.transform;
			overlay.gameObject.AddComponent<Image> ();
			overlay.select = new GameObject ("Select");
			overlay.select.AddComponent<Image> ().enabled = false;
			overlay.weaponMoney = new GameObject ("Price");
		};
		Engine.Load ("Shop");
		Engine.Frame ();
		Assert.Equal (locked, overlay.GetComponent<Image> ().enabled);
		Assert.Equal (!locked, overlay.select.GetComponent<Image> ().enabled);
		Assert.Equal (locked, overlay.weaponMoney.activeSelf);
		// With "Unlocked" saved, no active UnlockWeapons is left to find; with "locked" saved,
		// everything stays as built.
		Assert.Equal (locked, Object.FindObjectOfType<UnlockWeapons> () != null);
	}
}
