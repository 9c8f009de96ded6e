/*
 * Turns each input line into the engine call that a player's action would cause. It then runs one
 * frame of zero seconds, so that Awake, Start and any load the command asked for take effect
 * before the next line. Every command shares the engine's static state: the scene's objects,
 * scaled time, PlayerPrefs and held keys. A click is checked against Buttons and made by
 * reflection on the first active script of the named type. Show prints the active hierarchy and
 * PlayerPrefs, and a failing command prints its error while the run goes on.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The console host: does the Unity player's part. It adds the scenes in build order, then takes
/// one command a line from standard input, as README.md lists them.
/// </summary>
public static class Host {

	/// <summary>
	/// What the scenes' buttons and pointer events call: a player can tap nothing else.
	/// </summary>
	const string Buttons = @"MenuCamControl.setMount ExitOnclickScript.quitOnClick
		HorizontalScrollSnapTest.LeftButtonDown HorizontalScrollSnapTest.RightButtonDown HorizontalScrollSnapTest.SelectButtonClicked
		HorizontalScrollSnapTest.UnlockedButtonClicked HorizontalScrollSnapTest.YesButtonClickedBuyDialog
		HorizontalScrollSnapTest.NoButtonClickedBuyDialog HorizontalScrollSnapTest.OkButtonNotEnoughCash
		HorizontalScrollSnapTest.UnlockAllButtonClicked HorizontalScrollSnapTest.watchvideobutton HorizontalScrollSnapTest.ShowRateUsDialogue
		HorizontalScrollSnapTest.LikeButtonClicked HorizontalScrollSnapTest.LaterButtonClicked HorizontalScrollSnapTest.backButtonClicked
		ModeSelectionHandlerScript.moreAppClicked ModeSelectionHandlerScript.watchVideoButton ModeSelectionHandlerScript.backButtonClicked
		ModeSelectionHandlerScript.easymodeButtonClicked ModeSelectionHandlerScript.normalmodeButtonClicked ModeSelectionHandlerScript.hardmodeButtonClicked
		LevelSelectionScript.LevelButtonClicked LevelSelectionScript.BackButtonClicked ObjectiveDialogScript.OkButtonClicked
		PauseMenuScript.PauseButtonClicked PauseMenuScript.ResumeButtonClicked PauseMenuScript.RestartButtonClicked PauseMenuScript.HomeButtonClicked
		PauseMenuScript.ButtonsOptionClicked PauseMenuScript.SteeringOptionClicked
		GameCompleteScript.NextButtonClicked GameCompleteScript.HomeButtonClicked GameCompleteScript.restartButtonClicked
		GameCompleteScript.rateusbutton GameCompleteScript.moreapps GameCompleteScript.missionbuttonclicked GameCompleteScript.garageButtonClicked
		GameFailScript.RestartButtonClicked GameFailScript.HomeButtonClicked
		ControlAnimation.pointerDownPlayDown ControlAnimation.pointerUpPlayUp OpenBarrier.openGates";

	/// <summary>
	/// The scenes must be listed before any load, since LoadLevel finds a scene by its name there;
	/// a static constructor covers both Main and a direct call to Execute.
	/// </summary>
	static Host () {
		Scenes.Register ();
	}

	public static void Main () {
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine ()) != null) {
			Execute (line);
		}
	}

	public static void Execute (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and comments return before the closing frame, so they pass no time. Only a
		// line whose first character is # counts as a comment; with spaces before the #, it falls
		// to the default case.
		if (words.Length == 0 || line.StartsWith ("#")) {
			return;
		}
		try {
			switch (words[0]) {
			case "load":
				Application.LoadLevel (string.Join (" ", words.Skip (1)));
				break;
			case "wait":
				// Each second is ten frames of 0.1 s: wait 14.1 runs 141 frames. A wait that
				// rounds to zero frames runs no frame at all, since the return below skips the
				// closing frame.
				for (int frames = (int) Math.Round (double.Parse (words[1]) * 10); frames > 0; frames--) {
					PlayerLoop.Frame (0.1f);
				}
				return;
			case "click":
				Click (words[1], words.Length > 2 ? words[2] : null);
				break;
			case "enter":
			case "exit":
				// Sends the message to every script on the first object, passing the Collider of
				// the second; both names must belong to active objects, or the lookup's null
				// throws into the catch.
				GameObject.Find (words[1]).SendMessage (words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", GameObject.Find (words[2]).GetComponent<Collider> ());
				break;
			case "key":
				// Held keys are cleared at the end of each frame, so the key counts only in the
				// zero-second frame that closes this command.
				Input.held.Add (Enum.Parse<KeyCode> (words[1]));
				break;
			case "ads":
				Advertisement.ready = words[1] == "ready";
				break;
			case "show":
				Show ();
				break;
			default:
				throw new ArgumentException ("no such command");
			}
		} catch (Exception e) {
			Console.WriteLine ("Cannot run '" + line + "': " + e.Message);
		}
		// Applies a pending load, so the next command already meets the new scene, built, awoken
		// and started.
		PlayerLoop.Frame (0f);
	}

	/// <summary>
	/// Calls a button's method on the first active script of its type; the argument is a whole
	/// number, else the name of an object whose Transform is passed.
	/// </summary>
	static void Click (string button, string argument) {
		// Split with no separator breaks on any whitespace, so the list's line breaks and tabs
		// separate names just as spaces do.
		if (!Buttons.Split ().Contains (button)) {
			throw new ArgumentException ("no button calls " + button);
		}
		string[] names = button.Split ('.');
		// The type is looked up in the assembly that holds GameplayScript, the game scripts' own.
		MonoBehaviour script = (MonoBehaviour) UnityEngine.Object.FindObjectOfType (typeof (GameplayScript).Assembly.GetType (names[0]))
			?? throw new ArgumentException ("no active " + names[0]);
		// A number goes in as an int, so LevelButtonClicked 3 gets 3; any other word must name an
		// active object. If the method's parameters do not match, reflection throws before the
		// method runs, and Execute's catch prints it.
		object[] arguments = argument == null ? new object[0]
			: int.TryParse (argument, out int number) ? new object[] { number } : new object[] { GameObject.Find (argument).transform };
		PlayerLoop.Call (script, names[1], arguments);
	}

	static void Show () {
		Console.WriteLine ("scene " + Application.loadedLevelName + ", timeScale " + Time.timeScale);
		// Only objects with no parent start a walk; children are reached through their parents, in
		// the order they were attached.
		foreach (GameObject root in PlayerLoop.objects.Where (o => o.transform.parent == null)) {
			Show (root.transform, "  ");
		}
		Console.WriteLine ("PlayerPrefs: " + string.Join (", ", PlayerPrefs.values.Select (p => p.Key + " = " + p.Value)));
	}

	/// <summary>
	/// An active object and its active children, each with what can be seen of it.
	/// </summary>
	static void Show (Transform shown, string indent) {
		// An inactive object is skipped with everything under it, even children that are active
		// themselves.
		if (!shown.gameObject.activeSelf) {
			return;
		}
		string line = indent + shown.gameObject.name;
		// A zero position and the identity rotation are left out, so an object left at its
		// defaults prints as its name alone.
		if (!shown.position.Equals (default (Vector3))) {
			line += ", position " + shown.position;
		}
		if (!shown.rotation.Equals (Quaternion.identity)) {
			line += ", rotation " + shown.rotation.eulerAngles;
		}
		Text text = shown.GetComponent<Text> ();
		if (text != null) {
			line += ", text \"" + text.text + "\"";
		}
		Image image = shown.GetComponent<Image> ();
		if (image != null) {
			line += ", image " + (image.enabled ? "on" : "off") + " fill " + image.fillAmount.ToString ("0.##");
		}
		Animator animator = shown.GetComponent<Animator> ();
		if (animator != null) {
			line += ", animator " + (animator.enabled ? "on" : "off");
		}
		Console.WriteLine (line);
		foreach (Transform child in Enumerable.Range (0, shown.childCount).Select (shown.GetChild)) {
			Show (child, indent + "  ");
		}
	}
}
