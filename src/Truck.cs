/*
 * A dropped tree entering the trigger earns 123 points if it differs from the last tree and sits
 * below y -1. It is then blinked and destroyed.
 */
using UnityEngine;

public class Truck : MonoBehaviour {

	public GameObject truckBase;
	
	private Tree lastTree;
	
	private Score score;
	
	void Awake() {
		score = GameObject.Find("Score").GetComponent<Score>();
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		Debug.Log("OnTriggerEnter2D: Truck object -- " + other.tag);
		
		Tree t = other.gameObject.GetComponent<Tree>();
		if (t != null && t.hasDropped) {
			if (null == lastTree || t != lastTree) {
				if (other.transform.position.y < -1.0) {
					score.score += 123;
				}
			}
			// Destroy it
			lastTree = t;
			
			// The destroy sequence starts for every dropped tree, scored or not.
			StartCoroutine(t.BeginDestroyedSequence());
		}
	}

}
