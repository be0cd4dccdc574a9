// Does the engine's part: builds the scenes in code as the editor would have laid them out, feeds
// the keys from standard input (see README.md) and runs the frames.
using System;
using System.Linq;
using UnityEngine;

// Registers three scene builders under the names the scripts load and starts on the title. Each
// line of standard input then becomes one batch of held keys and a frame count, and the chopper's
// position is printed after each batch while one exists. Each builder creates its scene's objects
// and fills in the script fields, using the shared helpers Make, Body, Box and Label. Prefab
// objects are deactivated as soon as they are built, so they stay out of the scene and are only
// copied by the scripts holding them.
Scenes.Register();
Engine.Load("title");
// The loop stops at end of input. An empty line still runs a single frame with no axis held.
for (string line; (line = Console.ReadLine()) != null;) {
	Scenes.Play(line);
	var chopper = GameObject.Find("Chopper");
	// UnityEngine.Object's implicit bool is false once the chopper is destroyed, and Find gives
	// null in scenes without one, so nothing prints then.
	if (chopper) Console.WriteLine("Chopper at " + chopper.transform.position);
}

public static class Scenes {
	public static void Register() {
		Engine.scenes["title"] = Title;
		Engine.scenes["game"] = Game;
		Engine.scenes["gameover"] = Over;
	}

	public static void Play(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The first word starting with a digit is the frame count. For example, "left up 5 space"
		// gives Horizontal -1, Vertical 1 and five frames, with Space pressed and released in the
		// first frame only.
		var number = words.FirstOrDefault(w => char.IsDigit(w[0]));
		Input.axes["Horizontal"] = (words.Contains("right") ? 1 : 0) - (words.Contains("left") ? 1 : 0);
		Input.axes["Vertical"] = (words.Contains("up") ? 1 : 0) - (words.Contains("down") ? 1 : 0);
		for (int i = 0; i < (number == null ? 1 : int.Parse(number)); i++) {
			// Engine.Frame clears both sets at its end, so the press lasts one frame. A count of 0
			// runs no frame at all, so the press is never added.
			if (i == 0 && words.Contains("space")) {
				Input.down.Add(KeyCode.Space);
				Input.up.Add(KeyCode.Space);
			}
			Engine.Frame();
		}
	}

	static void Title() {
		new GameObject("Title").AddComponent<TitleScreen>();
		Body(Make("Chopper sprite", -8, 0), 0).gameObject.AddComponent<QuickMove>().moveRight = true;
		Body(Make("Tree sprite", 8, -2), 0).gameObject.AddComponent<QuickMove>().moveLeft = true;
	}

	static void Game() {
		Label("Score").gameObject.AddComponent<Score>();
		Label("Clock").gameObject.AddComponent<TimeLimit>();

		var ground = Make("Ground", 0, -4);
		ground.layer = LayerMask.NameToLayer("Ground");
		Box(ground, 60, 1, false);
		var tree = Make("Tree", 0, 0);
		tree.tag = "Tree";
		Box(tree, 1, 1, false);
		// Kinematic, so Engine.Physics neither applies gravity to the tree nor moves it.
		Body(tree, 1).isKinematic = true;
		tree.AddComponent<Tree>().treeImage = tree.AddComponent<SpriteRenderer>();
		// Two children sit 0.7 below the tree's centre, one at each side. Instantiate copies their
		// local positions, so copies of the tree keep them in place.
		Make("leftGroundCheck", -0.4f, -0.7f, tree);
		Make("rightGroundCheck", 0.4f, -0.7f, tree);
		// Deactivating unlists the tree and its children, leaving it only as the prefab held by
		// Ground.
		tree.SetActive(false);
		ground.AddComponent<Ground>().treePrefab = tree;

		// Trees grow at x from -20 to -6 and 0 to 19; the truck stands in the gap between.
		var truck = Make("Truck", -3, -2.5f);
		Box(truck, 3, 1, true);
		var bed = Make("Truck base", -3, -3.25f);
		Box(bed, 3, 0.5f, false);
		truck.AddComponent<Truck>().truckBase = bed;

		var bird = Make("Bird", 0, 0);
		bird.tag = "Bird";
		bird.AddComponent<Bird>();
		Body(bird, 0);
		bird.SetActive(false);
		// One spawner sits off each edge of the playfield, at x -24 and 24, and each is flagged
		// for its own side.
		foreach (var side in new[] { -24, 24 }) {
			var spawner = Make("Spawner", side, 3).AddComponent<Spawner>();
			spawner.objects = new[] { bird };
			spawner.spawnLeft = side < 0;
			spawner.spawnRight = side > 0;
		}

		var chopper = Make("Chopper", -3, 2);
		var body = Body(chopper, 0);
		body.mass = 500;
		body.drag = 2;
		Box(chopper, 1, 1, false);
		var movement = chopper.AddComponent<ChopperMovement>();
		movement.rightFacing = chopper.AddComponent<SpriteRenderer>();
		movement.leftFacing = chopper.AddComponent<SpriteRenderer>();
		movement.rightFacing.enabled = false;
		var claw = Make("Claw", -3, 1, chopper);
		Box(claw, 1, 1, true);
		var chopperClaw = claw.AddComponent<ChopperClaw>();
		chopperClaw.openClaw = claw.AddComponent<SpriteRenderer>();
		chopperClaw.closedClaw = claw.AddComponent<SpriteRenderer>();
		chopperClaw.closedClaw.enabled = false;
	}

	static void Over() {
		var gameOver = new GameObject("Game over").AddComponent<GameOver>();
		gameOver.message = Label("Message", "Game Over");
		gameOver.highScore = Label("High score");
		gameOver.noHighScore = Label("No high score", "No new high score");
		gameOver.beatHighScore = Label("Beat high score", "You beat the high score!");
	}

	static GameObject Make(string name, float x, float y, GameObject parent = null) {
		var made = new GameObject(name);
		made.transform.parent = parent?.transform;
		made.transform.position = new Vector3(x, y, 0);
		return made;
	}

	static Rigidbody2D Body(GameObject owner, float gravityScale) {
		var body = owner.AddComponent<Rigidbody2D>();
		body.gravityScale = gravityScale;
		return body;
	}

	static void Box(GameObject owner, float width, float height, bool isTrigger) {
		var box = owner.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = isTrigger;
	}

	static GUIText Label(string name, string text = null) {
		var label = new GameObject(name).AddComponent<GUIText>();
		label.text = text;
		return label;
	}
}
