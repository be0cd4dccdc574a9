/*
 * Drives the scenes built in Program through Scenes.Play and checks the outcome on objects found
 * by name or tag. Each test begins with Start, whose Engine.Load clears the listed objects and
 * timed calls. Time.time, the random numbers and PlayerPrefs are static, so they carry over from
 * test to test. A frame is 0.02 seconds, so a count of 250 is five seconds of play.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests stay in one class and run one at a time.
public class GameTests {
	static GameObject Chopper => GameObject.Find("Chopper");
	static Score Score => GameObject.Find("Score").GetComponent<Score>();
	static GUIText Label(string name) => GameObject.Find(name).GetComponent<GUIText>();
	static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

	/// <summary>
	/// Even a count of "1" runs the first frame, in which the new scene's behaviours get Awake and
	/// Start.
	/// </summary>
	static void Start(string scene, string keys) {
		Scenes.Register();
		Engine.Load(scene);
		Scenes.Play(keys);
	}

	// Lowers the chopper onto a tree until the claw grabs it.
	static GameObject Grab() {
		// After one frame the trees are already planted. The chopper is then put 2.5 above the
		// first tree, which leaves its claw, 1 below the chopper, 1.5 above the tree; fifteen
		// frames of "down" close that gap.
		Start("game", "1");
		var tree = Tagged("Tree")[0];
		Chopper.transform.position = tree.transform.position + new Vector3(0, 2.5f, 0);
		Scenes.Play("down 15");
		return tree;
	}

	[Fact]
	public void SpaceOnTheTitleStartsTheGame() {
		Start("title", "space");
		Assert.Equal("game", Engine.scene);
	}

	[Fact]
	public void TitleSpritesSlideInAndStopPastTheirLines() {
		Start("title", "100");
		var fromLeft = GameObject.Find("Chopper sprite");
		var fromRight = GameObject.Find("Tree sprite");
		Assert.True(fromLeft.rigidbody2D.isKinematic && fromLeft.transform.position.x > -1);
		Assert.True(fromRight.rigidbody2D.isKinematic && fromRight.transform.position.x < 1.5f);
	}

	[Fact]
	public void ChopperFliesUnderItsSpeedCapFacingItsWay() {
		Start("game", "right 40");
		var movement = Chopper.GetComponent<ChopperMovement>();
		Assert.True(Chopper.transform.position.x > -2);
		Assert.True(movement.rightFacing.enabled && !movement.leftFacing.enabled);
		Scenes.Play("up 40");
		Assert.True(Chopper.transform.position.y > 3);
		Assert.True(movement.leftFacing.enabled && !movement.rightFacing.enabled);
		// The chopper starts well over the cap, and a single frame of steering must bring its
		// speed into 4 to 5.
		Chopper.rigidbody2D.velocity = new Vector2(10, 0);
		Scenes.Play("right");
		Assert.InRange(Chopper.rigidbody2D.velocity.magnitude, 4, 5);
		Chopper.rigidbody2D.velocity = new Vector2(0, 10);
		Scenes.Play("up");
		Assert.InRange(Chopper.rigidbody2D.velocity.magnitude, 4, 5);
	}

	[Fact]
	public void ClawGrabsATreeAndCarriesIt() {
		var tree = Grab();
		var claw = GameObject.Find("Claw");
		Assert.Same(claw.transform, tree.transform.parent);
		Assert.True(claw.GetComponent<ChopperClaw>().closedClaw.enabled);
	}

	[Fact]
	public void SpaceDropsTheTreeAndItFalls() {
		var tree = Grab();
		Scenes.Play("up 30");
		Scenes.Play("space");
		float y = tree.transform.position.y;
		Scenes.Play("5");
		Assert.Null(tree.transform.parent);
		Assert.NotNull(tree.GetComponent<BoxCollider2D>());
		Assert.True(tree.transform.position.y < y);
	}

	[Fact]
	public void TreeLandingOnTheGroundScoresTenBlinksAndGoes() {
		var tree = Grab();
		Scenes.Play("space 30");
		Assert.Equal(10, Score.score);
		Assert.False(tree.GetComponent<Tree>().treeImage.enabled);
		Scenes.Play("60");
		Assert.False(tree);
		Assert.Equal(10, Score.score);
	}

	[Fact]
	public void TreeDroppedIntoTheTruckScoresOnceBelowMinusOne() {
		var tree = Grab();
		Chopper.transform.position = new Vector3(-3, 4, 0);
		Scenes.Play("space 50");
		Assert.Equal(123, Score.score);
		// The tree is put back above the truck after scoring, and the 25 frames that follow must
		// add nothing.
		tree.transform.position = new Vector3(-3, -1, 0);
		Scenes.Play("25");
		Assert.Equal(123, Score.score);
		Scenes.Play("40");
		Assert.False(tree);

		tree = Grab();
		// Grab reloads the game, so the score restarts at 0. With the truck box stretched to 5
		// high, spanning y -5 to 0, the same drop must score nothing.
		GameObject.Find("Truck").GetComponent<BoxCollider2D>().size = new Vector2(3, 5);
		Chopper.transform.position = new Vector3(-3, 4, 0);
		Scenes.Play("space 60");
		Assert.Equal(0, Score.score);
	}

	[Fact]
	public void GroundTopsUpTheTreesEveryFiveSeconds() {
		Start("game", "1");
		Assert.Equal(14, Tagged("Tree").Length);
		foreach (var tree in Tagged("Tree")[..4]) Object.Destroy(tree);
		// 260 frames are 5.2 seconds, just over one five-second top-up.
		Scenes.Play("260");
		Assert.Equal(14, Tagged("Tree").Length);
	}

	[Fact]
	public void BirdsCrossOneAtATimeAndMoreCome() {
		Start("game", "160");
		// After 160 frames, which is 3.2 seconds, exactly one bird is flying, and it moves right.
		var bird = Assert.Single(Tagged("Bird"));
		Assert.True(bird.rigidbody2D.velocity.x > 0);
		Scenes.Play("350");
		Assert.Same(bird, Assert.Single(Tagged("Bird")));
		Scenes.Play("1100");
		Assert.False(bird);
		Assert.Single(Tagged("Bird"));
	}

	[Fact]
	public void ScoreLabelFollowsTheScore() {
		Start("game", "1");
		Score.score = 42;
		Scenes.Play("1");
		Assert.Equal("42 Tree Karma!", Label("Score").text);
	}

	[Fact]
	public void ClockTurnsRedUnderThirteenAndEndsTheRound() {
		Start("game", "100");
		Assert.NotEqual(Color.red, Label("Clock").material.color);
		// 2400 frames in all, 48 seconds, by which the clock is red. The 600 frames after that end
		// the round.
		Scenes.Play("2300");
		Assert.Equal(Color.red, Label("Clock").material.color);
		Score.score = 1000;
		Scenes.Play("600");
		Assert.Equal("gameover", Engine.scene);
		Assert.Equal(1000, PlayerPrefs.GetInt("high_score"));
		Assert.Equal(1000, PlayerPrefs.GetInt("last_score"));
	}

	[Fact]
	public void GameOverShowsTheOutcomeAndSpacePlaysAgain() {
		// PlayerPrefs outlive Engine.Load, so this test sets the keys it reads before each load.
		PlayerPrefs.SetInt("previous_high_score", 50);
		PlayerPrefs.SetInt("last_score", 10);
		Start("gameover", "1");
		Assert.Equal("Final Karma Was 10", Label("High score").text);
		PlayerPrefs.SetInt("last_score", 60);
		Start("gameover", "1");
		Assert.Equal("YAY!! New High Score is 60", Label("High score").text);
		Scenes.Play("space");
		Assert.Equal("game", Engine.scene);
	}
}
