using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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

	public GameTests () {
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("SelectedBus", 1);
		Time.timeScale = 1f;
		Application.quitRequested = false;
	}

	static string Run (params string[] lines) {
		StringWriter output = new StringWriter ();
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
		PlayerPrefs.SetInt ("CurrentLevel", level);
		return Run (new[] { "load Level " + level, "click ObjectiveDialogScript.OkButtonClicked" }.Concat (then).ToArray ());
	}

	static bool Active (params string[] names) {
		return names.All (name => GameObject.Find (name) != null);
	}

	static string TextOf (string name) {
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	[Fact]
	public void MainMenuCameraGlidesBusTurnsAndExitQuits () {
		string output = Run ("load MainMenu", "click MenuCamControl.setMount Mount2", "wait 1", "click ExitOnclickScript.quitOnClick");
		Assert.InRange (GameObject.Find ("MenuCamera").transform.position.x, 1f, 9.9f);
		Assert.Equal (30f, GameObject.Find ("Bus").transform.rotation.eulerAngles.y, 1);
		Assert.Contains ("Quit", output);
	}

	[Fact]
	public void UnlockAllOwnsEveryBusOnlyWhenPaid () {
		string output = Run ("load BusSelection", Garage + "UnlockAllButtonClicked", Garage + "RightButtonDown");
		Assert.Contains ("not paid", output);
		Assert.True (Active ("Locked"));
		StoreInventory.PayNextPurchase ();
		Run (Garage + "UnlockAllButtonClicked", Garage + "RightButtonDown");
		Assert.False (Active ("UnlockAll"));
		Assert.False (Active ("Locked"));
		Assert.All (new[] { 2, 3, 4, 5 }, bus => Assert.Equal (1, PlayerPrefs.GetInt ("Bus" + bus + "Status")));
		GameConstants.soomlaInit = false;
		Run ("load BusSelection");
		Assert.False (Active ("UnlockAll"));
	}

	[Fact]
	public void LevelPlacesTheChosenBusAndStartsOnOk () {
		PlayerPrefs.SetInt ("SelectedBus", 3);
		PlayerPrefs.SetInt ("CurrentLevel", 2);
		Run ("load Level 2", "wait 1");
		Assert.True (Active ("ObjectiveDialog"));
		Assert.False (Active ("Left") || Active ("Right") || Active ("Steering"));
		Assert.Equal (new[] { false, false, true, false, false }, Enumerable.Range (1, 5).Select (bus => Active ("Bus" + bus)));
		Transform points = GameObject.Find ("LevelParent").transform.GetChild (1);
		Assert.Equal (points.GetChild (0).position, GameObject.Find ("Bus3").transform.position);
		Assert.Equal (points.GetChild (1).position, GameObject.Find ("ParkingPoint").transform.position);
		Run ("click ObjectiveDialogScript.OkButtonClicked", "wait 3");
		Assert.Equal ("1 : 27", TextOf ("Time"));
		Assert.Equal (3f, GameObject.Find ("Main Camera").GetComponent<EVP.VehicleCameraController> ().smoothFollowSettings.rotationDamping);
	}

	[Fact]
	public void NextLevelCountdownWaitsForOk () {
		StartLevel (1, Park, "wait 12", "click GameCompleteScript.NextButtonClicked", "wait 3");
		Assert.Equal (2, PlayerPrefs.GetInt ("CurrentLevel"));
		Assert.Equal ("1 : 30", TextOf ("Time"));
	}
}
