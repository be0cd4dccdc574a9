using UnityEngine;

public class GameOver : MonoBehaviour {
	
	public GUIText message;
	public GUIText highScore;
	public GUIText noHighScore;
	public GUIText beatHighScore;

	void Awake () {
		// The record from before the round, so that a tie is no new record.
		int highScoreNum = PlayerPrefs.GetInt("previous_high_score");
		int lastScore = PlayerPrefs.GetInt("last_score");

		// If high score is not less than last score
		if (lastScore <= highScoreNum)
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
