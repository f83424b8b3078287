using UnityEngine;

public class MobileController : MonoBehaviour {
	public PlayerCar controller;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI() {
		int screenW = Screen.width;
		int screenH = Screen.height;
		
		//null background so we can't see the button
		GUI.skin.button.normal.background = null;
		GUI.skin.button.hover.background = null;
		GUI.skin.button.active.background = null;
		// Invisible touch zones placed as fractions of the screen, so they scale with resolution.
		// The left button starts at about 2.3% of the width and the right one at about 71%.
		if (GUI.Button (new Rect (screenW/43.58f,screenH/1.19f,screenW/4.31f,screenH/7.69f), "")) {
			controller.moveCarPos("left");
		}
		
		if (GUI.Button (new Rect (screenW/1.4f,screenH/1.19f,screenW/4.31f,screenH/7.69f), "")) {
			controller.moveCarPos("right");
		}
	}
}
