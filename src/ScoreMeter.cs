using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kill score on the GameManager: one point for each kill, and a count for each unit or castle that
/// the dead unit was fighting.
/// </summary>
public class ScoreMeter : MonoBehaviour
{
	public int score;
	public Dictionary<string, int> killsByName = new Dictionary<string, int> ();

	public void addScore (string name)
	{
		score++;
		// A unit that died before it hit anything hands null: only the score counts.
		if (name != null) {
			int kills;
			killsByName.TryGetValue (name, out kills);
			killsByName [name] = kills + 1;
		}
	}
}
