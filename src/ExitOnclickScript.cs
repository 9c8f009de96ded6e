/*
 * Quits the application when quitOnClick is invoked, for example by a button.
 */
using UnityEngine;

public class ExitOnclickScript : MonoBehaviour {

	public void quitOnClick() {
		Application.Quit ();
	}
}
