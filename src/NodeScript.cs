using UnityEngine;

public class NodeScript : MonoBehaviour {
    /// <summary>
    /// Each node references the next, so nodes form a linked chain.
    /// </summary>
    public NodeScript nextNode;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
