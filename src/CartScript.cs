using UnityEngine;

public class CartScript : MonoBehaviour {

	// The cart's speed; stations brake it and read it to know when the cart has stopped.
	public static float moveSpeed;
}
