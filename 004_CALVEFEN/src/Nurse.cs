/*
 * Enemy that raises other enemies' health. When the level accepts its registration, it boosts
 * every current enemy and subscribes a handler that boosts each newly spawned one. Death or
 * destruction unregisters it, and the handler is dropped when the level reports success.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Game/Enemy/Nurse")]
public class Nurse : Enemy, ICountedEnemy
{
    /// <summary>
    /// Shared by all Nurses and read by the static spawn handler; each Start overwrites it.
    /// </summary>
    private static float s_raisePercent = 0;

    // Use this for initialization
    protected void Start()
    {
        base.Start();

        if (Level.Instance.RegisterCountedEnemy(this))
        {
            Level.Instance.RegisterSpawnHandler(OnSpawn);
            foreach (var enemy in Level.Instance.Enemies)
            {
                enemy.RaiseHp(m_hpRaisePercent);
            }
        }

        s_raisePercent = m_hpRaisePercent;
    }

    protected void OnDestroy()
    {
        UnregisterCountedEnemy();

        base.OnDestroy();
    }

    protected override void OnDeath()
    {
        UnregisterCountedEnemy();
        base.OnDeath();
    }

    private void UnregisterCountedEnemy()
    {
        if (Level.Instance.UnregisterCountedEnemy(this))
        {
            Level.Instance.UnregisterSpawnHandler(OnSpawn);
        }
    }

    private static void OnSpawn(Actor actor)
    {
        Enemy enemy = actor as Enemy;
        if (enemy != null)
        {
            enemy.RaiseHp(s_raisePercent);
        }
    }

    #region ICountedEnemy

    /// <summary>
    /// Every Nurse returns the same key.
    /// </summary>
    public object CounterKey { get { return typeof(Nurse); } }

    #endregion

    public float m_hpRaisePercent = 0.2f;
}
