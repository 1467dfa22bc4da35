using UnityEngine;

/// <summary>
/// The player, on the object named GameConstants.SelectedWeaponName: whether it fires, its health and
/// the kill count it shows.
/// </summary>
public class FPS : MonoBehaviour
{
	public bool playerisfiring;
	public float health = 100f;
	public int totalKills;

	/// <summary>
	/// An enemy's shot lowers health by 10; when none is left the game is over.
	/// </summary>
	public void DoDamage()
	{
		health -= 10f;
		if (health <= 0)
		{
			GameConstants.isGameOver = true;
		}
	}

	public void SetTotalKills(int kills)
	{
		totalKills = kills;
	}
}
