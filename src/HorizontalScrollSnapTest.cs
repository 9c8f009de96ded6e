/*
 * Drives the bus selection screen. It shows one of five bus models spinning on a stage, lets the
 * player step through them, and shows either the select button or a lock with a price for each
 * bus. Ownership lives in PlayerPrefs keys "Bus1Status" to "Bus5Status", where 1 means owned and 0
 * locked, and bus 1 is treated as owned regardless of its key. Cash lives in "UserCash": buying
 * deducts from it and a finished rewarded video adds 500. Owning the Soomla lifetime product marks
 * every bus owned. Selecting an owned bus saves its 1-based number as "SelectedBus" and loads
 * level selection after an interstitial.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Soomla.Store;

public class HorizontalScrollSnapTest : MonoBehaviour {

	public GameObject stage;
	public RectTransform center;
	public GameObject[] Buses;
	/// <summary>
	/// Zero-based index into Buses; the bus number used in PlayerPrefs keys is shownBusIndex + 1.
	/// Navigation wraps over 0 to 4, so Buses needs five entries.
	/// </summary>
	private int shownBusIndex;

	public GameObject watchVideoButton;
	public Text UserCashText;

	//for locks and price
	private bool isButtonClicked;
	public GameObject Locked;
	/// <summary>
	/// busPrices[0] is the price of bus 2, so the index is bus number minus 2. For example, bus 4
	/// uses busPrices[2], and bus 1 has no price.
	/// </summary>
	public int[] busPrices;

	public Text BusPriceText;
	public GameObject selectButton;
	public GameObject ownedImage;
	public GameObject demoCoin;

	public Text LevelCompletedText;

	public GameObject BuyDialog;
	public GameObject NotEnoughCashDialog;
	public GameObject RateUsDialogue;
	public Text usercash;

	public Animator anim;
	public float rotationSpeed = 20.0f;

	public GameObject UnlockAllBtn;

	/// <summary>
	/// Subscribing in Awake and removing the handlers in OnDestroy keeps store events from reaching
	/// this screen after it is destroyed.
	/// </summary>
	private void Awake() {
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnItemPurchased += onItemPurchased;
	}

	private void OnDestroy() {
		StoreEvents.OnSoomlaStoreInitialized -= onSoomlaStoreInitialized;
		StoreEvents.OnItemPurchased -= onItemPurchased;
	}

	/// <summary>
	/// A balance above zero means the lifetime product is owned.
	/// </summary>
	public void onSoomlaStoreInitialized(){
		if (StoreInventory.GetItemBalance(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0) {
			UnLockEveryThing ();
			UnlockAllBtn.SetActive(false);
		}
	}

	public void UnlockAllButtonClicked() {
		StoreInventory.BuyItem (SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID);	
	}

	/// <summary>
	/// Marks every bus owned in the "BusNStatus" keys that the lock checks read.
	/// </summary>
	public void UnLockEveryThing(){
		Cheat ();
		// Unity's implicit bool check is false when the button is unassigned or destroyed, so it
		// is skipped then.
		if (UnlockAllBtn) {
			UnlockAllBtn.SetActive (false);
		}
	}

	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
		if (pvi.ItemId.Equals(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID)) {
			UnLockEveryThing ();
		}
	}

	/// <summary>
	/// Writes 1 to Bus1Status through Bus5Status; the bound of 5 matches the five-bus wrap in
	/// navigation.
	/// </summary>
	void Cheat(){
		for (int i = 1; i <= 5; i++) {
			PlayerPrefs.SetInt ("Bus" + i + "Status", 1);
		}
	}

	void Start() {
		shownBusIndex = 0;
		anim.SetTrigger ("ZoomIn");
		usercash.text = " "  + PlayerPrefs.GetInt ("UserCash", 0);
		// When a key is unset, bus 1 reads as owned and the others as locked. These values only
		// feed the log.
		int bus1 = PlayerPrefs.GetInt ("Bus1Status", 1);
		int bus2 = PlayerPrefs.GetInt ("Bus2Status", 0);
		int bus3 = PlayerPrefs.GetInt ("Bus3Status", 0);
		int bus4 = PlayerPrefs.GetInt ("Bus4Status", 0);
		int bus5 = PlayerPrefs.GetInt ("Bus5Status", 0);
		print ("Bus1 =" + bus1);
		print ("Bus2 =" + bus2);
		print ("Bus3 =" + bus3);
		print ("Bus4 =" + bus4);
		print ("Bus5 =" + bus5);

		// The static flag makes Initialize run once per app session even if this scene loads
		// again.
		if (!GameConstants.soomlaInit) {
			GameConstants.soomlaInit = true;
			SoomlaStore.Initialize (new SoomlaIAPScript ());
		}

		// When the store already reports itself initialised, ownership is checked here; otherwise
		// the onSoomlaStoreInitialized event covers it.
		if (StoreInventory.GetItemBalance (SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0
			&& SoomlaStore.Initialized) {
			UnlockAllEverything ();
		}
		// The screen opens on bus 1, which is always selectable, so the owned state is shown and
		// the lock is hidden.
		selectButton.SetActive (true);
		Locked.SetActive(false);
		isButtonClicked = false;
		ownedImage.SetActive(true);
		demoCoin.SetActive(false);
		int currentLevel = PlayerPrefs.GetInt("CurrentLevel");
		int totalLevels = PlayerPrefs.GetInt ("TotalLevels", 10);
		// Shown as "current/total", for example "3/10".
		LevelCompletedText.text = "" + currentLevel + "/" + totalLevels + "";
		Buses[shownBusIndex].SetActive(true);
		if (Advertisement.IsReady()) {
			watchVideoButton.SetActive(true);
		} else {
			watchVideoButton.SetActive(false);
		}
	}

	void ShowChartboostAd() {
	}

	void Update() {
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}  
		// The shown bus and the stage both turn about Y at rotationSpeed degrees per second.
		Buses[shownBusIndex].transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
		stage.transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
	}

	void hideallBuses() {
		foreach (GameObject Bus in Buses) {
			Bus.SetActive(false);
		}
	}

	/// <summary>
	/// Steps back with wrap, so index 0 goes to 4. All models are hidden before one is shown, which
	/// keeps exactly one active.
	/// </summary>
	public void LeftButtonDown() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		shownBusIndex--;
		isButtonClicked = false;
		if (shownBusIndex < 0) {
			shownBusIndex =  4;
		}
		hideallBuses();

		Buses[shownBusIndex].SetActive(true);
		BusStatus (shownBusIndex + 1);
	}

	public void RightButtonDown() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		shownBusIndex++;

		// Wraps forward from index 4 to 0.
		if (shownBusIndex > 4) {
			shownBusIndex =  0;
		}
		hideallBuses();
		Buses[shownBusIndex].SetActive(true);
		isButtonClicked = false;
		BusStatus (shownBusIndex + 1);
	}

	/// <summary>
	/// For buses 2 to 5, status 0 shows the lock, the coin and the price; for example, bus 3 shows
	/// busPrices[1]. Status 1, and bus 1 whatever its key holds, show the owned state. Any other
	/// status value leaves the panel as it was.
	/// </summary>
	void BusStatus(int busNumber) {
		if (busNumber != 1) {
			int status = PlayerPrefs.GetInt ("Bus" + busNumber + "Status");
			if (status == 0) {
				print (PlayerPrefs.GetInt ("Bus" + busNumber + "Status"));
				Locked.SetActive (true);	
				selectButton.SetActive (false);
				ownedImage.SetActive (false);
				demoCoin.SetActive (true);
				BusPriceText.text = "" + busPrices [busNumber - 2];
			} else if (status == 1) {
				print (PlayerPrefs.GetInt ("Bus" + busNumber + "Status"));
				HideLockAndResetPriceAfterInApp ();
			}
		} else if (busNumber == 1) {
			HideLockAndResetPriceAfterInApp ();
		}
	}

	public void UnlockAllEverything() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		Cheat ();
		HideLockAndResetPriceAfterInApp ();
	}

	/// <summary>
	/// Puts the panel in the owned state: coin off, owned image on, lock off, select button on and
	/// price text cleared.
	/// </summary>
	void HideLockAndResetPriceAfterInApp() {
		print ("calllllslslslslslls");
		if (demoCoin) {
			demoCoin.SetActive (false);
		} else if (demoCoin != null) {
			GameObject.Find ("coinImage").SetActive (false);
		}
		if (ownedImage) {
			ownedImage.SetActive (true);
		} else if (ownedImage != null) {
			GameObject.Find ("owned").SetActive (true);
		}
		if (Locked) {
			Locked.SetActive (false);	
		} else if (Locked != null) {
			GameObject.Find ("locked").SetActive (false);	
		}
		if (selectButton) {
			selectButton.SetActive (true);
		} else if (selectButton != null) {
			GameObject.Find ("play").SetActive (true);
		}
		if (BusPriceText) {
			BusPriceText.text = "";
		} else if (BusPriceText != null) {
			GameObject.Find ("BusPrice").GetComponent<Text> ().text = "";
		}
	}

	public void SelectButtonClicked() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		int status = PlayerPrefs.GetInt ("Bus" + (shownBusIndex + 1) + "Status");
		// Bus 1's key may be unset and read 0, so index 0 is allowed explicitly.
		if (status == 1 || shownBusIndex == 0) {
			print ("playButtonClicked and bus " + shownBusIndex);
			PlayerPrefs.SetInt ("SelectedBus", shownBusIndex + 1);
			GameObject.Find ("Loading").GetComponent<Image> ().enabled = true;
			// The Loading image covers the wait; the interstitial runs at 0.5 s and the scene
			// loads at 1.5 s.
			Invoke ("AdsCalling", 0.5f);
			Invoke ("NextLevelCalling", 1.5f);
		}
	}

	void AdsCalling(){
		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
	}
		
	void NextLevelCalling(){
		Application.LoadLevel ("LevelSelection");
	}

	public void UnlockedButtonClicked() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		print ("unlocked Clicked" + busPrices[shownBusIndex + 1 - 2]);
		int usercash = PlayerPrefs.GetInt ("UserCash", 0);
		// Price index is shownBusIndex - 1, so this must only be reachable for buses 2 to 5; index
		// 0 would give -1.
		if (usercash >= busPrices [shownBusIndex + 1 - 2]) {
			// Both outcomes hide the lock button. Closing either dialog without buying, through
			// OkButtonNotEnoughCash or NoButtonClickedBuyDialog, shows it again.
			BuyDialog.SetActive (true);
			HideLockedButtons ();
		} else {
			NotEnoughCashDialog.SetActive (true);
			HideLockedButtons ();
		}
	}

	private void HideLockedButtons() {
		Locked.SetActive (false);
	}

	public void OkButtonNotEnoughCash() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		NotEnoughCashDialog.SetActive (false);
		ShowLockedButtons ();
	}

	public void NoButtonClickedBuyDialog() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		BuyDialog.SetActive (false);
		ShowLockedButtons ();
	}

	public void YesButtonClickedBuyDialog() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		BuyDialog.SetActive (false);
		// Marks the bus owned and deducts its price; for example, 3000 cash and a price of 2000
		// leave 1000. The lock stays hidden because UnlockedButtonClicked already hid it.
		PlayerPrefs.SetInt ("Bus" + (shownBusIndex + 1) + "Status", 1);
		int userCashAmount = PlayerPrefs.GetInt ("UserCash");
		userCashAmount -= busPrices[shownBusIndex + 1 - 2];
		PlayerPrefs.SetInt ("UserCash",userCashAmount);
		// Writes the new status and cash to storage right away instead of waiting for the app to
		// exit.
		PlayerPrefs.Save();
		usercash.text = "" + userCashAmount + "";
		BusPriceText.text = "";
		demoCoin.SetActive (false);
		selectButton.SetActive (true);
		ownedImage.SetActive (true);
	}

	private void ShowLockedButtons() {
		Locked.SetActive (true);
	}

	public void ShowRateUsDialogue() {
			RateUsDialogue.SetActive(true);
	}

	public void LikeButtonClicked() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		Application.OpenURL("market://details?id=com.example.parking.obstacle.course");
	}

	public void LaterButtonClicked() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		RateUsDialogue.SetActive(false);
	}

	public void backButtonClicked() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		Application.LoadLevel("MainMenu");
	}

	public void watchvideobutton() {
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		// Nothing happens unless the "rewardedVideo" placement is ready; the outcome arrives in
		// HandleShowResult.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	/// <summary>
	/// Only Finished credits 500 cash. A skipped or failed video gives nothing.
	/// </summary>
	private void HandleShowResult(ShowResult result) {
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			int UserCash = PlayerPrefs.GetInt("UserCash");
			UserCash += 500;
			PlayerPrefs.SetInt("UserCash",UserCash);
			// Updates UserCashText, which is a separate field from the usercash text set in Start
			// and after buying.
			UserCashText.text = "" + UserCash + "";
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
}
