/*
 * Drives the example's scene from outside through Program.Play, the same path the console takes,
 * and asserts on the objects and numbers that result. Start sets the builder, reloads the scene
 * and steps one frame. Spawn and Shoot place copies of prefabs and step one frame, so Start and
 * the overlap checks run before anything is asserted. PlayUntil steps single frames until its
 * condition holds, and Die uses it to reach the end screen for the tests of dying, restart and
 * quit. Every test begins with LoadScene, which empties the object list, so no scene objects carry
 * over between tests.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test plays the scene that the example builds, as the example plays it.
public class GameTests
{
	static GameManager Start()
	{
		SceneManager.builder = Program.Build;
		SceneManager.LoadScene("Game");
		// One frame runs each behaviour's Start and first Update, so values such as the health bar
		// are set before a test reads them.
		Program.Play("1");
		return GameObject.Find("Game Manager").GetComponent<GameManager>();
	}

	static GameObject Spawn(GameObject prefab, float z)
	{
		GameObject spawned = Object.Instantiate(prefab, new Vector3(0, 0, z), Quaternion.identity);
		// Instantiate activates the copy; the frame after gives it Start and lets physics see it.
		Program.Play("1");
		return spawned;
	}

	static void Shoot(Transform target)
	{
		// The bullet is placed on the target itself, so the two spheres overlap in this frame's
		// physics step.
		Object.Instantiate(GameObject.Find("Player").GetComponent<PlayerController>().bullet, target.position, Quaternion.identity);
		Program.Play("1");
	}

	static int PlayUntil(System.Func<bool> done)
	{
		int frames = 0;
		// Capped at 3600 frames, which is 60 s at 1/60 s each; the count is returned even when the
		// condition never held.
		for (; !done() && frames < 3600; frames++) Program.Play("1");
		return frames;
	}

	static GameManager Die()
	{
		GameManager gameManager = Start();
		// With 1 health left, the obstacle spawned 3 units ahead ends the game in one hit.
		gameManager.health = 1;
		Spawn(gameManager.obstacles[0], 3);
		PlayUntil(() => gameManager.endButtons.activeSelf);
		return gameManager;
	}

	[Fact]
	public void StartShowsFullHealthAndNoScore()
	{
		GameManager gameManager = Start();
		Assert.Equal(3, gameManager.healthBar.value);
		Assert.Equal(3, gameManager.healthBar.maxValue);
		Assert.Equal("Score: 0000", gameManager.depthText.text);
	}

	[Fact]
	public void FlyingStopsAtTheLimitsAndBanksTheModel()
	{
		Start();
		Program.Play("240 right up");
		Transform player = GameObject.Find("Player").transform;
		Assert.Equal(3, player.position.x, 3);
		Assert.Equal(2, player.position.y, 3);
		Vector3 bank = player.Find("Model").eulerAngles;
		Assert.Equal(22.5f, bank.y, 2);
		// The bank shows as 337.5 rather than -22.5 because euler angles come back in the 0 to 360
		// range.
		Assert.Equal(360 - 22.5f, bank.z, 2);
	}

	[Fact]
	public void DivingSpeedsUpAndWidensTheViewUntilReleased()
	{
		GameManager gameManager = Start();
		Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		Program.Play("60 fall");
		float speed = gameManager.speed, view = camera.fieldOfView;
		Assert.InRange(speed, gameManager.defaultSpeed + 0.5f, gameManager.defaultSpeed * 3);
		Assert.InRange(view, 61, 75);
		Program.Play("60");
		Assert.True(gameManager.speed < speed - 0.2f);
		Assert.True(camera.fieldOfView < view - 3);
	}

	[Fact]
	public void ScoreCountsTheDistanceThatTheSpeedCovers()
	{
		GameManager gameManager = Start();
		float distance = gameManager.tunnelDistance, baseSpeed = gameManager.defaultSpeed;
		for (int i = 0; i < 60; i++)
		{
			Program.Play("1 fall");
			// Each frame should add speed times 1/60 s, divided by 50, to the distance.
			distance += gameManager.speed / 60 / 50;
		}
		Assert.Equal(distance, gameManager.tunnelDistance, 5);
		Assert.Equal(baseSpeed + 0.25f, gameManager.defaultSpeed, 3);
		gameManager.tunnelDistance = 12.3f;
		Program.Play("1");
		// 12.3 shows as 0123: each tenth of a unit is one point, padded to four digits.
		Assert.Equal("Score: 0123", gameManager.depthText.text);
	}

	[Fact]
	public void ObstaclesSpawnFarAheadAndDoorsOpenThenFade()
	{
		GameManager gameManager = Start();
		Door door = Spawn(gameManager.obstacles[1], 10).GetComponent<Door>();
		Assert.Equal(System.Math.Min(0.5f, door.openMax), door.open);
		door.transform.position = new Vector3(0, 0, 5);
		Program.Play("1");
		Assert.Equal(door.openMax, door.open);
		door.transform.position = new Vector3(0, 0, -2.5f);
		Program.Play("1");
		// At z -2.5 the door's right half is between 0.45 and 0.5 opaque; at -5 the door is gone.
		Assert.InRange(door.transform.Find("R").GetComponent<Renderer>().material.color.a, 0.45f, 0.5f);
		door.transform.position = new Vector3(0, 0, -5);
		Program.Play("1");
		Assert.Null(GameObject.Find("Door"));

		GameObject spawned = null;
		PlayUntil(() => (spawned = gameManager.obstacles.ConvertAll(o => GameObject.Find(o.name)).Find(o => o != null)) != null);
		Assert.InRange(gameManager.tunnelDistance * 50, 2.49f, 2.55f);
		// The first spawn comes once tunnelDistance times 50 reaches about 2.5, and it appears at
		// z 25.
		Assert.Equal(25, spawned.transform.position.z);
		Program.Play("1");
		Assert.True(spawned.transform.position.z < 25);
	}

	[Fact]
	public void ShotsFlyAheadAndHurtWhatTheyHit()
	{
		GameManager gameManager = Start();
		Program.Play("1 shoot");
		// Find skips the inactive prefab, so this is the fired copy.
		Transform shot = GameObject.Find("Bullet").transform;
		float z = shot.position.z;
		Program.Play("10");
		Assert.True(shot.position.z > z + 3);
		Program.Play("80");
		Assert.Null(GameObject.Find("Bullet"));

		GameObject group = Spawn(gameManager.obstacles[2], 10);
		Transform enemy = group.transform.Find("Enemy");
		Ledge ledge = group.transform.Find("Model").GetComponent<Ledge>();
		Shoot(ledge.transform);
		Assert.Equal(2, ledge.health);
		Assert.Null(enemy.parent);
		// One hit on the ledge drops its health from 3 to 2 and frees its enemy, which is
		// unparented and no longer kinematic, so it falls.
		Assert.False(enemy.GetComponent<Rigidbody>().isKinematic);
		float y = enemy.position.y;
		Program.Play("10");
		Assert.True(enemy.position.y < y);
		Shoot(enemy);
		Assert.Null(GameObject.Find("Enemy"));
		Assert.NotNull(GameObject.Find("Hurt Particles"));

		MovingObstacle obstacle = Spawn(gameManager.obstacles[0], 10).GetComponent<MovingObstacle>();
		Shoot(obstacle.transform);
		// One hit leaves 4, so four more hits destroy the obstacle.
		Assert.Equal(4, obstacle.health);
		for (int i = 0; i < 4; i++) Shoot(obstacle.transform);
		Assert.Null(GameObject.Find("Obstacle"));

		Shoot(Spawn(gameManager.obstacles[1], 10).transform.Find("L"));
		Assert.NotNull(GameObject.Find("Bullet"));
	}

	[Fact]
	public void LedgeWhoseEnemyWasShotFirstStillTakesHits()
	{
		GameManager gameManager = Start();
		Transform group = Spawn(gameManager.obstacles[2], 10).transform;
		Shoot(group.Find("Enemy"));
		for (int i = 0; i < 3; i++) Shoot(group.Find("Model"));
		Assert.Null(GameObject.Find("Ledge Group"));
	}

	[Fact]
	public void ReticleSettlesInFrontOfWhatIsAhead()
	{
		GameManager gameManager = Start();
		Transform icon = GameObject.Find("Player").GetComponent<PlayerController>().targetIcon;
		Program.Play("60");
		Assert.InRange(icon.position.z, 20, 25);
		Transform obstacle = Spawn(gameManager.obstacles[0], 10).transform;
		Program.Play("10");
		Assert.Equal(obstacle.position.z - 1, icon.position.z, 1);
	}

	[Fact]
	public void EnemiesFireAtTheShipAndTheirHitsCostHealth()
	{
		GameManager gameManager = Start();
		Spawn(gameManager.obstacles[2], 20);
		// The added 1 counts the spawn frame; the first enemy shot comes 15 / speed seconds later,
		// within 0.05 s, which is 3 frames.
		int frames = 1 + PlayUntil(() => GameObject.Find("Enemy Bullet") != null);
		Assert.InRange(frames / 60f, 15 / gameManager.speed, 15 / gameManager.speed + 0.05f);
		Program.Play("1");
		Transform shot = GameObject.Find("Enemy Bullet").transform;
		Vector3 toShip = GameObject.Find("Player").transform.position - shot.position;
		// The shot's forward lies within about 8 degrees of the line to the ship, since the cosine
		// is above 0.99.
		Assert.True(Vector3.Dot(shot.forward, toShip) > 0.99f * toShip.magnitude);
		PlayUntil(() => GameObject.Find("Enemy Bullet") == null);
		Assert.Equal(2, gameManager.health);
	}

	[Fact]
	public void FlyingIntoAnObstacleCostsHealthAndDestroysIt()
	{
		GameManager gameManager = Start();
		Spawn(gameManager.obstacles[0], 3);
		PlayUntil(() => GameObject.Find("Obstacle") == null);
		Assert.Equal(2, gameManager.health);
	}

	[Fact]
	public void AtZeroHealthTheGameEnds()
	{
		GameManager gameManager = Die();
		Transform player = GameObject.Find("Player").transform;
		Assert.True(gameManager.endButtons.activeSelf);
		Assert.Equal(0, gameManager.speed);
		Assert.False(player.Find("Canvas").gameObject.activeSelf);
		Assert.False(player.Find("Model").GetComponent<Renderer>().enabled);
		Assert.False(player.GetComponent<PlayerController>().enabled);

		Spawn(gameManager.obstacles[2], 10);
		Program.Play("1200");
		// 1200 more frames with an enemy group present still leave health at 0.
		Assert.Equal(0, gameManager.health);
	}

	[Fact]
	public void RestartGivesAFreshScene()
	{
		Die();
		Program.Play("restart");
		GameManager gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		Assert.Equal(3, gameManager.healthBar.value);
		Assert.Equal("Score: 0000", gameManager.depthText.text);
	}

	[Fact]
	public void QuitEndsTheLoop()
	{
		Die();
		StringReader input = new StringReader("quit\n1");
		Program.Run(input);
		// Run stopped after quit without reading the next line.
		Assert.Equal("1", input.ReadLine());
	}
}
