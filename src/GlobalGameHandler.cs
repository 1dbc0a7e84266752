/// <summary>
/// The game state that the scripts share across the level.
/// </summary>
public static class GlobalGameHandler
{
	public enum GameState
	{
		GameStart
	}

	public static GameState gameState;
	public static int playerNo;
	public static int PizzaNo;
	public static int LevelTargetCount;
	// The player's full health, shown on the health bar when the level starts.
	public static float damage_player = 100f;
	public static bool LevelPauseFlag;
	public static bool LevelSuccessFlag;
	public static bool LevelOverFlag;
	public static bool LevelTimesUpFlag;
	public static bool inCar;
	public static bool hitbyBullet;
	public static bool nearCar;
	public static bool locked;
	public static bool gunpicked;
	public static bool pistolSelected;
	public static bool isAttackedDoneOnce;
	public static bool isSpecialAttackNinja;
	public static bool isPlayerFlying;
}
