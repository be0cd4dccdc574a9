/*
 * Lets the claw grab a Tree it touches and drop it again with the Space key. On grab, the tree
 * becomes a child of the claw and loses its collider and rigidbody. On release, it is unparented,
 * marked hasDropped, and given new physics. Tree and Truck read that hasDropped flag to award
 * score.
 */
using UnityEngine;

public class ChopperClaw : MonoBehaviour {
	GameObject activeObject;
	public SpriteRenderer openClaw;
	public SpriteRenderer closedClaw;
	
	void Update() {
		// Release only when the held tree is still parented to the claw.
		if (Input.GetKeyDown(KeyCode.Space) && activeObject && activeObject.transform.parent == transform) {
			closedClaw.enabled = false;
			openClaw.enabled = true;
			
			activeObject.transform.parent = null;
			
			Tree t = activeObject.GetComponent<Tree>();
			t.hasDropped = true;
			
			Rigidbody2D rb = activeObject.AddComponent<Rigidbody2D>();
			rb.mass = 10.0f;
			activeObject.AddComponent<BoxCollider2D>();
			
			// For the 0.1 s before this clears, activeObject stays set, so OnTriggerEnter2D will
			// not grab a new tree.
			Invoke("ActiveObjectNeedsCleared", 0.1f);
		}
	}
	
	private void ActiveObjectNeedsCleared() {
		Debug.Log("Clearing active object");
		activeObject = null;
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		Debug.Log("OnTriggerEnter2D: Claw object -- " + other.tag + " : " + other.GetInstanceID());

		if (other.tag == "Tree" && activeObject == null) {
			// Attach the other object to my claw
			Debug.Log("Attaching object to claw!");
			ChopperClawPickedUpObject(other.gameObject);

		} else {
			Debug.Log("Claw is already holding something.");
		}
	}
	
	public void ChopperClawPickedUpObject(GameObject obj) {
		if (activeObject) {
			Tree t = activeObject.GetComponent<Tree>();
			// A tree already released while still held blocks any new pickup.
			if (t.hasDropped) {
				return;
			}
		}
		
		closedClaw.enabled = true;
		openClaw.enabled = false;
		
		// The tree hangs 0.8 units below the claw, and its physics parts are removed so the claw's
		// transform carries it.
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(0.0f, -0.8f, 0.0f);
		Destroy(obj.collider2D);
		Destroy(obj.rigidbody2D);

		activeObject = obj;
	}
}
