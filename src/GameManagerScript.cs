/*
 * Runs the in-level HUD and the end-of-level flow. Update advances a half-speed clock, refreshes
 * the timer, remaining-station and coin texts, and maps DoorCounter to the door button sprite and
 * to the static checkBool that DoorNotification reads. GameOverFunc, LevelCompleteFunc and Pause
 * freeze play by setting Time.timeScale to 0. Restart, MainMenu, Next and Resume set it back to 1
 * before the scene changes or play resumes. LevelCompleteFunc pays coins into PlayerPrefs based on
 * the level number and the clock. Instance is assigned in Start, so other scripts can reach it
 * only after that.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameManagerScript : MonoBehaviour
{
    public GameObject GameOver_CF2;
    public GameObject LevelComplete_CF2;
    public GameObject PausePanel_CF2;
    public static GameManagerScript Instance;
	/// <summary>
	/// Counts door button presses; Update maps 0 to sprite s1 and 1 to sprite s2, and resets any
	/// value above 1 to 0.
	/// </summary>
	int DoorCounter;
	public Sprite s1;
	public Sprite s2;
	public Button Door_btn;
	public static bool doorButtonCheck;
	int unlockedLevel;
	int level;
	int lvl;
	bool once;
	public GameObject CF2Canvas;
	public GameObject CF2GamePad;
	public static bool checkBool;
	public Text notificationText;
	public Text timer;
	public Text RemStation;
	public Text coins;
	/// <summary>
	/// Advances at half the rate of scaled time, so 10 seconds of play show as 5; it stops while
	/// Time.timeScale is 0.
	/// </summary>
	float time;
	public Text levelCompText;
    AudioSource hornAudioSource;
    public AudioClip impact_horn;
    // Use this for initialization
    void Start() {
		checkBool = false;
		doorButtonCheck = false;
		hornAudioSource = GetComponent<AudioSource> ();
		time = 0;
		DoorCounter = 0;
		Instance = this;
		unlockedLevel = PlayerPrefs.GetInt ("jeepLevelCompleted", 1);
		level = PlayerPrefs.GetInt("Level", 1);

        GoogleMobileAdsScript.Instance.RequestInterstitial ();
		
	}
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime*0.5f;
		timer.text = Mathf.RoundToInt (time).ToString ();
		RemStation.text = StationCounter.remStation.ToString ();

		coins.text = PlayerPrefs.GetInt ("Coins",0).ToString ();

		if (DoorCounter == 0) {
			Door_btn.image.sprite = s1;
			checkBool = false;
		}
      else  if (DoorCounter == 1) {
			Door_btn.image.sprite = s2;
			checkBool = true;
		}
        // Two presses leave DoorCounter at 2, which neither branch above matches; it is reset
        // here, and the s1 sprite is applied on the next frame.
        if (DoorCounter > 1)
        {
            DoorCounter = 0;
        }

	}

	public void GameOverFunc()
	{
		Time.timeScale = 0;
		GameOver_CF2.gameObject.SetActive(true);

        // Unity Ads takes priority; the Google interstitial is shown, and a new one requested,
        // only when Unity Ads has nothing ready.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
			GoogleMobileAdsScript.Instance.ShowInterstitial ();

			GoogleMobileAdsScript.Instance.RequestInterstitial ();
        }

	}

    public void LevelCompleteFunc (){
		Time.timeScale = 0;
		// Level is read with a default of 0, so a missing key or a level outside the listed groups
		// awards no coins, yet the panel and ads still show. Example: level 2 with time 72.4
		// rounds to 72, falls in the 61 to 80 band and pays 250.
		if (PlayerPrefs.GetInt ("Level") == 1 || PlayerPrefs.GetInt ("Level") == 4)
		{
			if (Mathf.RoundToInt (time) <= 60) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 250);
				levelCompText.text = "You Earned 250 coins";
			} else if (Mathf.RoundToInt (time) > 60 && Mathf.RoundToInt(time) <= 70) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 200);
				levelCompText.text = "You Earned 200 coins";
			}
			else if (Mathf.RoundToInt (time) > 70) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 150);
				levelCompText.text = "You Earned 150 coins";
			}	
		}

		else if (PlayerPrefs.GetInt ("Level") == 2 || PlayerPrefs.GetInt ("Level") == 5 || PlayerPrefs.GetInt ("Level") == 8 ) {
			
			if (Mathf.RoundToInt (time) <= 60) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 300);
				levelCompText.text = "You Earned 300 coins";
			} else if (Mathf.RoundToInt (time) > 60 && Mathf.RoundToInt(time) <= 80) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 250);
				levelCompText.text = "You Earned 250 coins";
			}
			else if (Mathf.RoundToInt (time) > 80) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 150);
				levelCompText.text = "You Earned 150 coins";
			}	
		}
		else if (PlayerPrefs.GetInt ("Level") == 3  || PlayerPrefs.GetInt ("Level") == 6 || PlayerPrefs.GetInt ("Level") == 9 ) {
			
			if (Mathf.RoundToInt (time) <= 70) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 400);
				levelCompText.text = "You Earned 400 coins";
			} else if (Mathf.RoundToInt (time) > 70 && Mathf.RoundToInt(time) <= 90) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 300);
				levelCompText.text = "You Earned 300 coins";
			}
			else if (Mathf.RoundToInt (time) > 90) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 250);
				levelCompText.text = "You Earned 250 coins";
			}	
		}

		else if (PlayerPrefs.GetInt ("Level") == 7  || PlayerPrefs.GetInt ("Level") == 10 || PlayerPrefs.GetInt ("Level") == 11 ) {

			if (Mathf.RoundToInt (time) <= 90) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 400);
				levelCompText.text = "You Earned 400 coins";
			} else if (Mathf.RoundToInt (time) > 90 && Mathf.RoundToInt(time) <= 110) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 350);
				levelCompText.text = "You Earned 350 coins";
			}
			else if (Mathf.RoundToInt (time) > 110) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 300);
				levelCompText.text = "You Earned 300 coins";
			}	
		}
		else if (PlayerPrefs.GetInt ("Level") == 11  || PlayerPrefs.GetInt ("Level") == 12  ) {

			if (Mathf.RoundToInt (time) <= 90) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 500);
				levelCompText.text = "You Earned 500 coins";
			} else if (Mathf.RoundToInt (time) > 90 && Mathf.RoundToInt(time) <= 110) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 450);
				levelCompText.text = "You Earned 450 coins";
			}
			else if (Mathf.RoundToInt (time) > 110) {
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 350);
				levelCompText.text = "You Earned 350 coins";
			}	
		}
        LevelComplete_CF2.SetActive(true);
		ShowAds ();
		print ("Level Complete");

    }

    
    public void Restart()
    {
		// Time.timeScale persists across scene loads, so it is reset to 1 before the current scene
		// is reloaded by build index.
		Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void MainMenu()
    {
		Time.timeScale = 1f;
		MainMenuScript.LevelPanelOn = false;
        SceneManager.LoadScene("MainMenu");
    }

    public void Next()
    {
		Time.timeScale = 1f;
		// Tells MainMenuScript.Start to open the level panel instead of the main menu panel.
		MainMenuScript.LevelPanelOn = true;
        SceneManager.LoadScene("MainMenu");
    }

	public void RateUs()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.trainsim.game&hl=en");
	}

	public void Pause ()
	{
		Time.timeScale = 0;
		PausePanel_CF2.gameObject.SetActive (true);
		ShowAds ();
	}
	public void Door(){
		doorButtonCheck = true;
		DoorCounter ++;
	}
	public void DoorNotification(){
		if (checkBool) {
			notificationText.text = "Passenger aboard. Close doors";
		} else {
			notificationText.text = "Door Closed.Lets go.";
		}
	}

	public void Resume(){
		Time.timeScale = 1f;
		PausePanel_CF2.gameObject.SetActive (false);
	}

    public void Horn()
    {
     // Skips the horn while the source is still playing, so repeated taps don't stack clips.
     if (!hornAudioSource.isPlaying)
            {
                hornAudioSource.PlayOneShot(impact_horn, 0.5f);
            }
    }
	void ShowAds(){
			// A fresh interstitial is requested right after showing, so the next call has one
			// ready to show.
			GoogleMobileAdsScript.Instance.ShowInterstitial ();
				GoogleMobileAdsScript.Instance.RequestInterstitial ();

	}
}
