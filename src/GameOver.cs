using UnityEngine;

public class GameOver : MonoBehaviour {
	
	public GUIText message;
	public GUIText highScore;
	public GUIText noHighScore;
	public GUIText beatHighScore;

	void Awake () {
		// TimeLimit writes high_score before last_score, so a new record arrives here as two equal
		// values and takes the else branch.
		int highScoreNum = PlayerPrefs.GetInt("high_score");
		int lastScore = PlayerPrefs.GetInt("last_score");

		// If high score is greater than last score
		if (lastScore < highScoreNum)
		{
			noHighScore.enabled = true;
			beatHighScore.enabled = false;
			highScore.text = "Final Karma Was " + lastScore;
			highScore.enabled = true;
		}
		else // The high score WAS beat
		{
			noHighScore.enabled = false;
			beatHighScore.enabled = true;
			highScore.text = "YAY!! New High Score is " + lastScore;
			highScore.enabled = true;
		}
	}
	
	void Update() {
		if (Input.GetKeyUp(KeyCode.Space)) {	
			Application.LoadLevel("game");
		}
	}
}
