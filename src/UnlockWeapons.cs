/*
 * If the parent's name is saved as "Unlocked", hides this image and the price, shows the select
 * image, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockWeapons : MonoBehaviour {

   public GameObject select,weaponMoney;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetString(transform.parent.gameObject.name, "locked") == "Unlocked") {
			GetComponent<Image> ().enabled = false;
			select.GetComponent<Image> ().enabled = true;
            weaponMoney.SetActive(false);
			Destroy (gameObject);
		}
	}
}
