/*
 * Shows the level grid with locks on levels not yet unlocked and loads the chosen level scene.
 * "totalLevels" (default 1, raised by GameplayScript) counts unlocked levels from the first.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour {

	public GameObject[] locks;
	// Use this for initialization
	void Start () {
		// Result dialogs leave timeScale at 0, so it is restored here.
		Time.timeScale = 1f;
		int totalLevels = PlayerPrefs.GetInt ("totalLevels",1);
		// All ten locks are shown, then the first totalLevels are hidden; totalLevels 3 unlocks
		// levels 1 to 3.
		for (int i = 0; i < 10; i++) {
			locks[i].SetActive(true);
		}
		for (int i = 0;i < totalLevels; i ++) {
			locks[i].SetActive(false);
		}
	}

	public void LevelButtonClicked(int level) {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		// level is 1-based and names the scene, for example "Level 4". GameplayScript reads
		// CurrentLevel.
		PlayerPrefs.SetInt ("CurrentLevel", level);
		GameObject.Find ("Loading").GetComponent<Image> ().enabled = true;	
		Application.LoadLevel("Level " + level);
	}

	void Update() {
	}

	public void BackButtonClicked() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}

		Application.LoadLevel ("BusSelection");
	}
}
