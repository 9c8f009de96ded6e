/*
 * openGates enables both barrier Animators, then turns off trainSound three seconds later via
 * Invoke.
 */
using UnityEngine;

public class OpenBarrier : MonoBehaviour {

	public Animator phatak1;
	public Animator phatak2;
	public AudioSource trainSound;
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void openGates() {
		phatak1.enabled = true;
		phatak2.enabled = true;
		// Invoke looks up disableTrain by name.
		Invoke("disableTrain", 3.0f);
	}

	void disableTrain() {
		trainSound.enabled = false;
	} 
}
