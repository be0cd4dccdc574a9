/*
 * Counts down from countDownSeconds, starting when Awake runs, and shows minutes and seconds. At
 * 0:00 it saves scores to PlayerPrefs and loads the gameover scene, which GameOver reads.
 */
using UnityEngine;

public class TimeLimit : MonoBehaviour {
	
	public int countDownSeconds = 60;

	private float startTime;
	
	private int restSeconds;
	private int roundedRestSeconds;
	private int displayMinutes;
	private int displaySeconds;
	
	private Score score;
	
	void Awake()
	{
		startTime = Time.time;
		score = GameObject.Find("Score").GetComponent<Score>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		float guiTime = Time.time - startTime;
		// Example: 60 - 12.3 = 47.7, floored to 47, shown as "0:47". Seconds are not zero-padded,
		// so 65 shows "1:5".
		restSeconds = Mathf.FloorToInt(countDownSeconds - guiTime);
		roundedRestSeconds = Mathf.CeilToInt( restSeconds );
		displaySeconds = roundedRestSeconds % 60;
		displayMinutes = roundedRestSeconds / 60;
		
		guiText.text = displayMinutes + ":" + displaySeconds;
		
		// Red whenever the seconds part is under 13, in any minute.
		if ( displaySeconds < 13) {
			guiText.material.color = Color.red;
		} else if ( displaySeconds != 0 ) {
			guiText.material.color = new Color ( 0.796078432f, 0.866666734f, 0.882352948f, 1 );
		}
		
		// Determine if the game is over
		if(displayMinutes == 0 && displaySeconds == 0) {
			
			int high_score = PlayerPrefs.GetInt("high_score");
			int tree_score = score.score;
			
			if (tree_score > high_score) {
				PlayerPrefs.SetInt("high_score", tree_score);
			}
			
			PlayerPrefs.SetInt("last_score", tree_score);
			// This keeps the record as it stood before this round, so GameOver can tell a tie from
			// a new record.
			PlayerPrefs.SetInt("previous_high_score", high_score);
			
			Application.LoadLevel("gameover");
		}
	}
}
