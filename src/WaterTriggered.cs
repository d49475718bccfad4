/*
 * A truck or lifter entering the water triggers game over after a 2-second delay.
 */
using UnityEngine;

public class WaterTriggered : MonoBehaviour {


	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Lifter" || col.gameObject.tag == "Truck") {
			Invoke("GameOver",2f);
		}
	}

	 void GameOver(){
		print ("game over");
		GameManagerScript.Instance.GameOverFunc();
	}
}
