using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, then drives it through the host's commands as a player would.
/// </summary>
public class GameTests {

	public GameTests () {
		PlayerPrefs.DeleteAll ();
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

	[Fact]
	public void MainMenuCameraGlidesBusTurnsAndExitQuits () {
		string output = Run ("load MainMenu", "click MenuCamControl.setMount Mount2", "wait 1", "click ExitOnclickScript.quitOnClick");
		Assert.InRange (GameObject.Find ("MenuCamera").transform.position.x, 1f, 9.9f);
		Assert.Equal (30f, GameObject.Find ("Bus").transform.rotation.eulerAngles.y, 1);
		Assert.Contains ("Quit", output);
	}
}
