/*
 * Lets UI pointer events switch the crane's Animator on and off. The two public handlers set
 * mutually exclusive flags, and Update applies them every frame.
 */
using UnityEngine;

public class ControlAnimation : MonoBehaviour {

    public Animator craneAnim; 
    bool playUp, playDown;

	void Start () {
        craneAnim = GetComponent<Animator>();
        // The Animator stays off until pointerDownPlayDown is called.
        craneAnim.enabled = false;
        playUp = false;
        playDown = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (playDown)
        {
            craneAnim.enabled = true;
         }
        else if (playUp)
        {
            craneAnim.enabled = false;
        }
        else
        {
            craneAnim.enabled = false;
        }
	}

    public void pointerUpPlayUp(){
        playUp = true;
        playDown = false;
    }

    public void pointerDownPlayDown(){
        playDown = true;
        playUp = false;
    }
}
