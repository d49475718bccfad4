using UnityEngine;

public class RotateVehicle : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns 2 degrees every frame, so spin speed depends on frame rate.
        transform.Rotate(Vector3.up * 2);
    }
}
