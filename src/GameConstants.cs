/// <summary>
/// The game's state, shared by every script. The defaults let a level play with no menu.
/// </summary>
public class GameConstants
{
	/// <summary>
	/// The player object carries this name.
	/// </summary>
	public static string SelectedWeaponName = "Rifle";
	/// <summary>
	/// Health a body hit takes: total health 6 takes three hits.
	/// </summary>
	public static float SelectedWeaponKillPower = 2f;
	public static int totalKills;
	public static int levelNo = 1;
	public static bool isFireEnabled = true;
	public static bool isGamePaused;
	public static bool isGameOver;
	public static bool isShowingObjective;
	public static bool isSlowMotionBullet;
	public static bool wasHeadShot;
}
