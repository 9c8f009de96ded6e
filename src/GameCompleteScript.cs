/*
 * Button handlers for the level-complete screen. Each resets Time.timeScale to 1 so the next scene
 * isn't frozen, then loads a scene or opens a store page.
 */
using UnityEngine;

public class GameCompleteScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void NextButtonClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource>().Play ();
		
		Time.timeScale = 1.0f;
		
		// Advances the saved level, starting from 1 when none is stored. For example, a stored 3
		// becomes 4 and loads "Level 4", while 10 becomes 11 and goes to BusSelection.
		int currentLevel = PlayerPrefs.GetInt("CurrentLevel",1);
		currentLevel = currentLevel + 1;
		
		print ("currentLevel = " + currentLevel);
		PlayerPrefs.SetInt("CurrentLevel", currentLevel);
		if (currentLevel <= 10) {
			Application.LoadLevel ("Level " + currentLevel);
		} else {
			Application.LoadLevel ("BusSelection");
		}
	}
	
	public void HomeButtonClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource>().Play ();
		
		Time.timeScale = 1.0f;
		//loading scene
		Application.LoadLevel ("MainMenu");
	}

	public void restartButtonClicked(){
		Time.timeScale = 1.0f;
		// Reloads the current scene by its build index.
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public void rateusbutton() {
		Application.OpenURL ("https://itunes.apple.com/us/app/parking-obstacle-course-3d/idYOUR_APP_ID?ls=1&mt=8");
	}
	
	public void moreapps()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Studio");
	}

	public void missionbuttonclicked() {
		Time.timeScale = 1.0f;
		//loading scene
		Application.LoadLevel ("LevelSelection");
	}
	
	public void garageButtonClicked() {
		Time.timeScale = 1.0f;
		//loading scene
		Application.LoadLevel ("BusSelection");
	}
}
