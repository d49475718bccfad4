/*
 * Drives the main menu and stores player settings in PlayerPrefs. Start restores the volume,
 * control scheme and quality toggles from saved values. It opens the level panel directly when the
 * static LevelPanelOn was set by the in-game Next button. Toggle handlers write the Controls,
 * Gearbox and Quality keys, and the quality handlers also apply the matching QualitySettings
 * index. StartLevelNo saves the Level key that the loading screen and level scripts read, then
 * shows the loading panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{


    public GameObject SettingPanel;
    public GameObject LevelPanel;
    public GameObject MainMenuPanel;
	public GameObject loadingPanel;
	public Slider Music;
	public AudioSource MusicMain;
	public Toggle Steering_Toggle;
	public Toggle Tilt_Toggle;
	public Toggle Arrow_Toggle;
	public Toggle Automatic_Toggle;
	public Toggle manual_Toggle;
	public Toggle Fasest_Toogle;
	public Toggle Fast_Toogle;
	public Toggle Good_Toogle;
	public Toggle Beautiful_Toogle;
	public Toggle Fantastic_Toogle;

	/// <summary>
	/// Static, so it survives the scene load from the game back to the menu; Next sets it true and
	/// MainMenu sets it false.
	/// </summary>
	public static bool  LevelPanelOn;
    // Use this for initialization
    void Start()
    {
		// Raising the slider maximum before assigning keeps a saved volume of up to 1 from being
		// clamped to a smaller range.
		Music.maxValue = 1f;

		Music.value = PlayerPrefs.GetFloat ("Volume",0.5f);

		// A missing Controls key seeds Arrows as the control scheme on first run.
		if(PlayerPrefs.GetString ("Controls") == string.Empty) {
			PlayerPrefs.SetString ("Controls", "Arrows");
		}
		if (PlayerPrefs.GetString ("Controls") == "Arrows") {
			Arrow_Toggle.isOn = true;
		}
		else if (PlayerPrefs.GetString ("Controls") == "Steering") {
			Steering_Toggle.isOn = true;
		}
		else if (PlayerPrefs.GetString ("Controls") == "Tilt") {
			Tilt_Toggle.isOn = true;
		}


		// Quality names map to indices 0, 1, 3, 4 and 5, matching the handlers below; a missing or
		// unknown value falls back to Good at 3.
		if (PlayerPrefs.GetString ("Quality") == "Fastest")
		{
			Fasest_Toogle.isOn = true;
			QualitySettings.SetQualityLevel (0,true);
		}
		else if (PlayerPrefs.GetString ("Quality") == "Fast")
		{
			Fast_Toogle.isOn = true;
			QualitySettings.SetQualityLevel (1,true);
		}
		else if (PlayerPrefs.GetString ("Quality") == "Beautiful")
		{
			Beautiful_Toogle.isOn = true;
			QualitySettings.SetQualityLevel (4,true);
		}
		else if (PlayerPrefs.GetString ("Quality") == "Fantastic")
		{
			Fantastic_Toogle.isOn = true;
			QualitySettings.SetQualityLevel (5,true);
		}
		else {
			Good_Toogle.isOn = true;
			QualitySettings.SetQualityLevel (3,true);
		}

		if (LevelPanelOn == true) {
			LevelPanel.SetActive(true);
			MainMenuPanel.SetActive (false);
		}
		GoogleMobileAdsScript.Instance.RequestInterstitial ();

    }

    // Update is called once per frame
    void Update()
    {
		MusicMain.volume = Music.value;

    }

    public void Play()
    {
        LevelPanel.gameObject.SetActive(true);
        MainMenuPanel.gameObject.SetActive(false);
    }

    public void Settings()
    {
        SettingPanel.gameObject.SetActive(true);
        MainMenuPanel.gameObject.SetActive(false);

    }

    public void Quit()
    {
        Application.Quit();
    }


    public void CloseSettingPanel()
    {
        SettingPanel.gameObject.SetActive(false);
        MainMenuPanel.gameObject.SetActive(true);
		// Saves the source volume, which Update copies from the slider each frame, so it equals
		// the slider's last value.
		PlayerPrefs.SetFloat ("Volume", MusicMain.volume);
		GoogleMobileAdsScript.Instance.ShowInterstitial ();
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
    }

	/// <summary>
	/// Each handler acts only on true, so the toggle being switched off in the same change doesn't
	/// overwrite the saved choice.
	/// </summary>
	public void TiltA(bool value){
		if (value) {
			PlayerPrefs.SetString ("Controls", "Tilt");
		}
	}
	public void Steering(bool value){
		if (value) {
			PlayerPrefs.SetString ("Controls", "Steering");
		}
	}
	public void Arrows (bool value){
		if (value) {
			PlayerPrefs.SetString ("Controls", "Arrows");
		}
	}

	public void AutomaticGear (bool value){
		if (value) {
			PlayerPrefs.SetString ("Gearbox", "Automatic");
		}
	}
	public void ManualGear (bool value){
		if (value) {
			PlayerPrefs.SetString ("Gearbox", "Manual");
		}
	}

	public void fastet (bool value){
		if (value) {
			PlayerPrefs.SetString ("Quality", "Fastest");
			QualitySettings.SetQualityLevel (0,true);
		}
	}

	public void Fast (bool value){
		if (value) {
			PlayerPrefs.SetString ("Quality", "Fast");
			QualitySettings.SetQualityLevel (1,true);
		}
	}

	public void Good (bool value){
		if (value) {
			PlayerPrefs.SetString ("Quality", "Good");
			QualitySettings.SetQualityLevel (3,true);
		}
	}
	public void Beautiful (bool value){
		if (value) {
			PlayerPrefs.SetString ("Quality", "Beautiful");
			QualitySettings.SetQualityLevel (4,true);
		}
	}
	public void Fantastic (bool value){
		if (value) {
			PlayerPrefs.SetString ("Quality", "Fantastic");
			QualitySettings.SetQualityLevel (5,true);
		}
	}
	public void StartLevelNo(int n)
	{
		PlayerPrefs.SetInt ("Level", n);
		LevelPanel.SetActive (false);
		loadingPanel.SetActive (true);
	}
}
