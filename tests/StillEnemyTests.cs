/*
 * Checks a gunman from Level.Gunman with farDist 5: it first walks toward the player, facing it,
 * without firing; then it plays Fire_standing with its sound and spark, and each shot in reach
 * takes 0.05 of the player's Life, three seconds apart.
 */
using UnityEngine;
using Xunit;

public class StillEnemyTests
{
	[Fact]
	public void GunmanWalksUpToThePlayerThenShootsEveryThreeSeconds ()
	{
		Level.Load (1);
		// 9 units from the player, 4 to walk
		var gunman = Level.Gunman (new Vector3 (0, 0, -10), 5);
		var audio = gunman.GetComponent<AudioSource> ();
		var health = GameObject.Find ("GameManager").GetComponent<PlayerHealthSystem> ();
		Engine.Run (1);
		Assert.Equal (-9.1f, gunman.transform.position.z, 2);
		Assert.True (gunman.transform.forward.z > 0);
		Assert.False (gunman.fireSpark.gameObject.activeSelf);
		Assert.False (audio.isPlaying);

		Engine.Run (4);
		Assert.True (gunman.GetComponent<Animation> ().IsPlaying ("Fire_standing"));
		Assert.Equal (gunman.enemyshootingSound, audio.clip);
		Assert.True (audio.isPlaying);
		Assert.True (gunman.fireSpark.gameObject.activeSelf);
		// Clearing the clip shows whether a later shot sets it again; none does in the next 2 s.
		audio.clip = null;
		Engine.Run (2);
		Assert.Null (audio.clip);
		Assert.Equal (1, health.Life);

		// in reach from 4.46 s: shots at about 7.5 s and 10.5 s
		Engine.Run (1);
		Assert.Equal (0.95f, health.Life, 3);
		Engine.Run (2);
		Assert.Equal (0.95f, health.Life, 3);
		Engine.Run (1);
		Assert.Equal (0.9f, health.Life, 3);
	}
}
