/*
 * Teleports the user to a random NavMesh point near it. Process waits 0.5 s, attaches an effect,
 * waits 0.3 s more, moves the user and, for a Ghost, calls Hide(true). CheckTrigger always returns
 * false, so this skill never fires through its own check.
 */
using System.Collections;
using UnityEngine;

public class RandomFlashSkill : Skill
{
    public ParticleSystem m_effect;
    public float m_maxRadius = 7f;
    public float m_minRadius = 3f;
    private ParticleSystem m_effectInstance;
    private float m_delayFlash = 0.5f;

    public override bool CheckTrigger()
    {
        return false;
    }

    public override IEnumerable Process()
    {
        float time = m_delayFlash;
        while (time > 0)
        {
            yield return null;
            time -= Time.deltaTime;
        }

        //特效
        SpawnEffect();

        //闪烁前停顿一下
        time = 0.3f;
        while (time > 0)
        {
            yield return null;
            time -= Time.deltaTime;
        }

        //随机闪烁
        User.transform.position = RandomPoint();

        Ghost gh = GetUser<Ghost>();
        if (gh != null)
        {
            gh.Hide(true);
        }
    }

    public void SpawnEffect()
    {
        m_effectInstance = Level.Instance.EffectManager.Spawn(m_effect, Vector3.zero);
        if (m_effectInstance != null)
        {
            m_effectInstance.transform.parent = User.transform;
            m_effectInstance.transform.localPosition = Vector3.zero;
            m_effectInstance.Play();
        }
    }

    private Vector3 RandomPoint()
    {
        //在MaxRadius与MinRadius间，用均匀分布来随机决定水平偏移。
        //避免随机数偏向距离较近的范围。

        float range = m_maxRadius - m_minRadius;

        float x = UnityEngine.Random.Range(-range, range);
        float z = UnityEngine.Random.Range(-range, range);

        // Pushing each axis out by m_minRadius keeps |x| and |z| between 3 and 7 with the
        // defaults, e.g. -1.5 becomes -4.5; Mathf.Sign(0) is 1, so zero maps to +3.
        x += Mathf.Sign(x) * m_minRadius;
        z += Mathf.Sign(z) * m_minRadius;

        Vector3 pos = new Vector3(x, 0, z) + transform.position;

        NavMeshHit hit;
        if (NavMesh.SamplePosition(pos, out hit, 1.0f, NavMesh.AllAreas))
        {
            return hit.position;
        }

        // If there is no NavMesh within 1 unit, the user stays where it is.
        return User.transform.position;
    }
}
