/*
 * Level-failed screen handlers. Both play the "buttonclick" sound and restore normal time scale,
 * then reload the current scene or return to MainMenu.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameFailScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RestartButtonClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource>().Play ();
		Time.timeScale = 1.0f;
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public void HomeButtonClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource>().Play ();
		
		Time.timeScale = 1.0f;

		// Shows an ad only if one is ready.
		if (Advertisement.IsReady()) {
			Advertisement.Show();
		}
		Application.LoadLevel ("MainMenu");
	}
}
