using UnityEngine;

/// <summary>
/// The player's controls; gunCanSelectable tells whether a gun may be chosen.
/// </summary>
public class playerControll : MonoBehaviour
{
	public static bool gunCanSelectable;
}
