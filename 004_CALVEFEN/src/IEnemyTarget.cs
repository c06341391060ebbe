/// <summary>
/// A target the enemies go for; Level keeps them sorted by Priority and sums their MaxHp.
/// </summary>
public interface IEnemyTarget : IAttackTarget
{
	bool Invincible { get; }
	int Priority { get; }
	int MaxHp { get; }
	float HpPercent { get; }
}
