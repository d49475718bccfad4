/*
 * Counts down a minutes:seconds clock shown in the Text on the same object, and calls GameOverFunc
 * exactly once when the time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	public Text CounterText; 
	public float seconds=0, minutes=0;
    public bool timeOver;
    private bool Once;
   


	// Use this for initialization
	void Start () {
		CounterText = GetComponent <Text>();
        Once = true;
       

	}
	
	// Update is called once per frame
	void Update () {
        
        if (!timeOver)
        {
            seconds -= Time.deltaTime;

            // At zero a minute is taken and seconds restart at 59, so 1:00.01 becomes 0:59; once
            // minutes drops below 0, the time is over.
            if (seconds <= 0)
            {
               
                minutes--;
                seconds = 59;
            }
         

            if (minutes < 0)
                timeOver = true;
        }
        else if (timeOver)
        {
            minutes = 0;
             seconds = 0;
            // This branch runs every frame, so Once limits GameOverFunc to a single call.
            if (Once)
            {
                GameManagerScript.Instance.GameOverFunc();
                Once = false;
            }
            print("Game Over");
        }
		CounterText.text = minutes.ToString("00")+":"+seconds.ToString("00");
	}
}
