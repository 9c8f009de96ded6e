/*
 * Drives the game end to end through Host.Execute and checks scene objects, PlayerPrefs and
 * printed output. The constructor resets the static state that tests change, and Run captures what
 * one batch of commands prints. A scene lasts across Run calls until a load replaces it, so
 * objects found between calls belong to whichever scene is loaded then. One waited second is ten
 * frames of 0.1 s of scaled time, so a wait passes no script time while timeScale is 0.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Soomla.Store;
using Xunit;

// The stand-in's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts with no progress but bus 1 chosen, then drives the game through the host's
/// commands as a player would.
/// </summary>
public class GameTests {

	const string Garage = "click HorizontalScrollSnapTest.";
	const string Park = "enter ParkingPoint Bus1";

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test. Choosing bus 1
	/// gives Park an active Bus1 in any level.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("SelectedBus", 1);
		Time.timeScale = 1f;
		Application.quitRequested = false;
		Advertisement.ready = false;
	}

	static string Run (params string[] lines) {
		StringWriter output = new StringWriter ();
		// Each call swaps in a fresh writer, so its result holds only this batch's output.
		Console.SetOut (output);
		foreach (string line in lines) {
			Host.Execute (line);
		}
		return output.ToString ();
	}

	/// <summary>
	/// Loads the level as the level screen leaves it, clicks the objective's OK, then runs the rest.
	/// </summary>
	static string StartLevel (int level, params string[] then) {
		// Set before the load, which takes effect in the frame that closes the load command; the
		// OK click then meets the new scene.
		PlayerPrefs.SetInt ("CurrentLevel", level);
		return Run (new[] { "load Level " + level, "click ObjectiveDialogScript.OkButtonClicked" }.Concat (then).ToArray ());
	}

	static bool Active (params string[] names) {
		// Find returns only objects active in the hierarchy, so a hidden object and a missing one
		// both count as inactive; every name given must be active.
		return names.All (name => GameObject.Find (name) != null);
	}

	static string TextOf (string name) {
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	[Fact]
	public void MainMenuCameraGlidesBusTurnsAndExitQuits () {
		string output = Run ("load MainMenu", "click MenuCamControl.setMount Mount2", "wait 1", "click ExitOnclickScript.quitOnClick");
		// Ten frames after the click, the camera is partway between the mounts' x of 0 and 10, and
		// the bus has turned 30 degrees about y.
		Assert.InRange (GameObject.Find ("MenuCamera").transform.position.x, 1f, 9.9f);
		Assert.Equal (30f, GameObject.Find ("Bus").transform.rotation.eulerAngles.y, 1);
		Assert.Contains ("Quit", output);
	}

	[Fact]
	public void UnlockAllOwnsEveryBusOnlyWhenPaid () {
		// The first purchase goes unpaid, so bus 2, reached by RightButtonDown, stays locked.
		string output = Run ("load BusSelection", Garage + "UnlockAllButtonClicked", Garage + "RightButtonDown");
		Assert.Contains ("not paid", output);
		Assert.True (Active ("Locked"));
		StoreInventory.PayNextPurchase ();
		Run (Garage + "UnlockAllButtonClicked", Garage + "RightButtonDown");
		Assert.False (Active ("UnlockAll"));
		Assert.False (Active ("Locked"));
		Assert.All (new[] { 2, 3, 4, 5 }, bus => Assert.Equal (1, PlayerPrefs.GetInt ("Bus" + bus + "Status")));
		// After the flag is cleared and the scene reloaded, the button must stay hidden; the paid
		// balance is still kept in PlayerPrefs.
		GameConstants.soomlaInit = false;
		Run ("load BusSelection");
		Assert.False (Active ("UnlockAll"));
	}

	[Fact]
	public void UnlockAllAfterComingBackLeavesTheLeftScreenAlone () {
		Run ("load BusSelection");
		// The first scene's button is held by reference; after the reload it is gone from the
		// loop's list, and the purchase must hide only the current scene's button.
		GameObject leftButton = GameObject.Find ("UnlockAll");
		Run ("load MainMenu", "load BusSelection");
		StoreInventory.PayNextPurchase ();
		Run (Garage + "UnlockAllButtonClicked");
		Assert.True (leftButton.activeSelf);
		Assert.False (Active ("UnlockAll"));
	}

	[Fact]
	public void LevelPlacesTheChosenBusAndStartsOnOk () {
		PlayerPrefs.SetInt ("SelectedBus", 3);
		PlayerPrefs.SetInt ("CurrentLevel", 2);
		Run ("load Level 2", "wait 1");
		Assert.True (Active ("ObjectiveDialog"));
		Assert.False (Active ("Left") || Active ("Right") || Active ("Steering"));
		// Only the chosen bus, Bus3, is active; level 2's points are LevelParent's second child,
		// Points2.
		Assert.Equal (new[] { false, false, true, false, false }, Enumerable.Range (1, 5).Select (bus => Active ("Bus" + bus)));
		Transform points = GameObject.Find ("LevelParent").transform.GetChild (1);
		Assert.Equal (points.GetChild (0).position, GameObject.Find ("Bus3").transform.position);
		Assert.Equal (points.GetChild (1).position, GameObject.Find ("ParkingPoint").transform.position);
		Run ("click ObjectiveDialogScript.OkButtonClicked", "wait 3");
		// Time counts only from the OK: 90 - 3 = 87 s left, shown as 1 : 27.
		Assert.Equal ("1 : 27", TextOf ("Time"));
		Assert.Equal (3f, GameObject.Find ("Main Camera").GetComponent<EVP.VehicleCameraController> ().smoothFollowSettings.rotationDamping);
	}

	[Fact]
	public void NextLevelCountdownWaitsForOk () {
		// Parking completes within the 12 s, as the parking test below traces. The next level's
		// countdown waits for its own OK, which is never clicked, so after 3 s it still reads 1 :
		// 30.
		StartLevel (1, Park, "wait 12", "click GameCompleteScript.NextButtonClicked", "wait 3");
		Assert.Equal (2, PlayerPrefs.GetInt ("CurrentLevel"));
		Assert.Equal ("1 : 30", TextOf ("Time"));
	}

	[Fact]
	public void GarageShowsEachBusStatusAndSpins () {
		PlayerPrefs.SetInt ("Bus3Status", 1);
		PlayerPrefs.SetInt ("CurrentLevel", 3);
		Run ("load BusSelection", Garage + "RightButtonDown");
		Assert.True (Active ("Bus2", "Locked", "Coin"));
		Assert.False (Active ("Owned") || Active ("Select"));
		Assert.Equal ("1000", TextOf ("BusPrice"));
		Run (Garage + "RightButtonDown", "wait 1");
		Assert.True (Active ("Bus3", "Owned", "Select"));
		Assert.False (Active ("Bus2") || Active ("Locked") || Active ("Coin"));
		Assert.Equal ("", TextOf ("BusPrice"));
		Assert.Equal ("3/10", TextOf ("Progress"));
		// After 1 s, both the bus shown and the stage have turned 20 degrees about y.
		Assert.Equal (20f, GameObject.Find ("Bus3").transform.rotation.eulerAngles.y, 1);
		Assert.Equal (20f, GameObject.Find ("Stage").transform.rotation.eulerAngles.y, 1);
		// The key is held in the frame that closes the command, and Escape there quits.
		Assert.Contains ("Quit", Run ("key Escape"));
	}

	[Theory]
	[InlineData ("LeftButtonDown", 1, "Bus5")]
	[InlineData ("RightButtonDown", 5, "Bus1")]
	public void GarageWrapsBothWays (string button, int clicks, string shown) {
		// One left from bus 1 shows bus 5; five rights go all the way round to bus 1.
		Run (new[] { "load BusSelection" }.Concat (Enumerable.Repeat (Garage + button, clicks)).ToArray ());
		Assert.Equal (new[] { shown }, Enumerable.Range (1, 5).Select (bus => "Bus" + bus).Where (bus => Active (bus)));
	}

	[Fact]
	public void BuyingALockedBusTakesItsPriceWhenCashIsEnough () {
		PlayerPrefs.SetInt ("UserCash", 1500);
		// Bus 2 costs 1000 of the 1500, leaving 500.
		Run ("load BusSelection", Garage + "RightButtonDown", Garage + "UnlockedButtonClicked");
		Assert.True (Active ("BuyDialog"));
		Run (Garage + "NoButtonClickedBuyDialog");
		Assert.False (Active ("BuyDialog"));
		Assert.True (Active ("Locked"));
		Run (Garage + "UnlockedButtonClicked", Garage + "YesButtonClickedBuyDialog");
		Assert.Equal (1, PlayerPrefs.GetInt ("Bus2Status"));
		Assert.Equal (500, PlayerPrefs.GetInt ("UserCash"));
		Assert.Equal ("500", TextOf ("UserCash"));
		Assert.True (Active ("Owned", "Select"));
		// Bus 3 costs 2000, more than the 500 left, so the not-enough-cash dialog opens in place
		// of the buy dialog.
		Run (Garage + "RightButtonDown", Garage + "UnlockedButtonClicked");
		Assert.True (Active ("NotEnoughCash"));
		Assert.False (Active ("BuyDialog"));
		Run (Garage + "OkButtonNotEnoughCash");
		Assert.False (Active ("NotEnoughCash"));
		Assert.True (Active ("Locked"));
	}

	[Fact]
	public void SelectingAnOwnedBusOpensTheLevelScreen () {
		// This also clears the constructor's SelectedBus, so a refused select leaves it at 0.
		PlayerPrefs.DeleteAll ();
		// Bus 2 is locked: selecting it stores nothing, and the scene stays put even 2 s later.
		Run ("load BusSelection", Garage + "RightButtonDown", Garage + "SelectButtonClicked", "wait 2");
		Assert.Equal (0, PlayerPrefs.GetInt ("SelectedBus"));
		Assert.Equal ("BusSelection", Application.loadedLevelName);
		Run (Garage + "LeftButtonDown", Garage + "SelectButtonClicked");
		Assert.Equal (1, PlayerPrefs.GetInt ("SelectedBus"));
		Assert.True (GameObject.Find ("Loading").GetComponent<Image> ().enabled);
		// The level screen loads between 0.5 s and 1.5 s after the select, once the interstitial
		// has printed.
		Assert.Contains ("interstitial shown", Run ("wait 0.5"));
		Assert.Equal ("BusSelection", Application.loadedLevelName);
		Run ("wait 1");
		Assert.Equal ("LevelSelection", Application.loadedLevelName);
	}

	[Theory]
	[InlineData (true, ShowResult.Finished, 500)]
	[InlineData (true, ShowResult.Skipped, 0)]
	[InlineData (true, ShowResult.Failed, 0)]
	[InlineData (false, ShowResult.Finished, 0)]
	public void RewardedVideoPaysOnlyWhenFinished (bool ready, ShowResult result, int cash) {
		// Only a ready video that ends Finished pays 500; Show consumes nextResult and resets it
		// to Finished.
		Advertisement.ready = ready;
		Advertisement.nextResult = result;
		Run ("load BusSelection", Garage + "watchvideobutton");
		Assert.Equal (cash, PlayerPrefs.GetInt ("UserCash"));
	}

	[Fact]
	public void RateUsOpensTheStorePageAndBackGoesHome () {
		Run ("load BusSelection", Garage + "ShowRateUsDialogue");
		Assert.True (Active ("RateUs"));
		Assert.Contains ("OpenURL market://details?id=", Run (Garage + "LikeButtonClicked"));
		Run (Garage + "LaterButtonClicked");
		Assert.False (Active ("RateUs"));
		Run (Garage + "backButtonClicked");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ModeScreenShowsCashAndProgress () {
		PlayerPrefs.SetInt ("UserCash", 700);
		PlayerPrefs.SetInt ("CurrentLevel", 4);
		Run ("load ModeSelection");
		Assert.Equal ("700", TextOf ("UserCash"));
		Assert.Equal ("4/30", TextOf ("Progress"));
		Assert.Contains ("OpenURL https://play.google.com/", Run ("click ModeSelectionHandlerScript.moreAppClicked"));
		Run ("click ModeSelectionHandlerScript.backButtonClicked");
		Assert.Equal ("BusSelection", Application.loadedLevelName);
	}

	[Theory]
	[InlineData ("easymodeButtonClicked", 1)]
	[InlineData ("normalmodeButtonClicked", 2)]
	[InlineData ("hardmodeButtonClicked", 3)]
	public void ModeButtonsStoreTheModeAndOpenLevels (string button, int mode) {
		Run ("load ModeSelection", "click ModeSelectionHandlerScript." + button);
		Assert.Equal (mode, PlayerPrefs.GetInt ("ModeSelection"));
		Assert.Equal ("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void LevelScreenOpensTheUnlockedLevels () {
		PlayerPrefs.SetInt ("totalLevels", 3);
		Run ("load LevelSelection");
		// With three levels unlocked, Lock1 to Lock3 are hidden and Lock4 to Lock10 stay active.
		Assert.Equal (Enumerable.Range (1, 10).Select (level => level > 3), Enumerable.Range (1, 10).Select (level => Active ("Lock" + level)));
		Image loading = GameObject.Find ("Loading").GetComponent<Image> ();
		// The 3 reaches the script as an int, and the level loads in the frame that closes the
		// click.
		Run ("click LevelSelectionScript.LevelButtonClicked 3");
		Assert.True (loading.enabled);
		Assert.Equal (3, PlayerPrefs.GetInt ("CurrentLevel"));
		Assert.Equal ("Level 3", Application.loadedLevelName);
		Assert.Contains ("Unity Ads video shown", Run ("load LevelSelection", "ads ready", "click LevelSelectionScript.BackButtonClicked"));
		Assert.Equal ("BusSelection", Application.loadedLevelName);
	}

	[Theory]
	[InlineData (1, false, false, true)]
	[InlineData (2, true, true, false)]
	[InlineData (3, false, false, false)]
	public void OkShowsTheControlsThatControlsPicks (int controls, bool left, bool right, bool steering) {
		// Controls 1 shows the steering, 2 the two buttons, and 3 neither.
		PlayerPrefs.SetInt ("Controls", controls);
		StartLevel (1);
		Assert.Equal (new[] { left, right, steering }, new[] { Active ("Left"), Active ("Right"), Active ("Steering") });
	}

	[Theory]
	[InlineData ("14.1", "1 : 15")]
	[InlineData ("84.8", "0 : 05")]
	public void CountdownShowsMinutesAndSeconds (string seconds, string shown) {
		// wait 14.1 leaves 90 - 14.1 = 75.9 s, shown as 1 : 15. wait 84.8 leaves 5.2 s, shown as 0
		// : 05: seconds take two digits and the fraction is dropped.
		StartLevel (1, "wait " + seconds);
		Assert.Equal (shown, TextOf ("Time"));
	}

	[Fact]
	public void CountdownEndsInTheFailSequenceWithTimeStoppedLast () {
		// 90.5 s ends the countdown. The failed text then shows for 2 s, followed by the
		// please-wait image, the interstitial within 1 s, and the fail dialog within another.
		StartLevel (1, "wait 90.5");
		Assert.True (GameObject.Find ("LevelFailed").GetComponent<Image> ().enabled);
		Assert.True (Active ("FailedText"));
		Run ("wait 2");
		Assert.False (GameObject.Find ("LevelFailed").GetComponent<Image> ().enabled || Active ("FailedText"));
		Assert.True (GameObject.Find ("PleaseWait").GetComponent<Image> ().enabled);
		Assert.Contains ("interstitial shown", Run ("wait 1"));
		Assert.False (Active ("FailDialog"));
		Assert.Equal (1f, Time.timeScale);
		Run ("wait 1");
		Assert.True (Active ("FailDialog"));
		Assert.False (GameObject.Find ("PleaseWait").GetComponent<Image> ().enabled);
		// Invoke falls due by scaled time, which stands still while timeScale is 0, so a step
		// invoked after time stopped would never run.
		Assert.Equal (0f, Time.timeScale);
	}

	[Theory]
	[InlineData (2, 3)]
	[InlineData (3, 3)]
	public void ParkingPaysAndUnlocksOnlyPastTheHighestLevel (int totalLevels, int unlocked) {
		PlayerPrefs.SetInt ("totalLevels", totalLevels);
		PlayerPrefs.SetInt ("UserCash", 100);
		// One second in level 2's spot fills half the image.
		StartLevel (2, Park, "wait 1");
		Assert.Equal (0.5f, GameObject.Find ("ParkingFill").GetComponent<Image> ().fillAmount, 2);
		Assert.Equal (new Color (0, 255, 255, 255), GameObject.Find ("Particles").GetComponent<ParticleSystem> ().startColor);
		// By 2.1 s in the spot, the bus is kinematic and the controls are hidden.
		Run ("wait 1.1");
		Assert.True (GameObject.Find ("Bus1").GetComponent<Rigidbody> ().isKinematic);
		Assert.False (Active ("Left"));
		Run ("wait 4.9");
		Assert.False (GameObject.Find ("LevelCompleted").GetComponent<Image> ().enabled);
		// By 12 s the reward of 1000 is added to the 100 and time is stopped. totalLevels rises
		// from 2 to 3 past level 2, but stays 3 when it was already 3.
		Run ("wait 5");
		Assert.Equal (1100, PlayerPrefs.GetInt ("UserCash"));
		Assert.Equal ("1000", TextOf ("Reward"));
		Assert.Equal (unlocked, PlayerPrefs.GetInt ("totalLevels"));
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (120f, GameObject.Find ("CoM").transform.rotation.eulerAngles.y, 0);
	}

	[Fact]
	public void LeavingTheSpotResetsTheFill () {
		StartLevel (1, Park, "wait 1", "exit ParkingPoint Bus1");
		Assert.False (Active ("ParkingFill"));
		// Leaving resets the fill, so 1.5 s after re-entering falls short of the more than 2 s
		// that parking took above.
		Run (Park, "wait 1.5");
		Assert.False (GameObject.Find ("Bus1").GetComponent<Rigidbody> ().isKinematic);
	}

	[Fact]
	public void PauseStopsTheCountdownAndSwitchesControls () {
		// Pausing after 1 s stops time, so the next 2 s take nothing off the countdown, which
		// still reads 1 : 29.
		string output = StartLevel (1, "wait 1", "click PauseMenuScript.PauseButtonClicked", "wait 2");
		Assert.Contains ("Google interstitial shown", output);
		Assert.True (Active ("PauseDialog", "ButtonsTick"));
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal ("1 : 29", TextOf ("Time"));
		Run ("click PauseMenuScript.SteeringOptionClicked");
		// The steering option stores 1 and the buttons option 2, the same values the controls test
		// sets.
		Assert.Equal (1, PlayerPrefs.GetInt ("Controls"));
		Assert.True (Active ("Steering", "SteeringTick"));
		Assert.False (Active ("Left") || Active ("Right") || Active ("ButtonsTick"));
		Run ("click PauseMenuScript.ButtonsOptionClicked");
		Assert.Equal (2, PlayerPrefs.GetInt ("Controls"));
		Assert.True (Active ("Left", "Right", "ButtonsTick"));
		Assert.False (Active ("Steering") || Active ("SteeringTick"));
		Run ("click PauseMenuScript.ResumeButtonClicked", "wait 1");
		Assert.False (Active ("PauseDialog"));
		// Resuming restores time, and one more second brings the count to 1 : 28.
		Assert.Equal ("1 : 28", TextOf ("Time"));
		Run ("click PauseMenuScript.RestartButtonClicked");
		Assert.True (Active ("ObjectiveDialog"));
		Run ("click PauseMenuScript.HomeButtonClicked");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.Equal (1f, Time.timeScale);
	}

	[Theory]
	[InlineData (9, "NextButtonClicked", "scene Level 10")]
	[InlineData (10, "NextButtonClicked", "scene BusSelection")]
	[InlineData (1, "HomeButtonClicked", "scene MainMenu")]
	[InlineData (1, "restartButtonClicked", "scene Level 1")]
	[InlineData (1, "missionbuttonclicked", "scene LevelSelection")]
	[InlineData (1, "garageButtonClicked", "scene BusSelection")]
	[InlineData (1, "rateusbutton", "OpenURL https://itunes.apple.com/")]
	[InlineData (1, "moreapps", "OpenURL https://play.google.com/")]
	public void CompleteDialogButtons (int level, string button, string expected) {
		string output = StartLevel (level, Park, "wait 12", "click GameCompleteScript." + button);
		// The scene name is appended to the output, so one Contains checks either a scene or a
		// printed URL. Next from level 10, the last level built, goes to the garage.
		Assert.Contains (expected, output + "scene " + Application.loadedLevelName);
	}

	[Fact]
	public void FailDialogRestartsOrGoesHome () {
		// 95 s covers the 90 s countdown plus the 4 s fail sequence, so the fail dialog is up.
		StartLevel (1, "wait 95", "click GameFailScript.RestartButtonClicked");
		Assert.Equal ("Level 1", Application.loadedLevelName);
		Assert.True (Active ("ObjectiveDialog"));
		Assert.Equal (1f, Time.timeScale);
		Assert.Contains ("Unity Ads video shown", Run ("click ObjectiveDialogScript.OkButtonClicked", "wait 95", "ads ready", "click GameFailScript.HomeButtonClicked"));
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CraneMovesWhileHeldAndTheCrossingStopsTheTrain () {
		StartLevel (1, "click ControlAnimation.pointerDownPlayDown");
		Animator crane = GameObject.Find ("Crane").GetComponent<Animator> ();
		Assert.True (crane.enabled);
		Run ("click ControlAnimation.pointerUpPlayUp");
		Assert.False (crane.enabled);
		// By 2.9 s after the click, the gates are animating and the train sound is on; by 3.1 s
		// the sound is off.
		Run ("click OpenBarrier.openGates", "wait 2.9");
		Assert.True (GameObject.Find ("Gate1").GetComponent<Animator> ().enabled && GameObject.Find ("Gate2").GetComponent<Animator> ().enabled);
		AudioSource train = GameObject.Find ("Train").GetComponent<AudioSource> ();
		Assert.True (train.enabled);
		Run ("wait 0.2");
		Assert.False (train.enabled);
	}
}
