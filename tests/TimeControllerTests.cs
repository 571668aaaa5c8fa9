/*
 * Checks the TimeController that Level.Load puts on the camera by setting its static counters and
 * flags between short runs and watching the counters' Text, the HUD and the dialog panels. The
 * tests tie goals to level numbers: five kills on 4, police kills on 11, a wave on 8, a countdown
 * on 2.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimeControllerTests
{
	static GameDialogs Dialogs => GameObject.FindWithTag ("MainCamera").GetComponent<GameDialogs> ();
	/// <summary>
	/// Finds the counter by name and reads the Text that Level's Counter gave it.
	/// </summary>
	static string Shown (string counter) => GameObject.Find (counter).GetComponent<Text> ().text;

	// Hides a shown dialog and lets play go on: no second one follows.
	static void AssertShownOnce (GameObject panel)
	{
		panel.SetActive (false);
		// Showing a dialog leaves timeScale at 0, which would make every frame's deltaTime 0, so
		// it is put back before running on.
		Time.timeScale = 1;
		Engine.Run (3);
		Assert.False (panel.activeSelf);
	}

	[Fact]
	public void StartPlaysLevelFourToSuccess ()
	{
		Level.Main (new string[0]);
		Assert.Equal (5, TimeController.enemyCounter);
		Assert.True (Dialogs.successPanel.activeSelf);
	}

	[Fact]
	public void KillGoalHidesTheHudThenFreezesTimeAndSucceeds ()
	{
		Level.Load (4);
		// A first short run lets Start go before the counters are set.
		Engine.Run (0.1f);
		TimeController.enemyCounter = 4;
		TimeController.animalCounter = 2;
		Engine.Run (0.1f);
		Assert.Equal ("4", Shown ("EnemyKilled"));
		Assert.Equal ("2", Shown ("AnimalKilled"));
		Assert.True (Dialogs.heathBar.activeSelf);

		TimeController.enemyCounter = 5;
		Engine.Run (0.1f);
		Assert.False (Dialogs.heathBar.activeSelf);
		Assert.False (Dialogs.btn_Shoot.activeSelf);
		// Success shows between 2.4 and 2.6 s after the goal is met, while the HUD goes at once.
		Engine.Run (2.3f);
		Assert.False (Dialogs.successPanel.activeSelf);
		Engine.Run (0.2f);
		Assert.True (Dialogs.successPanel.activeSelf);
		Assert.Equal (0, Time.timeScale);
		AssertShownOnce (Dialogs.successPanel);
	}

	[Fact]
	public void PoliceLevelCountsPoliceAsItsGoal ()
	{
		Level.Load (11);
		Engine.Run (0.1f);
		TimeController.policeCounter = 12;
		Engine.Run (3);
		Assert.Equal ("12", Shown ("EnemyKilled"));
		Assert.True (Dialogs.successPanel.activeSelf);
		Assert.False (Dialogs.failedPanel.activeSelf);
	}

	[Fact]
	public void WaveSpawnsItsEnemiesOnce ()
	{
		Level.Load (8);
		Engine.Run (0.1f);
		TimeController.enemyCounter = 8;
		Engine.Run (1);
		Assert.Equal (6, GameObject.FindGameObjectsWithTag ("Enemy").Length);
		Assert.Equal ("Enemy(Clone)", GameObject.FindWithTag ("Enemy").name);
	}

	[Fact]
	public void PoliceKillAndHeliCrashFailTheLevel ()
	{
		Level.Load (4);
		Engine.Run (0.1f);
		TimeController.policeCounter = 1;
		Engine.Run (2.4f);
		Assert.False (Dialogs.failedPanel.activeSelf);
		Engine.Run (0.2f);
		Assert.True (Dialogs.failedPanel.activeSelf);
		Assert.Equal ("Do Not kill the Police Man!", Dialogs.failedPanel.GetComponent<Text> ().text);
		Assert.Equal (0, Time.timeScale);
		AssertShownOnce (Dialogs.failedPanel);

		Level.Load (4);
		Engine.Run (0.1f);
		TimeController.heliIsCrashed = true;
		Engine.Run (1.1f);
		Assert.True (Dialogs.failedPanel.activeSelf);
		Assert.Equal ("", Dialogs.failedPanel.GetComponent<Text> ().text);
		AssertShownOnce (Dialogs.failedPanel);
	}

	[Fact]
	public void CountdownSucceedsWhenItRunsOutAndWaitsWhilePaused ()
	{
		Level.Load (2);
		Engine.Run (50);
		TimeController.isGamePaused = true;
		Engine.Run (60);
		TimeController.isGamePaused = false;
		// 50 + 49.9 = 99.9 unpaused seconds are not enough and 100.1 are; the 60 paused seconds
		// don't count.
		Engine.Run (49.9f);
		Assert.False (Dialogs.successPanel.activeSelf);
		Engine.Run (0.2f);
		Assert.True (Dialogs.successPanel.activeSelf);
	}

	[Fact]
	public void EscapeLoadsLevelTwoOnAndroidOnly ()
	{
		Level.Load (4);
		// The released key lasts one frame, as Input.released is cleared at each frame's end.
		Engine.ReleaseKey (KeyCode.Escape);
		Engine.Run (0.1f);
		Assert.Equal (4, Application.loadedLevel);

		Application.platform = RuntimePlatform.Android;
		Engine.ReleaseKey (KeyCode.Escape);
		Engine.Run (0.1f);
		// Platform is static, so it is put back for later tests.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Equal (2, Application.loadedLevel);
	}
}
