/*
 * Animates a loading bar, shows one interstitial once the bar passes 55%, and past 90% loads the
 * scene for the saved level's group.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Loadiing : MonoBehaviour {
	public 	Image loading;
	public  Text loadTxt;
	public float speed;
	public bool once;
	public bool loadOnce;
	int lvl;
	// Use this for initialization
	void Start () {
		once = false;
		loadOnce = false;
		lvl = PlayerPrefs.GetInt ("Level",1);
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
	}
	
	// Update is called once per frame
	void Update () {
		// Lerping toward 1 by speed*deltaTime closes a fixed share of the gap each frame, so the
		// fill only approaches 1. For example, a fill of 0.5 with a factor of 0.1 becomes 0.55,
		// which is why loading triggers at 0.9.
		loading.fillAmount = Mathf.Lerp (loading.fillAmount, 1f, speed * Time.deltaTime);
		loadTxt.text = Mathf.Round(loading.fillAmount*100).ToString () + "%";
		if (loading.fillAmount >0.9f && !loadOnce) {
		
			if (lvl == 1 || lvl == 2 || lvl ==3) {
				SceneManager.LoadScene ("City_Scene");
			} else if (lvl == 4 || lvl == 5 || lvl == 6 || lvl == 7) {
				SceneManager.LoadScene ("Snow_Scene");
			}
			else if (lvl == 8 || lvl == 9 || lvl == 10 || lvl == 11 || lvl == 12 ) {
				SceneManager.LoadScene ("City_Scene2");
			}
			loadOnce = true;

		}

		if ( loading.fillAmount > 0.55f && !once) {
			GoogleMobileAdsScript.Instance.ShowInterstitial ();

			GoogleMobileAdsScript.Instance.RequestInterstitial ();
			once = true;
		}
	}
}
