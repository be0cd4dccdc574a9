/*
 * Spawns a random prefab from objects at this transform and passes the side flags on to its Bird
 * component.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {
	
	public GameObject[] objects;
	public bool spawnLeft = false;
	public bool spawnRight = false;

	public float spawnTimeLong = 10;
	public float spawnTimeShort = 3;
	public float spawnDelay = 3;
	
	// Use this for initialization
	void Start () {
		InvokeRepeating("Spawn", spawnDelay, spawnTimeShort);
		// Both schedules call Spawn. With the defaults, after 3 s it runs every 3 s and also every
		// 10 s.
		InvokeRepeating("Spawn", spawnDelay, spawnTimeLong);
	}
	
	private void Spawn() {
		GameObject[] birds = GameObject.FindGameObjectsWithTag("Bird");
		// Spawning is skipped while the count of Bird-tagged objects equals the number of prefabs.
		if (birds.Length == objects.Length)
		{
			// Do nothing
		}
		else
		{
			int index = Random.Range(0, objects.Length);
			GameObject newObj = Instantiate(objects[index], transform.position, transform.rotation) as GameObject;
			Bird newBird = newObj.GetComponent<Bird>();
			newBird.spawnLeft = spawnLeft;
			newBird.spawnRight = spawnRight;
			newBird.randomizeSpeed();
		}
	}

}
