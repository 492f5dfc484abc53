/// <summary>
/// Game-wide state shared by the scripts. Nothing in these scripts picks a weapon or enables fire,
/// so the rocket launcher is selected and fire is on from the start.
/// </summary>
public class GameConstants
{
	public static string SelectedWeaponName = "RocketLauncher";
	public static int SelectedWeaponKillPower = 2;
	public static bool isFireEnabled = true;
	public static bool isGamePaused;
	public static bool isGameOver;
	public static bool isShowingObjective;
	public static bool isSlowMotionBullet;
	public static bool wasHeadShot;
	public static bool isWrongKilled;
	public static bool isTimeUp;
	public static bool isMissionCompleted;
	public static int totalKills;
	public static int currentObjectivePrice;
	public static int totalCash;
	public static int rank;
	public static int levelNo;
	public static int Action;
}
