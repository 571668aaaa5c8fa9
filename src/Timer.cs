using UnityEngine;

/// <summary>
/// Elapsed-time tracker based on time since level load, minus paused time.
/// </summary>
public class Timer : MonoBehaviour
{

		private bool      isStarted;
		private bool      isPaused;

		private double    start = -1;
		private double startTime = -1;
		private double    seconds = -1;
		double start_paused_seconds = -1;
		double paused_seconds = -1;
		float  timeDelay;
		private GameObject TimeForDisplay;
		private TextMesh TM; 
	public void reset()
	{
		isStarted = false;
		start_paused_seconds = 0;
		paused_seconds = 0;
		isPaused = false;
			// start holds the level time the count begins from; elapsed = now - start -
			// paused_seconds.
			start = Time.timeSinceLevelLoad;
		startTime = 0;
	}

	void Update()
	{
		if (!Toggle())
		{
		}
		else{
			// Display refreshes once every timeDelay seconds, when Toggle returns true.
			int SecondsToShow = (int)seconds;
			TM.text = SecondsToShow.ToString()+"Seconds";
		}
	}

	public void Start()
	{
		TimeForDisplay = GameObject.Find("TimerDisplay");
		TM = TimeForDisplay.GetComponent<TextMesh>();
		reset();
		startTime = 0;
		start = Time.timeSinceLevelLoad;
		isStarted = true;
		isPaused = false;
	}
	public void pause()
	{
		start_paused_seconds = Time.timeSinceLevelLoad;
		isPaused = true;
	}

	public void resume()
	{
		isPaused = false;
		// Adds the span just paused, e.g. pause at 10 s and resume at 14 s adds 4.
		paused_seconds += Time.timeSinceLevelLoad - start_paused_seconds;
	}

	public void SetTimeDuration(float t)
	{
		timeDelay = t;
	}

	//remove specific amount of time from current timer
	public void Decrement(float t)
	{
		start += t;
			// Raising start past the current time would give negative elapsed time, so the timer
			// resets instead.
			if (start > Time.timeSinceLevelLoad)
		{
				reset();
		}
	}
	//add specific amount of time to current timer
	public void Increment(float t)
	{
		start -= t;
			if (start < 0)
			reset();
	}
	//get seconds that have elapsed since script was started as int
	public int GetElapsedTime()
	{
		if(!isPaused)
		{
			seconds = Time.timeSinceLevelLoad - start - paused_seconds;
			return (int)seconds;
		}

		return (int)seconds;
	}

	//get seconds that have elapsed since script was started as float
	public float GetElapsedSeconds()
	{
			if(!isPaused)
		{
				seconds = Time.timeSinceLevelLoad - start - paused_seconds;
				return (float)seconds;
		}
		return (float)seconds;

	}

	public bool Toggle()
	{
		if(!isPaused)
		{
				seconds = Time.timeSinceLevelLoad - start - paused_seconds;
				// Returns true once every timeDelay seconds; with timeDelay 0 it returns true on
				// every unpaused frame.
				if(seconds - startTime >= timeDelay)
				{
					startTime = seconds;
					return true;
				}
				
				return false;
		}else{
			return false;
		}

	}
}
