/// <summary>
/// Static kill counters that any code can read or change.
/// </summary>
public static class GlobalStats {

	public static int LevelKillsCounter;
	public static int BonusKillCounter;
	public static int KillstreakCounter;
}
