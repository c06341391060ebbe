namespace CALVEFEN
{
	/// <summary>
	/// A level's game mode, named in the level list's Mode attribute.
	/// </summary>
	public enum LevelMode
	{
		Tutorial,
		Defense,
		DefenseTimeLimited,
		Protection,
		Carnage,
		KillSpecial,
		Arcade,
		ZombieRun,
		KillSpecialEx,
		Boss,
		Round
	}
}
