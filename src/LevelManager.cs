using UnityEngine;

public class LevelManager : MonoBehaviour {

	public GameObject[] Levels;
	public GameObject rain_snow;
	public Vector2[] timer; 
	int i;
	// Use this for initialization
	void Awake () {
		
		i = PlayerPrefs.GetInt("Level",1);
		// Level is 1-based, so index Level-1. timer and Levels need at least that many entries.
		FindObjectOfType<Timer>().minutes = timer[i-1].x;
		FindObjectOfType<Timer>().seconds = timer[i-1].y;
		if (i== 2 || i== 5 || i== 7) {
			rain_snow.SetActive (true);
		}


		Levels[i-1].SetActive(true);
	}

}
