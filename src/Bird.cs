using UnityEngine;

public class Bird : MonoBehaviour {
	public bool spawnLeft = false;
	public bool spawnRight = false;

	void Awake() {
		// The Spawner sets the side after this, then calls randomizeSpeed again.
		randomizeSpeed();
	}

	public void randomizeSpeed() {
		float speed = Random.Range(2.0f, 6.0f);
		if (spawnLeft) {
			rigidbody2D.velocity = new Vector2(speed, 0);
		} else if (spawnRight) {
			rigidbody2D.velocity = new Vector2(-speed, 0);
		}
	}

	void Update() {
		// Past the playfield, so that the Spawner's count falls.
		if (transform.position.x > 25.0f || transform.position.x < -25.0f) {
			Destroy(gameObject);
		}
	}
}
