/*
 * A ranged ghost enemy that hides by swapping every skinned renderer to three hide materials
 * loaded from Resources. It reappears with its original materials when it is about to attack, is
 * damaged or dies. While hidden, Update shows or hides the mesh by its distance to the player.
 * While shown, Update hides it again after m_showTime real seconds, unless a skill or death state
 * is active. Hide keeps m_bHide and m_showTimeCount in step, so every reappearance restarts that
 * countdown. After attacking, the ghost uses a random flash skill.
 */
using UnityEngine;

#region 包含
using System.Collections.Generic;
using CALVEFEN;
using TPair = System.Collections.Generic.KeyValuePair<int, int>;
#endregion

/// <summary>
/// 鬼魂远程兵
/// </summary>
public class Ghost : Enemy {

    public CALVEFEN.SocketedEffect m_showEffect;//出现特效
    public CALVEFEN.SocketedEffect m_hideEffect;//隐身特效

    private bool m_bHide = false;//隐身标示
    //标示隐身自动结束时间
    private float m_showTimeCount;
    private float m_completeHideDistance = 7;//完全隐身距离
    private float m_showTime = 3;//隐身后3秒出现
    private SkinnedMeshRenderer[] skinnedMeshRender;
    private Material[] oldMaterials;
    private Material[][] m_oldRendererMaterials;//每个渲染器的旧材质
    private Material[] materials = new Material[3];

    protected void Awake()
    {
        base.Awake();
    }

    protected void Start()
    {
        base.Start();
        Material material1 = Resources.Load("Ghost/Ghost_hide01") as Material;
        Material material2 = Resources.Load("Ghost/Ghost_hide02") as Material;
        Material material3 = Resources.Load("Ghost/Ghost_hide03") as Material;
        materials[0] = material1;
        materials[1] = material2;
        materials[2] = material3;

        // Start needs at least one SkinnedMeshRenderer under this object, because index 0 is read
        // below.
        skinnedMeshRender = GetComponentsInChildren<SkinnedMeshRenderer>();

        //旧材质
        oldMaterials = skinnedMeshRender[0].materials;
        m_oldRendererMaterials = new Material[skinnedMeshRender.Length][];
        for (int i = 0; i < skinnedMeshRender.Length; i++)
        {
            // Each renderer's own materials are saved so that Hide(false) can restore them one to
            // one.
            m_oldRendererMaterials[i] = skinnedMeshRender[i].materials;
        }
        // m_bHide starts false, so this call is not skipped and the ghost begins hidden.
        Hide(true);//隐身
    }

    //是否隐身
    public override bool IsHidden
    {
        get { return m_bHide; }
    }

    //攻击玩家前出现
    public override void OnPreAttack()
    {
        Hide(false);
        ShowEffect();
        base.OnPreAttack();
    }

    //攻击玩家后瞬移
    public override void OnPostAttack()
    {
        UseSkill(typeof(RandomFlashSkill));
    }

    //被攻击时出现
    protected override void OnDamage(Transform part)
    {
        Hide(false);
        ShowEffect();
        base.OnDamage(part);
    }

    //死亡时出现
    protected override void OnDeath()
    {
        Hide(false);
        ShowEffect();
        base.OnDeath();
    }

    protected void Update()
    {
        base.Update(); //此函数影响大, 要慎用

        if (IsHidden)
        {//如果隐身, 计算显示影响
            float distance = 0;
            // With no level or no player the distance stays 0, which counts as near and keeps the
            // mesh visible.
            if (Level.Instance != null && Level.Instance.Player != null)//预防玩家死亡后，在调用BUG
            {
                PlayerController player = Level.Instance.Player as PlayerController;
                distance = Vector3.Distance(transform.position, player.transform.position);
            }
            // Beyond 7 units the mesh is fully hidden; within that range the hide materials are
            // shown.
            if (distance > m_completeHideDistance)      //avoid hide and unhide action,
                CALVEFENCommon.EnableVisible(m_mesh, false); //hide middle 
            else
                CALVEFENCommon.EnableVisible(m_mesh, true);
        }
        else
        {
            if (m_state == AiPawn.SkillState || m_state == AiPawn.DeathState)//技能和死亡中隐形不自动结束
                return;
            //否则隐身自动结束
            if (Time.realtimeSinceStartup - m_showTimeCount > m_showTime)
            {
                Hide(true);
                HideEffect();
            }
        }
    }

    //出现特效
    public void ShowEffect()
    {
        m_showEffect.Play();
    }

    //隐身特效
    public void HideEffect()
    {
        m_hideEffect.Play();
    }

    //隐身
    public void Hide(bool hide)
    {
        // A repeat call with the same value does nothing, so a second Hide(false) doesn't restart
        // the show timer.
        if (hide == IsHidden)
            return;

        if (hide)
        {
            for (int i = 0; i < skinnedMeshRender.Length; i++)
            {
                // Every renderer gets the same shared three-material array.
                skinnedMeshRender[i].materials = materials;
            }
            
            CALVEFENCommon.EnableVisible(m_uiSlot.transform, false);
            CALVEFENCommon.EnableVisible(m_shadow, false);
        }
        else
        { //否则隐身自动结束（不能启用GameObject, 否则要延时了）
            m_showTimeCount = Time.realtimeSinceStartup;
            CALVEFENCommon.EnableVisible(transform, true);

            for (int i = 0; i < skinnedMeshRender.Length; i++)
            {
                skinnedMeshRender[i].materials = m_oldRendererMaterials[i];
            }
            
        }
        m_bHide = hide;
    }

    //子弹和攻击
    public override bool IsTurretAttackable()
    {
        // Always false, so the ghost reports itself as not attackable by turrets.
        return false;
    }


}
