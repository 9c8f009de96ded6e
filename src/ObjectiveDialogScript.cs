/*
 * Shows the objective dialog before play. At start it hides the game buttons; its OK button sets
 * GameplayScript.isGameStarted to start the countdown, shows the buttons for the saved control
 * mode and sets camera rotation damping to 3.
 */
using UnityEngine;

public class ObjectiveDialogScript : MonoBehaviour {

	public GameObject ObjectiveDialog;
	// Use this for initialization

	void  Start () {
		FindObjectOfType<GameplayScript>().HideGameButtons();
	}

	public void ShowObjectiveDialog() {
		ObjectiveDialog.SetActive(true);
	}

	public void HideObjectiveDialog() {
		ObjectiveDialog.SetActive(false);
	}

	public void OkButtonClicked(){
		GameplayScript.isGameStarted = true;
		HideObjectiveDialog();
		FindObjectOfType<GameplayScript>().ShowGameButtons();
		GameObject.Find ("Main Camera").GetComponent<EVP.VehicleCameraController>().smoothFollowSettings.rotationDamping = 3f;
	}
}
