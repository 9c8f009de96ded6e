/*
 * Shows cash and level progress, and saves the chosen difficulty to "ModeSelection" (1 easy, 2
 * normal, 3 hard) before loading level selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ModeSelectionHandlerScript : MonoBehaviour {

	public Text usercashText;
	private int usercash;

	public Text levelText;
	private int totallevels;
	private int levelCompleted;

	void Start() {
		usercash = PlayerPrefs.GetInt ("UserCash");
		// With no saved keys, the screen reads cash 0 and progress "1/30".
		totallevels = PlayerPrefs.GetInt ("TotalLevels", 30);
		levelCompleted = PlayerPrefs.GetInt ("CurrentLevel", 1);
		usercashText.text = "" + usercash + "";
		levelText.text = ""+ levelCompleted +"/" + totallevels + "";
	}

	public void moreAppClicked() {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
	}

	public void watchVideoButton() {
	}

	public void backButtonClicked() {
		Application.LoadLevel("BusSelection");
	}

	public void easymodeButtonClicked() {
		PlayerPrefs.SetInt ("ModeSelection", 1);
		Application.LoadLevel ("LevelSelection");
	}

	public void normalmodeButtonClicked() {
		PlayerPrefs.SetInt ("ModeSelection", 2);
		Application.LoadLevel ("LevelSelection");
	}

	public void hardmodeButtonClicked() {
		PlayerPrefs.SetInt ("ModeSelection", 3);
		Application.LoadLevel ("LevelSelection");
	}
}
