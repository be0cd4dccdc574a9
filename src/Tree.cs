/*
 * Each frame, casts two lines from the tree to its child check points against the Ground layer. If
 * either hits while hasDropped is set, it adds 10 to the score and blinks the tree before
 * destroying it. The blink coroutine is public because Truck also starts it.
 */
using UnityEngine;
using System.Collections;

public class Tree : MonoBehaviour {
	public bool hasDropped = false; // Has it been dropped by the claw
	
	public bool grounded = true;
	private Transform leftGroundCheck;
	private Transform rightGroundCheck;
	
	public SpriteRenderer treeImage;

	private Score score;
	
	void Awake() {
		leftGroundCheck = transform.Find("leftGroundCheck");
		rightGroundCheck = transform.Find("rightGroundCheck");
		score = GameObject.Find("Score").GetComponent<Score>();
	}
	

	void Update () {
		// A hit on either the left or the right check point counts as grounded.
		grounded = Physics2D.Linecast(transform.position, leftGroundCheck.position, (1 << LayerMask.NameToLayer("Ground")));
		
		if (!grounded) {
			grounded = Physics2D.Linecast(transform.position, rightGroundCheck.position, (1 << LayerMask.NameToLayer("Ground")));
		}

		if (grounded && hasDropped) {
			score.score += 10;
			// Clearing the flag first means the 10 points are added only once per drop.
			hasDropped = false;
			StartCoroutine("BeginDestroyedSequence");
		}
		
	}

	void OnTriggerEnter2D(Collider2D other) {

		Debug.Log("OnTriggerEnter2D: Tree object -- " + other.tag);
	}
	
	public IEnumerator BeginDestroyedSequence() {
		Debug.Log ("BeginDestroyedSequence()");
		
		bool state = false;
		// Six steps of 0.2 s toggle the sprite off and on three times over about 1.2 s.
		for (int i=0; i < 6; i++) {
			treeImage.enabled = state;
			
			state = !state;
			
			yield return new WaitForSeconds(0.2f);
		}

		ObjectNeedsDestroyed();
	}
	
	private void ObjectNeedsDestroyed() {
		Debug.Log("Removing object");
		DestroyObject(this.gameObject);
	}

}
