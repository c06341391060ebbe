using UnityEngine;


/// <summary>
/// AI动作回调类
/// 所有普通攻击的方法回调也在这里
/// </summary>
public class AiPawnAnimationEventCallback : MonoBehaviour
{
	/// <summary>
	/// AI角色基类指针
	/// </summary>
	protected AiPawn	m_aiPawn;

	private void Start()
	{
		// This component must sit on a direct child of the pawn, since the pawn is looked up on
		// the parent only.
		m_aiPawn = transform.parent.GetComponent<AiPawn>();
	}
	/// <summary>
	/// 普通攻击动画
	/// </summary>
	private void Attack()
	{
		if (m_aiPawn != null)
		{
			m_aiPawn.OnAnimationAttack();
		}
	}
	/// <summary>
	/// 射弹(4个特别类型动画)
	/// </summary>
	private void Project()
	{
		if (m_aiPawn != null)
		{
			m_aiPawn.OnAnimationProject();
		}
	}
	/// <summary>
	/// 播放攻击音效的回调方法
	/// </summary>
	private void PlayerAttackSound()
	{
		// The sound events only act when the pawn is an Enemy; other pawns ignore them.
		if (m_aiPawn != null && m_aiPawn is Enemy)
		{
			Enemy enemy = (Enemy)m_aiPawn;
			enemy.PlayAtkSound();
		}
	}
	/// <summary>
	/// 播放受伤音效的回调方法
	/// </summary>
	private void PlayerHurtSound()
	{
		if (m_aiPawn != null && m_aiPawn is Enemy)
		{
			Enemy enemy = (Enemy)m_aiPawn;
			enemy.PlayHurtSound();
		}
	}
    /// <summary>
    /// 技能攻击动作回调方法
    /// </summary>
    private void SkillAttack()
    {
        if (m_aiPawn != null)
        {
            m_aiPawn.OnAnimationSkillAttack();
        }
    }
	/// <summary>
	/// 技能回调方法
	/// </summary>
	private void OnAnimationSkill(string name)
	{
		if (m_aiPawn != null)
		{
			m_aiPawn.OnAnimationSkill(name);
		}
	}
}
