/*
 * Drives the main menu: it restores the saved quality, volume and coin balance in Start, switches
 * between the menu, level-selection, settings and loading panels, and buys locked levels with
 * coins. All settings and the balance live in PlayerPrefs, so the quality handlers, UnlockLevel
 * and the two reward handlers read and write the same "Quality", "Coins", "Level" and
 * "jeepLevelCompleted" keys. Rewarded videos come from Google Mobile Ads first, with Unity Ads as
 * the fallback; a finished ad of either kind adds 50 coins and posts a message on sceneText, which
 * a delayed Invoke clears. Start must run before ShowRewardedVideoAds, because it creates the ad
 * reference and subscribes the reward handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class MenuManager : MonoBehaviour
{
    //Manages Main Menu and its operations
    public GameObject mainMenuPanel, levelSelectionPanel, settingsPanel, LoadingPanel;

    /// <summary>
    /// Volume slider; Start caps it at 1 and loads the saved value, and Update copies its value
    /// into MusicMain every frame.
    /// </summary>
    public Slider Music;

    public AudioSource MusicMain;

    /// <summary>
    /// One toggle per saved quality name; Start switches on the one that matches the stored
    /// "Quality" string, and Good is the fallback.
    /// </summary>
    public Toggle Fasest_Toogle, Fast_Toogle, Good_Toogle, Beautiful_Toogle, Fantastic_Toogle;

    /// <summary>
    /// Assigned in Start, so it is null until this menu's Start has run.
    /// </summary>
    public static MenuManager Instance;

    public static AudioSource bClick;

    bool music;
    bool corutine;

    int qualityLevel;

    /// <summary>
    /// Shared message line for level hints, purchase failures and ad results; OffText and Setoff
    /// both clear it.
    /// </summary>
    public Text sceneText;

    public Text coinText;


    //ADS

    private RewardBasedVideoAd rewardBasedVideo;


    /// <summary>
    /// Ad unit id passed to every LoadAd call in RequestRewardBasedVideo.
    /// </summary>
    public string rewardedAdID;

    private bool AdhasShown;

    int unlockedLevel, level;

    /// <summary>
    /// 1-based level number chosen for purchase; UnlockLevel and CancelLevel index levels with
    /// selectedLevel - 1, so it must be between 1 and levels.Length.
    /// </summary>
    public int selectedLevel;
    /// <summary>
    /// Level entries in order, with level n at index n - 1; each needs a CheckLevel component and
    /// at least one child.
    /// </summary>
    public GameObject[] levels;

    void Start()
    {
        Instance = this; //Singlton Instance

        // Shows the saved balance, or 0 when no "Coins" key exists yet.
        coinText.text = PlayerPrefs.GetInt("Coins", 0).ToString();

        // Time.timeScale is global and survives scene loads; the Invoke delays used for the
        // message timers run on scaled time and would never fire at 0.
        Time.timeScale = 1; //Mandatory

        music = true;
        corutine = false;

        // GetString returns an empty string for a missing key, so this only runs before any
        // control scheme has been saved.
        if (PlayerPrefs.GetString("Controls") == string.Empty)//For fisrt Time
                PlayerPrefs.SetString("Controls", "Arrows"); //Intialize controls with Arrows


        // Maps the saved name to a quality index: Fastest 0, Fast 1, Beautiful 4, Fantastic 5. A
        // missing or unknown value, as well as "Good", falls to the else branch at index 3. The
        // second argument applies expensive changes at once.
        if (PlayerPrefs.GetString("Quality") == "Fastest")
        {
            Fasest_Toogle.isOn = true;
            QualitySettings.SetQualityLevel(0, true);
        }
        else if (PlayerPrefs.GetString("Quality") == "Fast")
        {
            Fast_Toogle.isOn = true;
            QualitySettings.SetQualityLevel(1, true);
        }
        else if (PlayerPrefs.GetString("Quality") == "Beautiful")
        {
            Beautiful_Toogle.isOn = true;
            QualitySettings.SetQualityLevel(4, true);
        }
        else if (PlayerPrefs.GetString("Quality") == "Fantastic")
        {
            Fantastic_Toogle.isOn = true;
            QualitySettings.SetQualityLevel(5, true);
        }
        else
        {
            Good_Toogle.isOn = true;
            QualitySettings.SetQualityLevel(3, true);
        }


        // Keeps volume in the 0 to 1 range of an AudioSource; 0.5 is used until a volume has been
        // saved.
        Music.maxValue = 1f;
        Music.value = PlayerPrefs.GetFloat("Volume", 0.5f);

        // This will prepare the interstitial in the start so that it will be availiable for display in second scene
        GoogleMobileAdsScript.Instance.RequestInterstitial();


        AdhasShown = false;


        // RewardBasedVideoAd is a process-wide singleton, so this field and the unsubscribe in
        // OnDestroy refer to the same object.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        RequestRewardBasedVideo();

        // The Google path reports the reward only through this event; without the subscription a
        // watched video would add no coins.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;

    }
    void Update()
    {
        // On Android the back button maps to Escape, so pressing back on the menu closes the app.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // Volume follows the slider live every frame; it is saved only in CloseSettingPanel.
        MusicMain.volume = Music.value;
    }

    void OnDestroy()
    {
        // The ad singleton outlives this scene object, and a handler left attached would call into
        // a destroyed menu on the next reward.
        RewardBasedVideoAd.Instance.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
    }



    /// <summary>
    /// Toggle callback for one of the five quality levels. Each of the five acts only when called
    /// with true, so a call with false changes nothing. Names and indices must stay in step with
    /// the mapping in Start.
    /// </summary>
    public void fastet(bool value)
    {
        if (value == true)
        {
            PlayerPrefs.SetString("Quality", "Fastest");
            QualitySettings.SetQualityLevel(0, true);
        }
    }

    public void Fast(bool value)
    {
        if (value == true)
        {
            PlayerPrefs.SetString("Quality", "Fast");
            QualitySettings.SetQualityLevel(1, true);
        }
    }

    public void Good(bool value)
    {
        if (value == true)
        {
            PlayerPrefs.SetString("Quality", "Good");
            QualitySettings.SetQualityLevel(3, true);
        }
    }

    public void Beautiful(bool value)
    {
        if (value == true)
        {
            PlayerPrefs.SetString("Quality", "Beautiful");
            QualitySettings.SetQualityLevel(4, true);
        }
    }
    public void Fantastic(bool value)
    {
        if (value == true)
        {
            PlayerPrefs.SetString("Quality", "Fantastic");
            QualitySettings.SetQualityLevel(5, true);
        }
    }
    /// <summary>
    /// Shows only the level-selection panel and explicitly hides the other three, so no earlier
    /// panel stays on top.
    /// </summary>
    public void Play()
    {
        mainMenuPanel.SetActive(false);
        levelSelectionPanel.SetActive(true);
        settingsPanel.SetActive(false);
        LoadingPanel.SetActive(false);
    }

    public void Settings()
    {
        settingsPanel.SetActive(true);
    }



    /// <summary>
    /// Saves the chosen level under "Level", which UnlockLevel reads later; this method loads no
    /// scene itself.
    /// </summary>
    public void PlayLevel(int n)
    {
        levelSelectionPanel.SetActive(false);
        LoadingPanel.SetActive(true);
        PlayerPrefs.SetInt("Level", n);
    }

    /// <summary>
    /// Only flips the Animator bool and leaves the panel active; CloseSettingPanel is the method
    /// that hides the panel and saves the volume.
    /// </summary>
    public void CloseSettings()
    {
        settingsPanel.GetComponent<Animator>().SetBool("PauseMenuOff", true);
    }
    /// <summary>
    /// Each hint is cleared after 3 seconds by an Invoke that names its method as a string, so
    /// renaming OffText breaks the timer without a compile error. Earlier invokes are not
    /// cancelled: if Town runs at 0 s and Snow at 2 s, Snow's text is cleared at 3 s.
    /// </summary>
    public void Town()
    {
        sceneText.text = "1-3 levels are in Town";
        Invoke("OffText", 3f);
    }
    public void Snow()
    {
        sceneText.text = "4-7 levels are in North";
        Invoke("OffText", 3f);
    }
    public void City()
    {
        sceneText.text = "8-12 levels are in City";
        Invoke("OffText", 3f);
    }

    void OffText()
    {
        sceneText.text = string.Empty;
    }
    public void CloseSettingPanel()
    {
        settingsPanel.SetActive(false);
        mainMenuPanel.SetActive(true);

        // MusicMain.volume holds the slider value from the last Update, so this saves what the
        // player heard.
        PlayerPrefs.SetFloat("Volume", MusicMain.volume);

		// Shows the interstitial loaded earlier, then requests the next one so that a later close
		// has an ad ready.
		GoogleMobileAdsScript.Instance.ShowInterstitial ();
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
    }

    // This function will quit the application on button click
    public void Quit()
    {
        Application.Quit();
    }


    /// <summary>
    /// Buys the selected level with coins. Level 2 costs 200, 3 costs 500, 4 costs 800, 5 costs
    /// 1000, 6 costs 1300, 7 costs 1600, 8 costs 2000, 9 costs 2500, 10 costs 3000, 11 costs 3200
    /// and 12 costs 4000. Any other selectedLevel buys nothing but still runs the two lines at the
    /// end.
    /// </summary>
    public void UnlockLevel()
    {

        // jeepLevelCompleted is the progress counter and reads 1 when nothing is saved; level is
        // the value last stored by PlayLevel.
        unlockedLevel = PlayerPrefs.GetInt("jeepLevelCompleted", 1);
        level = PlayerPrefs.GetInt("Level", 1);


        // With no saved key, coins is 50 here.
        int coins = PlayerPrefs.GetInt("Coins", 50);

        if (selectedLevel == 2)
        {
            if (coins >= 200)
            {
                // For example, with 650 coins and selectedLevel 3, the 500 branch deactivates the
                // first child of levels[2] and saves 150 coins.
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 200);

                // Progress only moves forward. If jeepLevelCompleted is 2 and Level is 3, it
                // becomes 4; if it is already above Level, it stays as it is.
                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                // No timer clears this message here; it stays until OffText or Setoff empties
                // sceneText.
                sceneText.text = "Not Enough Coins";

            }




        }
        else if (selectedLevel == 3)
        {

            if (coins >= 500)
            {
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 500);

                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                sceneText.text = "Not Enough Coins";

            }
        }
        else if (selectedLevel == 4)
        {

            if (coins >= 800)
            {
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 800);

                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                sceneText.text = "Not Enough Coins";

            }
        }
        else if (selectedLevel == 5)
        {

            if (coins >= 1000)
            {
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 1000);

                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                sceneText.text = "Not Enough Coins";

            }
        }
        else if (selectedLevel == 6)
        {

            if (coins >= 1300)
            {
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 1300);

                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                sceneText.text = "Not Enough Coins";

            }
        }
        else if (selectedLevel == 7)
        {

            if (coins >= 1600)
            {
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 1600);

                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                sceneText.text = "Not Enough Coins";

            }
        }
        else if (selectedLevel == 8)
        {
            if (coins >= 2000)
            {
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 2000);

                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                sceneText.text = "Not Enough Coins";

            }
        }
        else if (selectedLevel == 9)
        {

            if (coins >= 2500)
            {
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 2500);

                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                sceneText.text = "Not Enough Coins";

            }
        }
        else if (selectedLevel == 10)
        {

            if (coins >= 3000)
            {
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 3000);

                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                sceneText.text = "Not Enough Coins";

            }
        }
        else if (selectedLevel == 11)
        {

            if (coins >= 3200)
            {
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 3200);

                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                sceneText.text = "Not Enough Coins";

            }
        }
        else if (selectedLevel == 12)
        {

            if (coins >= 4000)
            {
                levels[selectedLevel - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 4000);

                if (unlockedLevel <= level)
                {
                    PlayerPrefs.SetInt("jeepLevelCompleted", ++level);
                }
            }
            else
            {
                sceneText.text = "Not Enough Coins";

            }
        }

        // Runs whether or not the purchase succeeded: it refreshes the balance and disables
        // CheckLevel on the chosen entry. A selectedLevel outside 1 to levels.Length throws at the
        // indexing below.
        coinText.text = PlayerPrefs.GetInt("Coins", 50).ToString();
        levels[selectedLevel - 1].GetComponent<CheckLevel>().enabled = false;
    }

    public void CancelLevel()
    {
        // Same index rule as UnlockLevel: selectedLevel must be between 1 and levels.Length.
        levels[selectedLevel - 1].GetComponent<CheckLevel>().enabled = false;
    }

    public void RequestRewardBasedVideo()
    {
        this.rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedAdID);
    }

    public void ShowRewardedVideoAds()
    {
        // Tries the Google ad first and the Unity Ads "rewardedVideo" placement second; if neither
        // is ready, the player gets a message that is cleared after 2 seconds.
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();

            // A loaded rewarded ad can be shown only once, so the next load starts right after
            // Show.
            RequestRewardBasedVideo();
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            // Unity Ads reports the outcome through HandleShowResult instead of the event the
            // Google path uses.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }


        else
        {
            sceneText.text = "Sorry,the ad is not available";

            Invoke("Setoff", 2f);
        }
    }


    void HandleShowResult(ShowResult result)
    {
        // Only a fully watched ad pays; skipped and failed results give nothing.
        switch (result)
        {
            case ShowResult.Finished:
                GiveReward();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    /// <summary>
    /// Both ad paths pay the same 50 coins: this method serves Unity Ads and
    /// HandleRewardBasedVideoRewarded serves Google ads, so a change to the amount must go in both.
    /// For example, a balance of 120 becomes 170.
    /// </summary>
    void GiveReward()
    {
        sceneText.text = "Great, you have been rewarded with 50 coins";
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 50);
        coinText.text = PlayerPrefs.GetInt("Coins", 50).ToString();

        Invoke("Setoff", 2f);
    }
    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        sceneText.text = "Great, you have been rewarded with 50 coins";
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 50);
        coinText.text = PlayerPrefs.GetInt("Coins", 50).ToString();

        Invoke("Setoff", 2f);
    }
    /// <summary>
    /// Called by name through Invoke after ad messages; it clears the message and resets
    /// AdhasShown.
    /// </summary>
    void Setoff()
    {
        sceneText.text = string.Empty;
        AdhasShown = false;
    }
}
