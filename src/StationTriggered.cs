/*
 * Handles a station zone that the truck enters and stops in. The first station reached shows a
 * boarding prompt and, 3 seconds later, sets the static startOnce, which all stations share. After
 * that, each station counts itself off StationCounter.remStation once the truck stands still in
 * it. While the door has not been closed, the zone brakes the shared CartScript.moveSpeed to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class StationTriggered : MonoBehaviour {

	bool once;
	public static bool startOnce;

	public Button doorButton;
	public Text notificationText;


	// Use this for initialization
	void Start () {
		once = false;
		startOnce = false;
	}



	/// <summary>
	/// This overload takes no Collider, so any object entering changes the message, not only the
	/// truck.
	/// </summary>
	void OnTriggerEnter(){


        if (!startOnce)
        {
            notificationText.text = "Passenger aboard. Close Door";
            Invoke("DelayedNotification", 3f);
        }
        else
        {
            notificationText.text = "Stop";
        }

	}

	void OnTriggerStay(Collider col){
		

		if (col.gameObject.tag == "Truck" && !once && CartScript.moveSpeed == 0f) {
			once = true;
			doorButton.interactable = true;
			if (!startOnce) {
				notificationText.text = "Passenger aboard. Close Door";
			} else {
				notificationText.text = "Stopped on station";

				if (CartScript.moveSpeed == 0f)
					StationCounter.remStation--;
			}

		}

		if (!GameManagerScript.doorButtonCheck && CartScript.moveSpeed != 0f) {

            // Runs on every physics step: a speed of 1.0 reaches 0 after 20 steps.
            CartScript.moveSpeed -= 0.05f;

			if (CartScript.moveSpeed < 0f)
				CartScript.moveSpeed = 0f;

		} 
	}

	void OnTriggerExit(Collider col){
		if (col.gameObject.tag != "Truck")
			return;
		
		doorButton.interactable = false;
		once = false;
		notificationText.text =  "On The Way";
		GameManagerScript.doorButtonCheck = false;

	}

	void DelayedNotification(){
		startOnce = true;
	}
}
