using UnityEngine;

/// <summary>
/// On the player: each gunman's shot takes a fixed step off the Life that PlayerHealthSystem holds on
/// the GameManager.
/// </summary>
public class PlayerHealthScript : MonoBehaviour
{
	public float shotDamage = 0.05f;

	public void HealthReduce ()
	{
		GameObject.Find ("GameManager").GetComponent<PlayerHealthSystem> ().Life -= shotDamage;
	}
}
