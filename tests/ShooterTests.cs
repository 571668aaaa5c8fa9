/*
 * Checks Shooter units that Level.Unit builds, each case on a freshly loaded level: whom they
 * target and fight, what a death scores and counts, how an enemy with no foes treats the castle
 * and the player, the police cases, and damage from outside. Time moves only through Engine.Run,
 * and results are read from the units, the static TimeController counters and the GameManager's
 * ScoreMeter and PlayerHealthSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is static state: one test at a time, each loading its own level.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class ShooterTests
{
	static ScoreMeter Score => GameObject.Find ("GameManager").GetComponent<ScoreMeter> ();

	[Fact]
	public void EnemyAndHelperCloseInOnTheNearestFoeAndFight ()
	{
		Level.Load (1);
		// The Far helper is 15 units from the Orc and the Knight 10, so the Orc must pick the
		// Knight and leave Far untouched.
		var farHelper = Level.Unit ("Far", new Vector3 (0, 0, 45), true, 100, 0);
		var enemy = Level.Unit ("Orc", new Vector3 (0, 0, 30), false, 100, 10);
		var helper = Level.Unit ("Knight", new Vector3 (0, 0, 20), true, 100, 20);
		Engine.Run (3);
		Assert.Equal (helper.transform, enemy.currentTarget);
		// Each agent moves at most 3.5 × 0.02 = 0.07 a frame and both close in, so they can end up
		// to 0.14 inside the 2 stopping distance.
		Assert.InRange (Vector3.Distance (enemy.transform.position, helper.transform.position), 1.8f, 2);
		Assert.True (enemy.lives < 100 && helper.lives < 100);
		Assert.Equal (100, farHelper.lives);
		Assert.True (enemy.GetComponent<Animator> ().GetBool ("Attacking"));
		Assert.True (helper.GetComponent<Animator> ().GetBool ("Attacking"));
		var health = enemy.transform.Find ("Health");
		Assert.True (health.gameObject.activeSelf);
		Assert.InRange (health.Find ("Healthbar").GetComponent<Slider> ().value - enemy.lives, 0, 0.5f);
		Assert.False (farHelper.transform.Find ("Health").gameObject.activeSelf);
	}

	[Fact]
	public void EnemyDeathScoresItsFoeOnceAndLeavesItsEffectButHelperDeathCountsNothing ()
	{
		Level.Load (1);
		var tank = Level.Unit ("Orc", new Vector3 (0, 0, 4), false, 5, 1);
		tank.isMayPlayerisTank = true;
		Level.Unit ("Knight", new Vector3 (0, 0, 1), true, 100, 20);
		Engine.Run (1);
		Assert.False (tank);
		Assert.Equal (1, TimeController.enemyCounter);
		Assert.Equal (1, Score.score);
		Assert.Equal (1, Score.killsByName ["Knight"]);
		var effect = GameObject.Find ("GameManager").transform.Find ("DieEffect(Clone)");
		Assert.True (effect.gameObject.activeInHierarchy);
		Assert.Equal (2, effect.position.y, 3);

		// The helper dies this time: no counter or score moves and the effect clone sits at y 0.
		Level.Load (1);
		var squire = Level.Unit ("Squire", new Vector3 (0, 0, 1), true, 5, 1);
		Level.Unit ("Orc", new Vector3 (0, 0, 4), false, 100, 20);
		Engine.Run (1);
		Assert.False (squire);
		Assert.Equal (0, TimeController.enemyCounter);
		Assert.Equal (0, Score.score);
		Assert.Equal (0, GameObject.Find ("GameManager").transform.Find ("DieEffect(Clone)").position.y, 3);
	}

	[Fact]
	public void EnemyWithoutFoesHitsThePlayerAtTheCastleUnlessCoveredAndIdlesWhenItFalls ()
	{
		Level.Load (1);
		var enemy = Level.Unit ("Orc", new Vector3 (0, 0, 12), false, 100, 20);
		var health = GameObject.Find ("GameManager").GetComponent<PlayerHealthSystem> ();
		Engine.Run (4);
		Assert.True (enemy.isPlayerHitted);
		// 10 units to walk at 3.5 a second, then 0.1 Life a second
		Assert.InRange (health.Life, 0.88f, 0.9f);

		// The flag is static and outlives the test, so it is reset right after the run.
		FireController.behiendTheHouse = true;
		float life = health.Life;
		Engine.Run (1);
		FireController.behiendTheHouse = false;
		Assert.Equal (life, health.Life);

		// A hidden castle is no longer found by tag; the enemy must then stop hitting the player
		// and idle.
		GameObject.Find ("Castle").SetActive (false);
		Engine.Run (1);
		Assert.False (enemy.isPlayerHitted);
		Assert.True (enemy.GetComponent<Animator> ().GetBool ("canidle"));
		Assert.Equal (life, health.Life);
	}

	[Fact]
	public void PoliceDeathsCountApartSpareWolfboyAndPoliceClonesAreNoFoes ()
	{
		Level.Load (1);
		var police = Level.Unit ("Police", new Vector3 (0, 0, 30), false, 5, 1);
		police.amIPolice = true;
		Level.Unit ("Knight", new Vector3 (0, 0, 25), true, 100, 20);
		Engine.Run (2);
		Assert.False (police);
		Assert.Equal (1, TimeController.policeCounter);
		Assert.Equal (0, TimeController.enemyCounter);

		Level.Load (1);
		GameObject.Find ("Castle").name = "wolfboysimple";
		police = Level.Unit ("Police", new Vector3 (0, 0, 3), false, 100, 20);
		police.amIPolice = true;
		Engine.Run (1);
		Assert.False (police.isPlayerHitted);
		Assert.Equal (1, GameObject.Find ("GameManager").GetComponent<PlayerHealthSystem> ().Life);

		Level.Load (1);
		// The template is hidden before any run and so never acts; only its active Police(Clone),
		// 10 units from the Knight, could be a foe, and the Knight must still pick none.
		var prefab = Level.Unit ("Police", default, false, 100, 0).gameObject;
		prefab.SetActive (false);
		Object.Instantiate (prefab, new Vector3 (0, 0, 10), Quaternion.identity);
		var helper = Level.Unit ("Knight", new Vector3 (0, 0, 20), true, 100, 20);
		Engine.Run (1);
		Assert.False (helper.currentTarget);
	}

	[Fact]
	public void PlayersShotTakesLivesAndCreditsTheKillToTheCastle ()
	{
		Level.Load (1);
		var enemy = Level.Unit ("Orc", new Vector3 (0, 0, 30), false, 10, 1);
		// A short run lets Start go first, before damage is applied from outside.
		Engine.Run (0.1f);
		enemy.ApplyDamage (4);
		Assert.Equal (6, enemy.lives);
		enemy.ApplyDamage (6);
		// Destroyed objects are only taken out at the end of a frame, so a run must follow the
		// killing damage.
		Engine.Run (0.1f);
		Assert.False (enemy);
		Assert.Equal (1, Score.killsByName ["Castle"]);
	}
}
