/*
 * Sets up the saved level (default 1) in Awake: the Timer's minutes and seconds come from
 * timer[level-1], weather turns on for levels 2, 5 and 7, and Levels[level-1] is activated.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public GameObject[] Levels;
	public GameObject rain_snow;
	public Vector2[] timer; 
	int level;
	// Use this for initialization
	void Awake () {
		
		level = PlayerPrefs.GetInt("Level",1);
		FindObjectOfType<Timer>().minutes = timer[level-1].x;
		FindObjectOfType<Timer>().seconds = timer[level-1].y;
		if (level== 2 || level== 5 || level== 7) {
			rain_snow.SetActive (true);
		}


		Levels[level-1].SetActive(true);
	}

}
