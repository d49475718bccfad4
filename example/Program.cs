/*
 * Plays one scripted run through the stubbed engine. It registers the scene builders, loads the
 * menu and clicks through to level 1, then waits out the loading frames. Next it drives the truck
 * through each station, logging the visible state after each step. Objects are reached through
 * statics that the scene builders and scripts fill in (Scenes.menu, Scenes.stations,
 * GameManagerScript.Instance), so each read comes after the frame that builds or starts its
 * objects.
 */
using System;
using UnityEngine;

// The start: does the engine's part for one play of level 1, from the main menu to the level's end,
// and prints what the player sees.
public static class Program
{
	static void Say (string what)
	{
		// Engine.time is right-aligned in six characters with two decimals, so 12.5 s prints as "[
		// 12.50s]".
		Console.WriteLine ("[{0,6:0.00}s] {1}", Engine.time, what);
	}

	public static void Main ()
	{
		Scenes.Register ();
		Engine.Load ("MainMenu");
		// One frame runs Start and then Update on the menu's behaviours before anything is read.
		Engine.Frame ();
		MenuManager menu = Scenes.menu;
		Say ("Main menu open: coins " + menu.coinText.text + ", controls " + PlayerPrefs.GetString ("Controls") + ", quality level " + QualitySettings.GetQualityLevel ());
		menu.Play ();
		Engine.Frame ();
		Say ("Play: level picker open " + menu.levelSelectionPanel.activeSelf + ", level 1 lock shown " + menu.levels [0].transform.GetChild (0).gameObject.activeSelf + ", level 2 lock shown " + menu.levels [1].transform.GetChild (0).gameObject.activeSelf);
		// Enabling the button's CheckLevel stands in for clicking level 1: the stub's enabled
		// setter calls OnEnable at once when the behaviour is awake and its object active.
		menu.levels [0].GetComponent<CheckLevel> ().enabled = true;
		Say ("Level 1 clicked: loading panel open " + menu.LoadingPanel.activeSelf);
		Loadiing loading = menu.LoadingPanel.GetComponent<Loadiing> ();
		// The scene changes only at the end of a frame, when the pending load runs. Every 25th
		// frame (0.5 s at the default 0.02 s step) prints the loading text while the menu is still
		// the active scene.
		for (int frame = 0; Engine.activeScene == "MainMenu"; frame++) {
			Engine.Frame ();
			if (frame % 25 == 0 && Engine.activeScene == "MainMenu")
				Say ("Loading " + loading.loadTxt.text);
		}
		Say ("Scene loaded: " + Engine.activeScene);

		// This frame runs Start on the new scene's behaviours before the HUD is read.
		Engine.Frame ();
		GameManagerScript game = GameManagerScript.Instance;
		Timer countdown = UnityEngine.Object.FindObjectOfType<Timer> ();
		string coinsBefore = game.coins.text;
		Say ("Level " + PlayerPrefs.GetInt ("Level") + ": countdown " + countdown.CounterText.text + ", stations left " + game.RemStation.text + ", coins " + coinsBefore);
		foreach (StationTriggered station in Scenes.stations) {
			CartScript.moveSpeed = 1f;
			Engine.Run (5f);
			station.gameObject.SendMessage ("OnTriggerEnter");
			Say ("Into " + station.name + ": \"" + game.notificationText.text + "\"");
			// Stays are sent one per frame until the station makes the door button usable.
			while (!game.Door_btn.interactable) {
				station.gameObject.SendMessage ("OnTriggerStay", Scenes.truck);
				Engine.Frame ();
			}
			Engine.Frame ();
			Say ("Stopped (speed " + CartScript.moveSpeed + "): \"" + game.notificationText.text + "\", stations left " + game.RemStation.text + ", clock " + game.timer.text + ", countdown " + countdown.CounterText.text);
			// A stop that completes the level ends the loop, so the door presses and exit are
			// skipped.
			if (game.LevelComplete_CF2.activeSelf)
				break;
			// Two presses open and then close the door, with 0.1 s of frames before each
			// notification, as the door test does.
			for (int press = 0; press < 2; press++) {
				game.Door ();
				Engine.Run (0.1f);
				game.DoorNotification ();
				Say ("Door pressed: button shows " + game.Door_btn.image.sprite.name + ", \"" + game.notificationText.text + "\"");
			}
			CartScript.moveSpeed = 1f;
			station.gameObject.SendMessage ("OnTriggerExit", Scenes.truck);
			Say ("Leaving: \"" + game.notificationText.text + "\"");
		}
		Say ("Level complete panel open " + game.LevelComplete_CF2.activeSelf + ": \"" + game.levelCompText.text + "\", coins " + coinsBefore + " -> " + game.coins.text);
	}
}
