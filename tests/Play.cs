using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts as a new player would: nothing saved, no ad ready, time running, and scenes built
// by the start's own scene code.
public abstract class Play
{
	protected Play ()
	{
		PlayerPrefs.DeleteAll ();
		Advertisement.Reset ();
		RewardBasedVideoAd.Reset ();
		Application.quitCalled = false;
		Time.timeScale = 1;
		Engine.step = 0.02f;
		MainMenuScript.LevelPanelOn = false;
		CartScript.moveSpeed = 0;
		Scenes.Register ();
	}

	protected static MenuManager Menu ()
	{
		Engine.Load ("MainMenu");
		Engine.Frame ();
		return Scenes.menu;
	}

	protected static GameManagerScript Level (int level, string scene = "City_Scene")
	{
		PlayerPrefs.SetInt ("Level", level);
		Engine.Load (scene);
		Engine.Frame ();
		return GameManagerScript.Instance;
	}

	protected static void Call (object script, string handler, bool value)
	{
		script.GetType ().GetMethod (handler).Invoke (script, new object[] { value });
	}
}
