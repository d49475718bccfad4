using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelIconController : MonoBehaviour {
	public int level;
	int n;

	// Use this for initialization
	void Start () {
		n = PlayerPrefs.GetInt ("jeepLevelCompleted", 1);
		 
	}
	
	// Update is called once per frame
	void Update () {
		// Levels up to the saved progress (default 1, read once in Start) get their first child
		// hidden.
		if (level <= n) {

			if (transform.childCount > 0) {
				transform.GetChild (0).gameObject.SetActive (false);
			}
		} else {
		}
	}

}
