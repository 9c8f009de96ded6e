/*
 * Runs one parking level. It places the bus chosen in PlayerPrefs at the level's start point and
 * moves the parking marker there. Once play starts, it counts down a level timer. When time runs
 * out or the bus is parked, it plays a timed result sequence and then freezes time. The static
 * flags are shared with other scripts: ObjectiveDialogScript sets isGameStarted,
 * ParkingPositionScript sets isGameComplete, and Update also reads PauseMenuScript.isGamePaused.
 * Completing a level also credits cash and may unlock the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayScript : MonoBehaviour {

	public GameObject[] GameButtons;



	/// <summary>
	/// Set true by the objective dialog's OK button; until then Update does not count down.
	/// </summary>
	public static bool isGameStarted;
	public static bool isResetButtonActive;
	/// <summary>
	/// Set here and by the parking trigger. Once it is true, the timeout branch in Update stops
	/// firing, so the fail sequence starts only once.
	/// </summary>
	public static bool isGameComplete;

	public Text TimeText;
	public float LevelTime;
	/// <summary>
	/// Remaining seconds. Start resets it to LevelTime and Update lowers it.
	/// </summary>
	private float currentTime;

	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;

	public Text RewardText;

	private GameObject lightmain;

	public static int counter;

	public GameObject vehicles;

	public GameObject parkingpoint;

	public GameObject LevelParent;

	public Text leveltext;

	// Use this for initialization

	void Awake () {
		lightmain = GameObject.Find ("Lights");
		counter = 0;
		deActiveAllLights();
		isResetButtonActive = true;
	}

	void Start () {
		isGameComplete = false;
		isGameStarted = false;
		currentTime = LevelTime;
		int currentlevel = PlayerPrefs.GetInt ("CurrentLevel", 0);
		print ("currentlevel = " + currentlevel);
		int myCar = PlayerPrefs.GetInt ("SelectedBus");
		print ("myCar = " + myCar);
		// SelectedBus and CurrentLevel are 1-based, so both are turned into child indices. For
		// example, bus 3 on level 2 activates vehicles child 2 and uses LevelParent child 1.
		vehicles.transform.GetChild (myCar - 1).gameObject.SetActive (true);
		SetLevel (myCar - 1, currentlevel - 1);
	}


	/// <summary>
	/// Each child of LevelParent is one level. Its child 0 gives the bus's start position and
	/// rotation, and its child 1 gives the parking point position.
	/// </summary>
	private void SetLevel(int carNumber,int selectedLevel) {
		vehicles.transform.GetChild (carNumber).transform.position = LevelParent.transform.GetChild (selectedLevel).GetChild (0).transform.position;
		vehicles.transform.GetChild (carNumber).transform.rotation = LevelParent.transform.GetChild (selectedLevel).GetChild (0).transform.rotation;
		parkingpoint.transform.position = LevelParent.transform.GetChild (selectedLevel).GetChild (1).transform.position;
	}

	public void HideGameButtons() {
		foreach (GameObject button in GameButtons) {
			button.SetActive(false);
		}
	}

	public void ShowGameButtons() {
		foreach (GameObject button in GameButtons) {
			button.SetActive(true);
		}
		// Controls is 2 when unset. Every button is shown first, and then the ones the chosen mode
		// does not use are hidden again, so the order of GameButtons decides what each mode hides.
		int ControlsType = PlayerPrefs.GetInt("Controls",2);
		if (ControlsType == 1) {
			//steering
			GameButtons[0].SetActive(false);
			GameButtons[1].SetActive(false);
		}else if (ControlsType == 2) {
			//left right only
			GameButtons[2].SetActive(false);
		}else if (ControlsType == 3) {
			//no buttons
			GameButtons[0].SetActive(false);
			GameButtons[1].SetActive(false);
			GameButtons[2].SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		// The first branch ticks while time remains. The second runs at most once when time
		// reaches zero, because it sets isGameComplete.
		if (isGameStarted && currentTime > 0 && !PauseMenuScript.isGamePaused) {
			currentTime -= Time.deltaTime;
			TimeText.text = ToMinuteSeconds(currentTime);
		} else if (isGameStarted && !isGameComplete && currentTime <= 0 && !PauseMenuScript.isGamePaused ){
			GameFailforAdsCalling();
			isGameComplete = true;
		}
	}

	public void ShowGameOver() {
		GameObject.Find("PleaseWait").transform.GetComponent<Image>().enabled = false;	
		isGameComplete = true;
		HideGameButtons();
		GameFailDialog.SetActive(true);
		// timeScale 0 stops the game world behind the fail dialog.
		Time.timeScale = 0f;
	}

	/// <summary>
	/// Starts the fail sequence. The LevelFailed image and its first child show at once,
	/// PleaseWaitImage runs at 2 s, the interstitial at 3 s and ShowGameOver at 4 s.
	/// </summary>
	public void GameFailforAdsCalling(){
		GameObject.Find("LevelFailed").transform.GetComponent<Image>().enabled = true;
		GameObject.Find ("LevelFailed").transform.GetChild (0).gameObject.SetActive (true);
		Invoke ("PleaseWaitImage", 2f);
		Invoke ("AdsCalling", 3f);
		Invoke ("ShowGameOver", 4f);
	} 

	/// <summary>
	/// Same timing as the fail sequence, ending in ShowGameComplete.
	/// </summary>
	public void GameCompleteforAdsCalling(){
		GameObject.Find("LevelCompleted").transform.GetComponent<Image>().enabled = true;	
		GameObject.Find ("LevelCompleted").transform.GetChild (0).gameObject.SetActive (true);
		Invoke ("PleaseWaitImage", 2f);
		Invoke ("AdsCalling", 3f);
		Invoke ("ShowGameComplete", 4f);
	}

	void AdsCalling(){
		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
	}

	/// <summary>
	/// Serves both sequences: it hides whichever result label is currently shown and then shows the
	/// PleaseWait image.
	/// </summary>
	public void PleaseWaitImage(){
		if (GameObject.Find ("LevelFailed").transform.GetComponent<Image> ().enabled == true) {		
			GameObject.Find ("LevelFailed").transform.GetComponent<Image>().enabled = false;
			GameObject.Find ("LevelFailed").transform.GetChild (0).gameObject.SetActive (false);

		}
		if (GameObject.Find ("LevelCompleted").transform.GetComponent<Image> ().enabled == true) {		
			GameObject.Find ("LevelCompleted").transform.GetComponent<Image>().enabled = false;	
			GameObject.Find ("LevelCompleted").transform.GetChild (0).gameObject.SetActive (false);
		}
		GameObject.Find("PleaseWait").transform.GetComponent<Image>().enabled = true;	
	}

	public void ShowGameComplete() {
		GameObject.Find("PleaseWait").transform.GetComponent<Image>().enabled = false;	
		// The reward is 500 times CurrentLevel, so finishing level 3 adds 1500 to UserCash.
		// totalLevels is the count of unlocked levels, and finishing the highest one (currentLevel
		// == totalLevels) unlocks the next for LevelSelectionScript.
		int totalLevels = PlayerPrefs.GetInt("totalLevels",1);
		int currentLevel = PlayerPrefs.GetInt ("CurrentLevel", 1);
		int UserCash = PlayerPrefs.GetInt ("UserCash");
		UserCash += 500 * currentLevel;

		RewardText.text = "" + 500 * currentLevel;
		PlayerPrefs.SetInt ("UserCash", UserCash);
		if (currentLevel == totalLevels) {
			totalLevels += 1;
			PlayerPrefs.SetInt("totalLevels", totalLevels);
		}
		isGameComplete = true;
		HideGameButtons();
		GameCompleteDialog.SetActive(true);
		Time.timeScale = 0f;	
	}

	/// <summary>
	/// Formats seconds as "m : ss". Casts truncate, so 125.7 becomes 125, giving 2 minutes and 5
	/// seconds, shown as "2 : 05".
	/// </summary>
	private string ToMinuteSeconds(float time) {
		int minutes = (int) time / 60;
		int seconds = (int) time % 60;
		if (seconds < 10) {
			return minutes + " : " + "0" + seconds;
		}
		return minutes + " : " + seconds;
	}

	void deActiveAllLights(){
	}

	public void activeLight(){
	}
}
