/*
 * Each frame eases the camera toward currentMount, which setMount replaces.
 */
using UnityEngine;

public class MenuCamControl : MonoBehaviour {

	public Transform currentMount;
	public float speedfactor = 0.04f;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Covers speedfactor of the remaining gap each frame, so the camera slows near the mount.
		transform.position = Vector3.Lerp(transform.position,currentMount.position,speedfactor);
		transform.rotation = Quaternion.Slerp(transform.rotation, currentMount.rotation, speedfactor);
	}

	public void setMount(Transform newMount){
		currentMount = newMount;
	}

}
