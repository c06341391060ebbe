/*
 * Adds a reaction to turret damage on top of the base enemy. A hit from a MechanicalTurret that
 * lowers HP, when that turret is not already the attack target, switches the gorilla into a state
 * that attacks it.
 */
using CALVEFEN;
using UnityEngine;

public class Gorilla : Enemy
{
	#region State
	private class State_AttackTurret : AiPawn.StateBase { }
	
	private static readonly State_AttackTurret AttackTurretState = new State_AttackTurret();
	#endregion
	
	protected override void SetDefaultState()
	{
		base.SetDefaultState();
	}

	public override bool TakeDamageFromWeapon(Actor Instigator, CALVEFEN.Weapon weapon, float damage, Transform part, Vector3 point)
	{
		float oldHp = Hp;
		if(base.TakeDamageFromWeapon(Instigator, weapon, damage, part, point))
		{
			return true;			
		}
		
		// A hit that leaves HP unchanged never triggers the switch to the turret.
		if(oldHp != Hp)
		{
			MechanicalTurret turret = weapon as MechanicalTurret;
			// 如果不是正在攻击炮台
			if(turret && AttackTarget != turret)
			{
				OnDamageFromTurret(turret);
			}
		}
		
		return false;
	}
	
	protected virtual void OnDamageFromTurret(MechanicalTurret turret)
	{
		SetState(AttackTurretState, AttackProcess(turret), null);
	}	
}
