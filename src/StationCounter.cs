using UnityEngine;
using UnityEngine.UI;

public class StationCounter : MonoBehaviour {

	public int sCount;
	public static int remStation;

	bool once;
	// Use this for initialization
	void Start () {
		once = false;
		// Static, so station triggers decrement this single shared count.
		remStation = sCount;
	}
	
	// Update is called once per frame
	void Update () {
		// Once stops completion firing every frame after reaching zero.
		if (remStation == 0 && !once) {
			print ("Level Completed");
			GameManagerScript.Instance.LevelCompleteFunc();
			once = true;

		}
	}
}
