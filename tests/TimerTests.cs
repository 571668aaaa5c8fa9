/*
 * Checks the Timer that Level.Load puts on TimerDisplay: elapsed time counts only unpaused
 * seconds, Decrement and Increment shift it, and the TextMesh shows whole seconds.
 */
using UnityEngine;
using Xunit;

public class TimerTests
{
	[Fact]
	public void TimerCountsUnpausedSecondsShiftsItsStartAndShowsWholeSeconds ()
	{
		Level.Load (1);
		var display = GameObject.Find ("TimerDisplay");
		var timer = display.GetComponent<Timer> ();
		// started in the first frame, at 0.02 s
		Engine.Run (3.5f);
		Assert.Equal (3.48f, timer.GetElapsedSeconds (), 2);
		Assert.Equal ("3Seconds", display.GetComponent<TextMesh> ().text);

		timer.pause ();
		Engine.Run (2);
		Assert.Equal (3, timer.GetElapsedTime ());
		timer.resume ();
		Engine.Run (1);
		// The 2 paused seconds add nothing: 3.48 s plus the 1 s after resuming gives 4.48.
		Assert.Equal (4.48f, timer.GetElapsedSeconds (), 2);
		Assert.Equal ("4Seconds", display.GetComponent<TextMesh> ().text);

		timer.Decrement (1);
		Assert.Equal (3.48f, timer.GetElapsedSeconds (), 2);
		timer.Increment (1);
		Assert.Equal (4.48f, timer.GetElapsedSeconds (), 2);
		// Decrement stops at 0, and from there Increment(100) still gives 0.
		timer.Decrement (10);
		Assert.Equal (0, timer.GetElapsedSeconds (), 2);
		timer.Increment (100);
		Assert.Equal (0, timer.GetElapsedSeconds (), 2);

		// with no delay the display follows every frame
		timer.SetTimeDuration (0);
		Engine.Run (2.5f);
		Assert.Equal ("2Seconds", display.GetComponent<TextMesh> ().text);
	}
}
