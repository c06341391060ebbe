/*
 * A frisbee projectile and the tower that launches it. ThroughTower keeps one frisbee loaded on
 * its gun. Its fire state detaches that frisbee, starts it with the tower's attack power, spends
 * capacity, and reloads after m_fillInterval seconds. Once running, the frisbee flies straight
 * along its forward axis while spinning its body. It damages each enemy its rays cross at most
 * once per flight and removes its root object after m_Duration seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飞碟
/// </summary>
public class Frisbee : MonoBehaviour
{
    public Transform m_body;
    public Transform[] arrRayBegin;
    public float m_moveSpeed = 5;
    public float m_rotationSpeed = 80;
    public float m_Distance = 0.5f;
    public float m_detectInterval = 0.05f;
    public float m_Duration = 10f;

    private bool m_bRun = false;
    private System.Collections.Generic.List<Enemy> m_lstAttackingEnemy = new System.Collections.Generic.List<Enemy>();
    private float m_attackPower = 0.0f;

    private void Update()
    {
        if (!m_bRun)
        {
            return;
        }        
        if (Level.Instance.PAUSE)
        {
            return;
        }

        // Destroy takes effect at the end of the frame, so the rest of this update still runs.
        m_Duration -= Time.deltaTime;
        if(m_Duration <= 0){
            Destroy(transform.root.gameObject);
        }
        
        // Dropping dead enemies keeps the list short for the linear lookups in IsInAttackingEnemy.
        m_lstAttackingEnemy.RemoveAll(atkEnemy=> { return atkEnemy.Hp <= 0; } );
        m_body.Rotate(0, m_rotationSpeed * Time.deltaTime, 0);

        Vector3 v = Vector3.forward * m_moveSpeed * Time.deltaTime;
        v = transform.TransformDirection(v);
        transform.Translate(v, Space.World);

        foreach (Transform t in arrRayBegin) {
            // Each ray origin casts m_Distance along its own forward, so the origins together set
            // the width the frisbee sweeps.
            RaycastHit[] hits = Physics.RaycastAll(t.position, t.forward, m_Distance, CALVEFEN.StaticLayer.EnemyMask);
            foreach(var h in hits)
	        {
                Enemy e = h.collider.transform.root.GetComponent<Enemy>();
                if (null != e && !IsInAttackingEnemy(e))
                {
                	e.TakeDamage(null, m_attackPower, h.point);
                    m_lstAttackingEnemy.Add(e);
                }
	        }
        }
	}

    bool IsInAttackingEnemy(Enemy e)
    {
        foreach (var item in m_lstAttackingEnemy)
        {
            if (e.Equals(item))
            {
                return true;
            }
        }

        return false;
    }

    public void Run(float attackPower)
    {
        m_attackPower = attackPower;
        m_bRun = true;
    }
}

public class ThroughTower : SeekAttackTurret {
    public float m_CapacityConsume = 1;
    public float m_fillInterval = 1;
    public GameObject m_FrisbeePrefab;
    public AudioClip m_ShootAudio;

    private GameObject m_frisbeeGenarate;
    private Transform m_seekRange;

    public override void ShowHint(bool show)
    {
        m_seekRange.gameObject.SetActive(show);
    }

    protected void Awake()
    {
        base.Awake();

        // Each launch costs m_CapacityConsume instead of the default one unit.
        m_CapacityConsumeOnce = m_CapacityConsume;

        Genarate();
        m_seekRange = transform.Find("Range");
        // The range marker is scaled to the seek diameter on x and z, keeping its height.
        m_seekRange.transform.localScale = new Vector3(m_radius * 2, m_seekRange.transform.localScale.y, m_radius * 2);
    }

    protected override IEnumerator<bool> Action_Fire()
    {
        SendFrisbee();
        ConsumeCapacity();
        if (null != m_ShootAudio)
        {
            audio.PlayOneShot(m_ShootAudio);
        }

        yield return true;
        SwitchAction(Action_Idle());
    }

    private void Genarate()
    {
        if (null == m_frisbeeGenarate)
        {
        	m_frisbeeGenarate = (GameObject)Instantiate(m_FrisbeePrefab);
            m_frisbeeGenarate.transform.parent = m_gun;
            m_frisbeeGenarate.transform.localPosition = Vector3.zero;
        }
    }

    private bool SendFrisbee()
    {
        // Returns false without launching when no frisbee is loaded yet.
        if (null == m_frisbeeGenarate)
        {
        	return false;
        }

        Frisbee frisbee = m_frisbeeGenarate.GetComponent<Frisbee>();
        m_frisbeeGenarate.transform.parent = null;
        // Once unparented, local rotation is world rotation, so the frisbee takes the gun's local
        // rotation as its world heading.
        m_frisbeeGenarate.transform.localRotation = m_gun.localRotation;
        frisbee.Run(m_attackPower);
        m_frisbeeGenarate = null;

        StartCoroutine(FillFrisbee());

        return true;
    }

    private IEnumerator FillFrisbee()
    {
        yield return new WaitForSeconds(m_fillInterval);
        Genarate();
    }

    protected void Update()
    {
        base.Update();
        
        // Capacity keeps refilling through base.Update, but aiming and firing pause while it fills
        // or while the tower is broken down.
        if (IsInCapcityFilling() || BrokenDown)
        {
            return;
        }
        
        if (m_action != null)
        {
            m_action.MoveNext();
        }
    }

    public override void DestroySelf()
    {
        base.DestroySelf();
    }

    public override void ModifyProperties(Dictionary<string, float> dic)
    {
        base.ModifyProperties(dic);
        // FireInterval sets m_shootTime, the cooldown spent in Action_Idle.
        CALVEFEN.Weapon.ModifyProperty(dic, "FireInterval", ref m_shootTime);
    }
}
