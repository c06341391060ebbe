/*
 * Enemy whose attack callback casts a straight ray from transAttack along the body's facing and
 * deals damage only when that ray meets a player. A missed or blocked shot plays no effects but
 * still calls OnPostAttack.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Game/Enemy/MysteriousKiller")]
public class MysteriousKiller : Enemy
{
    public Transform transAttack;

    public CALVEFEN.SocketedEffect fireEffect;
    public CALVEFEN.SocketedEffect tailEffect;

    // Use this for initialization
    protected new void Awake()
    {
        base.Awake();
    }

    public bool IsAttackHit()
    {
        Ray ray = new Ray(transAttack.position, transform.forward);
        // The scene layer is included so walls in front can stop the shot. Only the first returned
        // hit is examined.
        RaycastHit[] hits = CALVEFEN.HitTest.Test(ray, CALVEFEN.StaticLayer.PlayerMask | CALVEFEN.StaticLayer.SceneMask);
        if (null != hits)
        {
            PlayerController p = hits[0].transform.root.GetComponent<PlayerController>();
            if (p)
            {
                return true;
            }
        }
        return false;
    }

    public override void OnAnimationAttack()
    {
        // If the target changed since the attack began, the hit is skipped and OnPostAttack is not
        // called.
        if (!TargetChanged)
        {
            if (IsAttackHit())
            {
                fireEffect.Play();
                tailEffect.Play();

                AttackTarget.TakeDamage(this, m_attackPower, null, AttackTarget.AttackPoint);
            }

            OnPostAttack();
        }
    }

    protected override void OnDrawGizmos()
    {
        Ray ray = new Ray(transAttack.position, transform.forward);
        // Editor aid: a 100-unit green line along the attack ray.
        Debug.DrawRay(ray.origin, ray.direction * 100, Color.green);

        base.OnDrawGizmos();
    }
}
