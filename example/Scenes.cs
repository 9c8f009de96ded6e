/*
 * Builds each scene as plain objects, wires the fields that its scripts read, and adds every
 * builder to the player loop in build order. Each object joins the loop's list when it is created.
 * That makes creation order the order in which GameObject.Find and FindObjectOfType search, and a
 * name made twice is found on its first active copy. A builder only creates and wires; scripts get
 * Awake and Start after it returns, when the loop begins the new scene.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;

/// <summary>
/// What each scene holds: the objects, names and fields that the game's scripts look up or use, and
/// no more. Art is left out.
/// </summary>
public static class Scenes {

	public static void Register () {
		PlayerLoop.AddScene ("MainMenu", MainMenu);
		PlayerLoop.AddScene ("BusSelection", BusSelection);
		PlayerLoop.AddScene ("ModeSelection", ModeSelection);
		PlayerLoop.AddScene ("LevelSelection", LevelSelection);
		// Build indices follow the order of adding: MainMenu is 0, LevelSelection 3, and Level n
		// is n + 3, so Level 10 is 13. All ten levels share one builder.
		for (int level = 1; level <= 10; level++) {
			PlayerLoop.AddScene ("Level " + level, Level);
		}
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true) {
		GameObject made = new GameObject (name);
		// With a parent, the object is active in the hierarchy only while that parent is active
		// too.
		made.transform.parent = parent?.transform;
		made.SetActive (active);
		return made;
	}

	static Text MakeText (string name, GameObject parent = null) {
		return Make (name, parent).AddComponent<Text> ();
	}

	static Image MakeImage (string name) {
		Image image = Make (name).AddComponent<Image> ();
		// Images start disabled, so whatever shows one must enable it.
		image.enabled = false;
		return image;
	}

	static GameObject[] MakeAll (string name, int count, GameObject parent, bool active) {
		GameObject[] made = new GameObject[count];
		for (int i = 0; i < count; i++) {
			// Names count from 1, as Bus1 to Bus5, the names the tests look up.
			made[i] = Make (name + (i + 1), parent, active);
		}
		return made;
	}

	static void MainMenu () {
		GameObject mount = Make ("Mount2");
		// Mount2 is the one a click names by argument; Mount1, the camera's first mount, stays at
		// the origin.
		mount.transform.position = new Vector3 (10, 2, -5);
		mount.transform.rotation = Quaternion.Euler (0, 90, 0);
		Make ("MenuCamera").AddComponent<MenuCamControl> ().currentMount = Make ("Mount1").transform;
		Make ("Bus").AddComponent<BusRotation> ();
		Make ("ExitButton").AddComponent<ExitOnclickScript> ();
	}

	static void BusSelection () {
		Make ("buttonclick").AddComponent<AudioSource> ();
		MakeImage ("Loading");
		Make ("Ads").AddComponent<GoogleMobileAdsDemoScript> ();
		HorizontalScrollSnapTest garage = Make ("Garage").AddComponent<HorizontalScrollSnapTest> ();
		garage.anim = garage.gameObject.AddComponent<Animator> ();
		garage.stage = Make ("Stage");
		garage.Buses = MakeAll ("Bus", 5, null, false);
		// Four prices for five buses; the tests read bus 2's price as 1000.
		garage.busPrices = new[] { 1000, 2000, 3000, 4000 };
		garage.watchVideoButton = Make ("WatchVideo");
		// Both fields hold the same Text, so setting the text through either changes the one
		// object named UserCash.
		garage.UserCashText = garage.usercash = MakeText ("UserCash");
		garage.LevelCompletedText = MakeText ("Progress");
		garage.Locked = Make ("Locked");
		garage.BusPriceText = MakeText ("BusPrice");
		garage.selectButton = Make ("Select");
		garage.ownedImage = Make ("Owned");
		garage.demoCoin = Make ("Coin");
		garage.BuyDialog = Make ("BuyDialog", null, false);
		garage.NotEnoughCashDialog = Make ("NotEnoughCash", null, false);
		garage.RateUsDialogue = Make ("RateUs", null, false);
		garage.UnlockAllBtn = Make ("UnlockAll");
	}

	static void ModeSelection () {
		ModeSelectionHandlerScript modes = Make ("Modes").AddComponent<ModeSelectionHandlerScript> ();
		modes.usercashText = MakeText ("UserCash");
		modes.levelText = MakeText ("Progress");
	}

	static void LevelSelection () {
		Make ("buttonclick").AddComponent<AudioSource> ();
		MakeImage ("Loading");
		// All ten locks start active; the tests expect those above the unlocked count to stay so.
		Make ("Levels").AddComponent<LevelSelectionScript> ().locks = MakeAll ("Lock", 10, null, true);
	}

	/// <summary>
	/// Every level holds the same; GameplayScript places the bus and the parking point by level.
	/// </summary>
	static void Level () {
		Make ("buttonclick").AddComponent<AudioSource> ();
		Make ("Ads").AddComponent<GoogleMobileAdsDemoScript> ();
		Make ("Lights");
		Make ("Main Camera").AddComponent<VehicleCameraController> ();
		Make ("FailedText", MakeImage ("LevelFailed").gameObject, false);
		Make ("CompletedText", MakeImage ("LevelCompleted").gameObject, false);
		MakeImage ("PleaseWait");

		GameplayScript gameplay = Make ("Gameplay").AddComponent<GameplayScript> ();
		gameplay.GameButtons = new[] { Make ("Left"), Make ("Right"), Make ("Steering") };
		gameplay.TimeText = MakeText ("Time");
		// The starting text matches LevelTime: 90 s shown as minutes and seconds.
		gameplay.TimeText.text = "1 : 30";
		gameplay.LevelTime = 90;
		gameplay.GameCompleteDialog = Make ("CompleteDialog", null, false);
		gameplay.GameCompleteDialog.AddComponent<GameCompleteScript> ();
		gameplay.RewardText = MakeText ("Reward", gameplay.GameCompleteDialog);
		gameplay.GameFailDialog = Make ("FailDialog", null, false);
		gameplay.GameFailDialog.AddComponent<GameFailScript> ();
		gameplay.vehicles = Make ("vehicles");
		// Five inactive buses under vehicles, each tagged Player with a Rigidbody, a Collider and
		// a CoM child; after load the tests find only the chosen one active.
		foreach (GameObject bus in MakeAll ("Bus", 5, gameplay.vehicles, false)) {
			bus.tag = "Player";
			bus.AddComponent<Rigidbody> ();
			bus.AddComponent<Collider> ();
			bus.AddComponent<VehicleController> ();
			Make ("CoM", bus);
		}
		gameplay.LevelParent = Make ("LevelParent");
		// One group per level: group i, counting from 0, has its Start at x = 100 i + 100 and its
		// Parking 40 further along z. Points2, level 2's group, therefore holds (200, 0, 0) and
		// (200, 0, 40). Positions are set on each child, since moving a parent does not move its
		// children.
		GameObject[] points = MakeAll ("Points", 10, gameplay.LevelParent, true);
		for (int i = 0; i < 10; i++) {
			Make ("Start", points[i]).transform.position = new Vector3 (100 * i + 100, 0, 0);
			Make ("Parking", points[i]).transform.position = new Vector3 (100 * i + 100, 0, 40);
		}

		ParkingPositionScript parking = Make ("ParkingPoint").AddComponent<ParkingPositionScript> ();
		gameplay.parkingpoint = parking.gameObject;
		parking.particlecColor = new[] { Make ("Particles", parking.gameObject).AddComponent<ParticleSystem> () };
		// The fill starts hidden and empty until the bus enters the spot.
		parking.parkingImage = Make ("ParkingFill", null, false).AddComponent<Image> ();
		parking.parkingImage.fillAmount = 0;

		ObjectiveDialogScript objective = Make ("ObjectiveDialog").AddComponent<ObjectiveDialogScript> ();
		// The dialog is its own ObjectiveDialog field and starts active, so each level opens on
		// it.
		objective.ObjectiveDialog = objective.gameObject;

		PauseMenuScript pause = Make ("PauseMenu").AddComponent<PauseMenuScript> ();
		pause.PauseDialog = Make ("PauseDialog", null, false);
		// The ticks are active themselves but hidden while their parent is inactive.
		pause.buttonsTick = Make ("ButtonsTick", pause.PauseDialog);
		pause.steeringTick = Make ("SteeringTick", pause.PauseDialog);
		// The pause menu shares gameplay's three control objects, in the order Left, Right,
		// Steering.
		pause.LeftButton = gameplay.GameButtons[0];
		pause.RightButton = gameplay.GameButtons[1];
		pause.Steering = gameplay.GameButtons[2];

		// AddComponent returns the Animator, so ControlAnimation reaches the same Crane object
		// through its gameObject.
		Make ("Crane").AddComponent<Animator> ().gameObject.AddComponent<ControlAnimation> ();
		OpenBarrier crossing = Make ("Crossing").AddComponent<OpenBarrier> ();
		crossing.phatak1 = Make ("Gate1").AddComponent<Animator> ();
		crossing.phatak2 = Make ("Gate2").AddComponent<Animator> ();
		crossing.phatak1.enabled = crossing.phatak2.enabled = false;
		crossing.trainSound = Make ("Train").AddComponent<AudioSource> ();
		Make ("Wheel").AddComponent<RotateWheel> ();
	}
}
