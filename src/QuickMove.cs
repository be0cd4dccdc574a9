/*
 * Pushes the body sideways once with a force of 300. It turns kinematic once x passes -1 moving
 * right, or 1.5 moving left.
 */
using UnityEngine;

public class QuickMove : MonoBehaviour {
	
	public bool moveRight = false;
	public bool moveLeft = false;

	// Use this for initialization
	void Awake () {
		if (moveRight) {
			rigidbody2D.AddForce( new Vector2(300, 0) );
		} else if (moveLeft) {
			rigidbody2D.AddForce( new Vector2(-300, 0) );
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		Debug.Log(transform.position.x);
		if (moveRight) {
			if (transform.position.x > -1.0) {
				moveRight = false;
				// Going kinematic stops physics from moving the body, and clearing the flag stops
				// further checks.
				rigidbody2D.isKinematic = true;
			}
		}
		if (moveLeft) {
			if (transform.position.x < 1.5) {
				moveLeft = false;
				rigidbody2D.isKinematic = true;
			}
		}
	}
}
