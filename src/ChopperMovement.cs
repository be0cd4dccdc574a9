/*
 * Each physics step reads the Horizontal and Vertical axes and treats each axis on its own. If the
 * body's total speed is over that axis's limit, velocity is rescaled down to the limit. Otherwise,
 * a force of axis times moveForce times limit is applied. The left or right sprite is then shown.
 */
using UnityEngine;

public class ChopperMovement : MonoBehaviour {
	public float moveForce = 4000.0f;
	public float maxVerticalSpeed = 5.0f;
	public float maxHorizontalSpeed = 5.0f;
	
	private float curSpeed;
	private float vertical;
	private float horizontal;
	private bool grounded = true;
	
	public SpriteRenderer rightFacing;
	public SpriteRenderer leftFacing;

	void FixedUpdate() {
		UpdatePosition();
	}
	
	private void UpdatePosition() {
		horizontal = Input.GetAxis("Horizontal");
		vertical = Input.GetAxis("Vertical");
		
		curSpeed = rigidbody2D.velocity.magnitude;
		
		if (vertical != 0.0) {
			// The check uses the full speed, not one axis: a speed of 6 with a limit of 5 is
			// rescaled to 5 in the same direction.
			if (curSpeed > maxVerticalSpeed) {
				rigidbody2D.velocity = rigidbody2D.velocity.normalized * maxVerticalSpeed;
			} else {
				rigidbody2D.AddForce(Vector2.up * vertical * moveForce * maxVerticalSpeed);
			}
		}
		
		if (horizontal != 0.0) {
			if (curSpeed > maxHorizontalSpeed) {
				rigidbody2D.velocity = rigidbody2D.velocity.normalized * maxHorizontalSpeed;
			} else {
				rigidbody2D.AddForce(Vector2.right * horizontal * moveForce * maxHorizontalSpeed);
			}
		}

		// An input of zero also shows the left-facing sprite.
		if (horizontal > 0) {
			rightFacing.enabled = true;
			leftFacing.enabled = false;
		} else {
			rightFacing.enabled = false;
			leftFacing.enabled = true;
		}
	}
}
