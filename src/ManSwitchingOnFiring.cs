using UnityEngine;

/// <summary>
/// On the player's firing point: otherSwatMember is set once the other swat member fires, and Stand
/// enemies wait for it before they walk.
/// </summary>
public class ManSwitchingOnFiring : MonoBehaviour
{
	public bool otherSwatMember;
}
