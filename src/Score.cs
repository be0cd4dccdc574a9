using UnityEngine;

public class Score : MonoBehaviour {

	public int score = 0;

	// Use this for initialization
	void Awake () {

	}

	// Update is called once per frame
	void Update () {
		// Other scripts change score directly, and the label follows every frame.
		guiText.text = score.ToString() + " Tree Karma!";			
	}
}
