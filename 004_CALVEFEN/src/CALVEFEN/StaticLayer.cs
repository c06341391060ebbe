namespace CALVEFEN
{
	/// <summary>
	/// The game's physics layers and their masks. Layer 31 is the "UIMask" layer.
	/// </summary>
	public static class StaticLayer
	{
		public const int Player = 8;
		public const int Scene = 9;
		public const int Enemy = 10;
		public const int Target = 11;
		public const int Turret = 12;
		public const int TurretMap = 13;
		public const int StayStation = 14;

		public const int PlayerMask = 1 << Player;
		public const int SceneMask = 1 << Scene;
		public const int EnemyMask = 1 << Enemy;
		public const int TargetMask = 1 << Target;
		public const int TurretMask = 1 << Turret;
		public const int TurretMapMask = 1 << TurretMap;
		public const int StayStationMask = 1 << StayStation;
		public const int NoSceneMask = ~SceneMask;
	}
}
