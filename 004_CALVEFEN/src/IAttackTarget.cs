using UnityEngine;

/// <summary>
/// Anything an enemy or a turret can aim at and hurt.
/// </summary>
public interface IAttackTarget
{
	Vector3 Position { get; }
	float EntityRadius { get; }
	Vector3 AttackPoint { get; }
	bool IsDied { get; }
	float HP { get; }
	bool TakeDamage(Actor Instigator, float attackPower, Transform part, Vector3 point);
}
