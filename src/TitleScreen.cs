/*
 * Loads the game scene when Space is released.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {
	void Update() {
		if (Input.GetKeyUp(KeyCode.Space)) {	
			Application.LoadLevel("game");
		}
	}
}
