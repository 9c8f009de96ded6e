/*
 * A trigger at the parking spot. While an object tagged "Player" stays inside, parkingImage fills
 * at 0.5 per second, so a full fill takes 2 seconds, and leaving resets it. A full fill freezes
 * the vehicle's rigidbody, marks GameplayScript complete and hides the controls. Five seconds
 * later it starts the completion sequence, after which Update spins the "CoM" object at 30 degrees
 * per second.
 */
using UnityEngine;
using UnityEngine.UI;

using EVP;

public class ParkingPositionScript : MonoBehaviour {

	public ParticleSystem[] particlecColor;
	private bool isInParkingPosition;
	private bool isReadyTostartParking;
	private bool gameComplete;
	private bool isPassengerIsInTheBus;
	public Image parkingImage;

	Transform com;
	void Start () {
		isInParkingPosition = false;
		isReadyTostartParking = false;
		gameComplete = false;
		isPassengerIsInTheBus = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (isInParkingPosition && parkingImage.fillAmount < 1 && !isReadyTostartParking) {
			parkingImage.fillAmount += 0.5f * Time.deltaTime;
		}else if (isInParkingPosition && !isReadyTostartParking) {
			ActivateParking();
		}

		if (gameComplete) {
			GameObject.Find ("CoM").transform.Rotate (0, Time.deltaTime * 30f  , 0);
		}
	}

	void ActivateParking() {
		parkingImage.fillAmount = 0f;
		isReadyTostartParking = true;
		// A kinematic rigidbody is no longer moved by physics, which holds the vehicle in the
		// spot.
		FindObjectOfType<VehicleController>().gameObject.GetComponent<Rigidbody>().isKinematic = true;
		// Setting this before the timer runs out keeps GameplayScript from also starting the fail
		// sequence.
		GameplayScript.isGameComplete = true;
		FindObjectOfType<GameplayScript>().HideGameButtons();
		Invoke ("GameComplete",5f);

	}

	void GameComplete(){
		FindObjectOfType<GameplayScript>().GameCompleteforAdsCalling();
		gameComplete = true;
	}

	void OnTriggerEnter(Collider other) {
		// The gameComplete check stops a re-entry after completion from showing the fill image
		// again.
		if (other.tag.Equals("Player") && !gameComplete) {
			isInParkingPosition = true;
			parkingImage.gameObject.SetActive(true);	
			FindObjectOfType<VehicleCameraController> ().smoothFollowSettings.followVelocity = false;
			colorChange ();
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.tag.Equals("Player")) {
			isInParkingPosition = false;
			parkingImage.fillAmount = 0f;
			parkingImage.gameObject.SetActive(false);	
		}
	}

	void colorChange(){
		for (int i = 0; i < particlecColor.Length; i++) {
			particlecColor [i].startColor = new Color (0, 255, 255, 255);
		}
	}
}
