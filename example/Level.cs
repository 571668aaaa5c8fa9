// The start: does the engine's part for one level, building in code the objects that its scene would
// hold, then runs the frame loop until a dialog shows or 120 s have passed.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
	/// <summary>
	/// Set by Load after the old level is cleared and passed by Unit to every Shooter, so units
	/// made before the first Load get null.
	/// </summary>
	static GameObject dieEffect;

	/// <summary>
	/// Position is applied after the parent, so it is a world position; by default the object sits
	/// at the origin.
	/// </summary>
	public static GameObject Make (string name, Vector3 position = default, Transform parent = null, string tag = "Untagged")
	{
		var g = new GameObject (name) { tag = tag };
		g.transform.parent = parent;
		g.transform.position = position;
		return g;
	}

	/// <summary>
	/// Returns the hidden object so it can wrap a Make call; inactive objects run no scripts and
	/// are skipped by Find and the tag lookups.
	/// </summary>
	static GameObject Hidden (GameObject g)
	{
		g.SetActive (false);
		return g;
	}

	/// <summary>
	/// The tests read the Text by the object's name; the returned RectTransform sits beside the
	/// object's own Transform.
	/// </summary>
	static RectTransform Counter (string name)
	{
		var counter = Make (name);
		counter.AddComponent<Text> ();
		return counter.AddComponent<RectTransform> ();
	}

	// The objects every level has: GameManager, camera with HUD and dialogs, castle, player and timer.
	public static void Load (int level)
	{
		// Must come first: it removes every object, waiting coroutine and pending destroy, so
		// anything made earlier would be lost.
		Application.LoadLevel (level);
		dieEffect = Hidden (Make ("DieEffect"));
		var manager = Make ("GameManager");
		manager.AddComponent<ScoreMeter> ();
		manager.AddComponent<PlayerHealthSystem> ();
		var spawner = manager.AddComponent<EnemySpawner> ();
		// The wave template is a whole enemy kept hidden, so it neither fights nor counts as a
		// tagged enemy; its clones come out active.
		spawner.enemyPrefabs = new [] { Hidden (Unit ("Enemy", default, false, 10, 5).gameObject) };
		// reSpawnEnemies takes these by i modulo two, so three enemies land at x -20, 20, -20.
		spawner.spawnPoints = new [] { Make ("SpawnPoint", new Vector3 (-20, 0, 60)).transform, Make ("SpawnPoint", new Vector3 (20, 0, 60)).transform };

		var camera = Make ("Main Camera", new Vector3 (0, 10, -10), null, "MainCamera");
		var controller = camera.AddComponent<TimeController> ();
		controller.cam = camera.AddComponent<Camera> ();
		controller.maincamera = camera;
		controller.EnemyKilled = Counter ("EnemyKilled");
		controller.AnimalKilled = Counter ("AnimalKilled");
		var dialogs = camera.AddComponent<GameDialogs> ();
		dialogs.heathBar = Make ("HealthBar");
		dialogs.btn_Shoot = Make ("btn_Shoot");
		// Each panel starts hidden; a dialog shows by SetActive(true), which Main's loop watches.
		dialogs.successPanel = Hidden (Make ("Dia_Success"));
		dialogs.failedPanel = Hidden (Make ("Dia_Failed"));
		dialogs.failedPanel.AddComponent<Text> ();
		dialogs.timesUpPanel = Hidden (Make ("Dia_TimesUp"));

		Make ("Castle", default, null, "Castle");
		Make ("Player", new Vector3 (0, 0, -1), null, "Player").AddComponent<PlayerHealthScript> ();
		var display = Make ("TimerDisplay");
		display.AddComponent<TextMesh> ();
		display.AddComponent<Timer> ().SetTimeDuration (1);
	}

	// An enemy fights the helpers and the castle; a helper fights the enemies.
	public static Shooter Unit (string name, Vector3 position, bool helper, float lives, float damage)
	{
		// The unit's tag and its attackTag are always opposite sides, so each side finds its foes
		// by tag.
		var g = Make (name, position, null, helper ? "Helper" : "Enemy");
		// Agents stop within 2 units of their destination, which is how far apart the tests expect
		// fighters to end.
		g.AddComponent<NavMeshAgent> ().stoppingDistance = 2;
		g.AddComponent<Animator> ();
		Make ("Healthbar", position, Make ("Health", position, g.transform).transform).AddComponent<Slider> ();
		var unit = g.AddComponent<Shooter> ();
		unit.dieEffect = dieEffect;
		unit.attackTag = helper ? "Enemy" : "Helper";
		unit.attackCastleTag = "Castle";
		unit.minAttackDistance = 50;
		unit.castleStoppingDistance = 100;
		unit.amIPlayerHelper = helper;
		unit.lives = lives;
		unit.damage = damage;
		return unit;
	}

	public static StillEnemy Gunman (Vector3 position, float farDist)
	{
		var g = Make ("Gunman", position);
		g.AddComponent<Animation> ();
		g.AddComponent<AudioSource> ();
		var gunman = g.AddComponent<StillEnemy> ();
		gunman.Myself = g.transform;
		gunman.fireSpark = Make ("FireSpark", position, g.transform).transform;
		gunman.farDist = farDist;
		gunman.animationPlay = "Walk";
		gunman.enemyshootingSound = new AudioClip { name = "enemyshooting" };
		return gunman;
	}

	public static void Main (string[] args)
	{
		// Level 4 without an argument; a non-numeric argument makes int.Parse throw.
		Load (args.Length > 0 ? int.Parse (args [0]) : 4);
		for (int i = 0; i < 5; i++)
			Unit ("Enemy" + i, new Vector3 (i * 5 - 10, 0, 40), false, 10, 5);
		Unit ("Tank", new Vector3 (-5, 0, 15), true, 300, 20).isMayPlayerisTank = true;
		Unit ("Soldier", new Vector3 (5, 0, 15), true, 300, 20);
		Gunman (new Vector3 (0, 0, -13), 10);

		var dialogs = GameObject.FindWithTag ("MainCamera").GetComponent<GameDialogs> ();
		var panels = new [] { dialogs.successPanel, dialogs.failedPanel, dialogs.timesUpPanel };
		// Each pass runs one second, 50 frames of 0.02 s; the panels are checked before each pass,
		// so the loop stops at the first second that ends with a dialog shown, or after 120.
		for (int s = 0; s < 120 && !panels.Any (p => p.activeSelf); s++)
			Engine.Run (1);

		var manager = GameObject.Find ("GameManager");
		var score = manager.GetComponent<ScoreMeter> ();
		Console.WriteLine ("kills: " + TimeController.enemyCounter + ", police kills: " + TimeController.policeCounter);
		Console.WriteLine ("score: " + score.score + " (" + string.Join (", ", score.killsByName.Select (k => k.Key + ": " + k.Value)) + ")");
		Console.WriteLine ("player Life: " + manager.GetComponent<PlayerHealthSystem> ().Life);
		Console.WriteLine ("timer: " + GameObject.Find ("TimerDisplay").GetComponent<TextMesh> ().text);
		Console.WriteLine ("dialog: " + (panels.FirstOrDefault (p => p.activeSelf)?.name ?? "none"));
	}
}
