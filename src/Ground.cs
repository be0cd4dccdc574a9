using UnityEngine;
using System;

public class Ground : MonoBehaviour {
	
	public float spawnDelay;
	public float spawnTime = 5.0f;
	public GameObject treePrefab;
	
	private Transform tree;
	private int maxTrees = 13;
	
	// Use this for initialization
	void Start () {
		// With spawnDelay left at 0, the first batch appears at once, then every spawnTime
		// seconds.
		InvokeRepeating("Spawn", spawnDelay, spawnTime);
	}

	private void Spawn() {
		// Determine current NUMBER of trees
		GameObject[] trees = GameObject.FindGameObjectsWithTag("Tree");
		int numTrees = trees.Length;
		
		// This tops up to maxTrees + 1 trees: with 10 existing, it spawns 4.
		for (int i = numTrees; i <= maxTrees; i++) {
			// Pick left or right spawn
			int rand_side = UnityEngine.Random.Range(0, 2);
			
			// Determine X position
			int pos_x;
			if (rand_side == 0) {
				// The upper bound is exclusive, so x is 0..19 or -20..-6.
				pos_x = UnityEngine.Random.Range(0, 20);
			} else {
				pos_x = UnityEngine.Random.Range(-20, -5);
			}
			
			// Make the tree
			Instantiate(treePrefab, new Vector3(pos_x, -3, 0.0f), Quaternion.identity);
			
			// Pick new delay
			spawnTime -= UnityEngine.Random.Range(0.0f, 1.0f);
		}

	}
	

	void OnTriggerEnter2D(Collider2D other) {

		Debug.Log("OnTriggerEnter2D: Ground object -- " + other.tag);
		
	}

}
