using UnityEngine;

public class BusRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 30 degrees per second about its own up axis, and stops while timeScale is zero.
		transform.Rotate(Vector3.up * Time.deltaTime * 30.0f);
	}
}
