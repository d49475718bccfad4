using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelIconController : MonoBehaviour {
	public int level;
	int unlockedLevel;

	// Use this for initialization
	void Start () {
		unlockedLevel = PlayerPrefs.GetInt ("jeepLevelCompleted", 1);
		 
	}
	
	// Update is called once per frame
	void Update () {
		// Levels up to the saved progress (default 1, read once in Start) get their first child
		// hidden.
		if (level <= unlockedLevel) {

			if (transform.childCount > 0) {
				transform.GetChild (0).gameObject.SetActive (false);
			}
		} else {
		}
	}

}
