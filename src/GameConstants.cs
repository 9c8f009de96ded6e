using UnityEngine;

public class GameConstants : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Static, so the value survives scene loads.
	/// </summary>
	public static bool soomlaInit = false;
}
