/*
 * Spawns helper objects around an AI pawn each time its accumulated damage passes another step of
 * its max HP. CheckTrigger compares TotalDamage with a threshold that grows with m_useCount, which
 * OnSkillStart increments. Process attaches an effect and plays the animation. After the "Spawn"
 * event sets m_bSpawn, it places m_spawnerNum objects, one per m_spawnerInerval, on sampled
 * NavMesh points kept apart from each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageSpawnSkill : Skill
{
	public GameObject m_spawnerObject;
	public string m_animationName;
	public float m_damagePerHP = 0.3f; 
	public ParticleSystem m_effect;
	public float m_spawnerArea = 2;
	public int m_spawnerNum = 4;
	public float m_spawnerInerval = 0.3f;
	
	protected List<Vector3> m_spawnPosList = new List<Vector3>();
    protected int m_useCount = 0;
	protected bool m_bSpawn = false;
	

    public override void Init()
    {
        base.Init();

        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
            pawn.AnimController.SetLayer(m_animationName, 3);
        }
    }
	
    public override bool CheckTrigger()
    {
		// The threshold rises by one step per use: MaxHp 1000 and 0.3 give 300 damage for the
		// first trigger and 600 for the second.
		float damage = User.MaxHp * m_damagePerHP * (m_useCount + 1);
		
		if (User.TotalDamage >= damage)
		{
			return true;
		}
		return false;
    }
	
	public override void OnSkillStart()
	{
		// Does not call the base method; the count feeds the next CheckTrigger threshold.
		m_useCount ++;
	}
	
	public override IEnumerable Process()
	{
        ParticleSystem effect = Level.Instance.EffectManager.Spawn(m_effect, Vector3.zero);
        if (effect != null)
        {
            effect.transform.parent = User.transform;
            effect.transform.localPosition = Vector3.zero;
            effect.Play();
        }
		
        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
            pawn.StopNav();
            pawn.AnimController.Play(m_animationName, 1.0f, 0.2f);
            while (pawn.AnimController.IsPlaying(m_animationName))
            {
				if (m_bSpawn)
				{
					m_spawnPosList.Clear();

					// This loop finishes all spawns even if the animation ends in the meantime,
					// since it does not check IsPlaying.
					for (int i = 0; i < m_spawnerNum; ++i)
					{
						Spawn();
						yield return new WaitForSeconds(m_spawnerInerval);
					}
					
					m_bSpawn = false;
				}
				
                yield return null;
            }
        }

        yield return null;
	}
	
    public override void OnAnimation(string name)
    {
        if (name == "Spawn")
        {
			m_bSpawn = true;
        }
	}
	
	public void Spawn()
	{
		Vector3 point = User.transform.position;
		Quaternion rot = Quaternion.LookRotation(Level.Instance.Player.transform.position - User.transform.position);

		// Makes up to 10 tries; if every sampled point fails or is too close, this call spawns
		// nothing.
		for (int i = 0; i < 10; ++i)
		{
			if (RandomPoint(User.transform.position, m_spawnerArea, out point))
			{
				bool tooClose = false;
				foreach (Vector3 pos in m_spawnPosList)
				{
					// The minimum spacing is area divided by count, e.g. 2 / 4 = 0.5 units between
					// spawn points of one burst.
					if (Vector3.Distance(pos, point) < (m_spawnerArea / m_spawnerNum))
					{
						tooClose = true;
						break;
					}
				}

				if (tooClose)
				{
					continue;
				}

				m_spawnPosList.Add(point);
				UnityEngine.Object.Instantiate(m_spawnerObject, point, rot);
				break;
			}
		}
	}

    bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        // Samples inside a sphere, so the point may lie above or below center; SamplePosition then
        // snaps it to the NavMesh within 1 unit or fails.
        Vector3 randomPoint = center + UnityEngine.Random.insideUnitSphere * range;
        NavMeshHit hit;
        if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas))
        {
            result = hit.position;
            return true;
        }
        result = Vector3.zero;
        return false;
    }
}
