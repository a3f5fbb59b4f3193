// The host's part: builds the scene from the scripts, takes typed input, steps the frames and prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		// LoadScene empties the object list and then calls this builder, so the builder has to be
		// set before the scene is loaded.
		SceneManager.builder = Build;
		SceneManager.LoadScene("Game");
		// Reads commands until the input ends or Application.isPlaying turns false.
		Run(Console.In);
	}

	public static void Run(TextReader input)
	{
		string line;
		// isPlaying is tested before ReadLine, so after a quit the next line stays unread in the
		// reader.
		while (Application.isPlaying && (line = input.ReadLine()) != null)
		{
			Play(line);
			// The manager and the player are found again after every line, so the printout shows
			// the objects of a reloaded scene; Find sees only active objects.
			GameManager gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
			Transform player = GameObject.Find("Player").transform;
			Console.WriteLine(gameManager.depthText.text + "  health " + gameManager.healthBar.value + "/" + gameManager.healthBar.maxValue
				+ (gameManager.endButtons.activeSelf ? "  [restart] [quit]" : "")
				+ "\nship " + player.position + "  reticle " + player.GetComponent<PlayerController>().targetIcon.position
				+ "  speed " + gameManager.speed.ToString("0.00")
				+ "  field of view " + GameObject.Find("Main Camera").GetComponent<Camera>().fieldOfView.ToString("0.0"));
			// Lists only active root objects: prefabs are inactive and children are left out, so
			// each spawned copy shows once, at its root's world position.
			foreach (GameObject o in GameObject.all)
				if (o.transform.parent == null && o.activeSelf) Console.WriteLine("  " + o.name + " " + o.transform.position);
		}
	}

	// "N word..." holds the named keys for N frames; "restart" and "quit" click the end buttons when they show.
	public static void Play(string line)
	{
		// For "3 right shoot", frames is 3, Horizontal is 1, Vertical is 0, and Shoot is held in
		// the first of the three frames only. Repeated spaces give empty words, which match no
		// key.
		string[] words = line.Trim().Split(' ');
		float Key(string word) => words.Contains(word) ? 1 : 0;
		GameManager gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		// While the end buttons are hidden, restart and quit fall through to the parse, fail it
		// and step no frames.
		if (gameManager.endButtons.activeSelf && (words[0] == "restart" || words[0] == "quit"))
		{
			if (words[0] == "restart") gameManager.Restart();
			else gameManager.Quit();
			// One frame is stepped so the click's effects pass through a full frame before the
			// status is printed.
			Frame.Step();
			return;
		}
		// A failed parse leaves frames at 0, and a negative count also steps nothing.
		int.TryParse(words[0], out int frames);
		for (int i = 0; i < frames; i++)
		{
			Input.axes["Horizontal"] = Key("right") - Key("left");
			Input.axes["Vertical"] = Key("up") - Key("down");
			// Held buttons are rebuilt every frame. Shoot is added only on the first frame, so one
			// line gives one press, while fall stays held for every frame.
			Input.buttons.Clear();
			if (words.Contains("fall")) Input.buttons.Add("Fall");
			if (words.Contains("shoot") && i == 0) Input.buttons.Add("Shoot");
			Frame.Step();
		}
	}

	/// <summary>
	/// Prefabs come first so the live objects and the manager can take references to them. Fields
	/// set after AddComponent are in place before any Start, because Start runs only in a later
	/// Frame.Step.
	/// </summary>
	public static void Build()
	{
		GameObject bullet = Prefab("Bullet", 0.25f);
		bullet.layer = 8;
		bullet.AddComponent<Bullet>();
		Rigidbody body = bullet.AddComponent<Rigidbody>();
		body.useGravity = false;
		// At 20 units per second and 1/60 s per frame, a shot moves about 0.33 along z in each
		// physics step.
		body.velocity = new Vector3(0, 0, 20);
		Child(bullet, "Model");

		GameObject enemyBullet = Prefab("Enemy Bullet", 0.25f);
		enemyBullet.AddComponent<EnemyBullet>();
		Child(enemyBullet, "Model");

		GameObject hurtParticles = Prefab("Hurt Particles", 0);

		GameObject obstacle = Prefab("Obstacle", 1.5f);
		obstacle.tag = "Obstacle";
		obstacle.AddComponent<MovingObstacle>();
		Child(obstacle, "Model").AddComponent<Renderer>();

		GameObject door = Prefab("Door", 0);
		door.AddComponent<Door>();
		Solid(Child(door, "L"), 4);
		Solid(Child(door, "R"), 4);

		GameObject ledgeGroup = Prefab("Ledge Group", 0);
		ledgeGroup.AddComponent<MovingObstacle>();
		// The ledge hangs 3 below the group's origin and the enemy 1.25 below it; while they are
		// parented, both follow the group's transform.
		GameObject ledge = Solid(Child(ledgeGroup, "Model", -3), 1);
		ledge.tag = "Obstacle";
		ledge.AddComponent<Ledge>().hurtParticles = hurtParticles;
		GameObject enemyObject = Solid(Child(ledgeGroup, "Enemy", -1.25f), 0.4f);
		enemyObject.tag = "Obstacle";
		Enemy enemy = enemyObject.AddComponent<Enemy>();
		enemy.bullet = enemyBullet;
		enemy.hurtParticles = hurtParticles;
		// Kinematic, so the physics step leaves it in place until something turns that off.
		enemyObject.AddComponent<Rigidbody>().isKinematic = true;

		GameObject player = new GameObject("Player") { tag = "Player", layer = 8 };
		player.AddComponent<Collider>();
		Child(player, "Model").AddComponent<Renderer>();
		GameObject canvas = Child(player, "Canvas");
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.bullet = bullet;
		controller.targetIcon = Child(player, "Target Icon").transform;
		controller.targetIcon2 = Child(player, "Target Icon 2").transform;
		controller.targetIcon3 = Child(player, "Target Icon 3").transform;

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.transform.position = new Vector3(0, 1, -5);
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<PlayerCamera>();

		GameObject terrain = new GameObject("Terrain");
		terrain.AddComponent<Renderer>();
		// Starts hidden, which keeps Play's restart and quit checks and the printed button hint
		// off.
		GameObject endButtons = new GameObject("End Buttons");
		endButtons.SetActive(false);

		GameManager gameManager = new GameObject("Game Manager").AddComponent<GameManager>();
		gameManager.maxHealth = 3;
		// The tests index this list: 0 is the obstacle, 1 the door and 2 the ledge group.
		gameManager.obstacles = new List<GameObject> { obstacle, door, ledgeGroup };
		gameManager.healthBar = Child(canvas, "Health Bar").AddComponent<Slider>();
		gameManager.depthText = Child(canvas, "Score").AddComponent<Text>();
		gameManager.terrain = terrain;
		gameManager.endButtons = endButtons;
	}

	// Prefabs stay inactive, so the frame step passes them by.
	static GameObject Prefab(string name, float radius)
	{
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		// A radius of 0 gives no collider, as for the door and ledge group roots and the
		// particles.
		if (radius > 0) prefab.AddComponent<Collider>().radius = radius;
		return prefab;
	}

	static GameObject Child(GameObject parent, string name, float y = 0)
	{
		GameObject child = new GameObject(name);
		// The parent is set before localPosition, because setting the parent keeps the world
		// position and recomputes the local one.
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(0, y, 0);
		return child;
	}

	static GameObject Solid(GameObject o, float radius)
	{
		o.AddComponent<Renderer>();
		o.AddComponent<Collider>().radius = radius;
		return o;
	}
}
