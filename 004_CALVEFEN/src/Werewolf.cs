/*
 * Scales a werewolf enemy by its lost health. Each accepted HP change recomputes a buff factor
 * that raises attack power and, at or below a health threshold, switches the nav agent from walk
 * to run speed. Awake must run first to store the walk values and base attack power that SetHp
 * restores and multiplies.
 */
using UnityEngine;

public class Werewolf : Enemy {
    public float m_runHpPercentThreshold;
    public float m_runBaseSpeed;
    public float m_runAcceleration;
    public float m_lostHpPercentToBuff;
    private float m_walkSpeed;
    private float m_walkAcceleration;
    private float m_originalAttackPower;
    // Use this for initialization
    protected void Awake() {
        base.Awake();
        m_walkSpeed = NavAgent.speed;
        m_walkAcceleration = NavAgent.acceleration;
        m_originalAttackPower = m_attackPower;
        // Same value that SetHp sets when health is above the run threshold.
        m_movementAnimation.m_runSpeedPercentThreshold = 1.1f;
    }
    public override bool SetHp(float value) {
        if (!base.SetHp(value)) return false;
        // Example: HpPercent 0.4 and m_lostHpPercentToBuff 0.5 give 1 + 0.6 * 0.5 = 1.3.
        float buffPercent = 1f + (1f - HpPercent) * m_lostHpPercentToBuff;
        if (HpPercent <= m_runHpPercentThreshold) {
            float speed = m_runBaseSpeed * buffPercent;
            NavAgent.speed = speed;
            NavAgent.acceleration = m_runAcceleration;
            // Ratio of the stored walk speed to the current, buffed run speed.
            m_movementAnimation.m_runSpeedPercentThreshold = m_walkSpeed / speed;
        } else {
            NavAgent.speed = m_walkSpeed;
            NavAgent.acceleration = m_walkAcceleration;
            m_movementAnimation.m_runSpeedPercentThreshold = 1.1f;
        }
        m_attackPower = m_originalAttackPower * buffPercent;
        return true;
    }
    protected override void OnDamage(Transform part) {
        // When a skill triggers, base damage handling is skipped for this hit.
        if (CheckSkillTrigger()) return;
        base.OnDamage(part);
    }   
    public void SpeedUp(float fAccelAdd, float fSpeedAdd) {
    }
    public void SpeedDown(float fAccelAdd, float fSpeedAdd) {
    }
} // Werewolf
