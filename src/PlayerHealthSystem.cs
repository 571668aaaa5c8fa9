using UnityEngine;

/// <summary>
/// The player's life on the GameManager, 1 when full.
/// </summary>
public class PlayerHealthSystem : MonoBehaviour
{
	public float Life = 1;
}
