/*
 * Runs the in-game pause dialog and the control-mode choice. Pausing sets the static isGamePaused,
 * which GameplayScript's timer checks, and sets Time.timeScale to 0. Resume, restart and home
 * clear the flag and restore timeScale to 1. "Controls" holds 1 for steering and 2 for left/right
 * buttons, as GameplayScript.ShowGameButtons reads it. On pause it shows a Unity Ads video if one
 * is ready, otherwise the Google Mobile Ads interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;

public class PauseMenuScript : MonoBehaviour {

	public GameObject PauseDialog;

	public static bool isGamePaused;

	public GameObject buttonsTick;
	public GameObject steeringTick;

	public GameObject LeftButton;
	public GameObject RightButton;
	public GameObject Steering;
	// Use this for initialization
	void Start () {
		buttonsTick.SetActive (false);
		steeringTick.SetActive (false);
		// Defaults to 2 (buttons) when unset, the same default as GameplayScript. A value of 3
		// leaves both ticks off.
		int controls = PlayerPrefs.GetInt("Controls",2);
		print("Controls = " + controls);
		if (controls == 1) {
			steeringTick.SetActive(true);
			buttonsTick.SetActive(false);
		}
		if (controls == 2) {
			steeringTick.SetActive(false);
			buttonsTick.SetActive(true);
		}

		isGamePaused = false;
		// Preloads a Chartboost interstitial for the Pause location.
		Chartboost.cacheInterstitial (CBLocation.Pause);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ButtonsOptionClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		steeringTick.SetActive (false);
		buttonsTick.SetActive (true);
		Steering.SetActive (false);
		LeftButton.SetActive (true);
		RightButton.SetActive (true);
		// Saving the choice makes the next ShowGameButtons and the next Start of this dialog use
		// it.
		PlayerPrefs.SetInt("Controls",2);
	}

	public void SteeringOptionClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		steeringTick.SetActive (true);
		buttonsTick.SetActive (false);
		LeftButton.SetActive (false);
		RightButton.SetActive (false);
		Steering.SetActive (true);
		PlayerPrefs.SetInt("Controls",1);
	}

	public void ShowPauseDailog() {
		PauseDialog.SetActive(true);
		Time.timeScale = 0f;
	}

	public void HidePauseDialog() {
		PauseDialog.SetActive(false);
		Time.timeScale = 1f;
	}

	public void PauseButtonClicked() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		isGamePaused = true;
		ShowPauseDailog();
		Time.timeScale = 0f;
		if (UnityEngine.Advertisements.Advertisement.IsReady()) {
			UnityEngine.Advertisements.Advertisement.Show();
		} else {
			FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		}
	}

	void ShowChartboostAd() {
		Chartboost.showInterstitial(CBLocation.Pause);
		Debug.Log ("Initialized in pause = " + Chartboost.isInitialized ());
		Debug.Log ("Has interstitial pause = " + Chartboost.hasInterstitial (CBLocation.Pause));
	}

	public void ResumeButtonClicked() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		isGamePaused = false;
		HidePauseDialog();
	}

	public void RestartButtonClicked() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		isGamePaused = false;
		// timeScale is global and survives a scene load, so it is restored before reloading;
		// otherwise the new scene would start frozen.
		Time.timeScale = 1f;
		// Reloads the current scene by its index.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void HomeButtonClicked() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		isGamePaused = false;
		Time.timeScale = 1f;
		Application.LoadLevel("MainMenu");
	}
}
