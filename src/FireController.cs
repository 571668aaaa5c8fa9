using UnityEngine;

/// <summary>
/// The player's gun; behiendTheHouse is the player's cover, which castle attackers can't hurt.
/// </summary>
public class FireController : MonoBehaviour
{
	public static bool behiendTheHouse;
}
