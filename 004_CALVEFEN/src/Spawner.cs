/*
 * Loads actor templates from resource paths, then clones them each frame around a point until a
 * total is reached. Update drives the cycle: it prunes dead actors, runs a timer for a first delay
 * and then random intervals, and calls Spawn while alive plus pending stays below m_maxAlive.
 * Spawn picks a point and a template, then either calls SpawnCore directly or queues the spawn in
 * m_pendings after playing an effect. SpawnCore instantiates the clone, scales its stats and
 * tracks it in m_alived. Once everything is created and dead, the object destroys itself unless
 * Round is set; ReviseInfo resets the counters for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : Actor
{
	public bool m_delayActive;
	public SpawnerType m_type;
	public Team m_defaultTeam = Team.Computer;
	public PropertyAdjust[] m_propertyAdjust;
	public SpawnerOrder m_order;
	public int m_totality;
	public int m_maxAlive;
	public float m_firtTime;
	public float m_intervalMin = 4f;
	public float m_intervalMax = 6f;
	public float m_spawnRadio = 1.5f;
	public WayPoint m_startWayPoint;
	public ParticleSystem m_spawnEffect;
	public Action<Actor> m_onSpawn;

	/// <summary>
	/// Pending spawns are not counted here. A negative totality (unlimited) never reports true. For
	/// example, totality 5, created 5 and alive 0 gives true.
	/// </summary>
	public bool AllDied
	{
		get	{
			return ( m_totality == 0 || (m_totality > 0 && m_createdCount >= m_totality) )
				 && m_alived.Count == 0;
		}
	}

	public bool AllCreated
	{
		get { return Uncreated == 0; }
	}

	public int Created
	{
		get { return m_createdCount; }
	}

	/// <summary>
	/// A negative totality means unlimited and returns -1; for example, totality 10 with 3 created
	/// gives 7.
	/// </summary>
	public int Uncreated
	{
		get {
			if( m_totality < 0 ) {
				return -1;
			}

			return m_totality - m_createdCount;
		}
	}

	/// <summary>
	/// Counts actors not yet created plus those alive, but not pending ones; -1 for unlimited.
	/// </summary>
	public int Remainder
	{
		get {
			int num = Uncreated;
			if( num < 0 ) {
				return -1;
			}

			return num + m_alived.Count;
		}
	}

	public int Alive
	{
        get { return m_pendings.Count + m_alived.Count; }
    }

	/// <summary>
	/// After the first spawn Update sets m_firtTime to -1, so this stays true from then on.
	/// </summary>
	public bool IsBeginSpawn
	{
		get { return m_timer >= m_firtTime; }
	}

	public bool Round
	{
		get { return m_bRound; }
		set { m_bRound = value; }
	}

	/// <summary>
	/// Assigning reloads templates at once through InitData, which throws if the names can't be
	/// loaded.
	/// </summary>
	public string[] Objects {
		set { m_objects = value; InitData(); }
	}

	public float Interval {
		get { return m_interval; }
	}

	public float MinInterval {
		set { m_intervalMin = value; }
	}

	public float MaxInterval {
		set { m_intervalMax = value; }
	}

	public float SpawnRadio {
		set { m_spawnRadio = value; }
	}

	/// <summary>
	/// Returns the template at index 0, or null when the template array is empty.
	/// </summary>
	public Actor FirstActor {
		get {
			if( m_template.Length > 0 ) {
				return m_template[0];
			}
	
			return null;
		}
	}

	public int Totality
	{
		get { return m_totality; }
		set { m_totality = value; }
	}
	
	/// <summary>
	/// Templates load before deactivation, so a delayed spawner is ready when something later sets
	/// it active (SpawnerController's SpawnerSet.Active does this).
	/// </summary>
	protected void Awake()
	{
		base.Awake();
		
		InitData();

		if( m_delayActive ) {
			gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Throws unless m_objects or m_propertyAdjust names at least one prefab, and m_objects takes
	/// priority. An empty prefab entry leaves a null template slot, which also throws. Template index i matches
	/// m_propertyAdjust index i, which AdjustProperty relies on.
	/// </summary>
	public void InitData()
	{
		string[] objects = null;

		if( m_objects!=null && m_objects.Length>0 ) {
			objects = m_objects;
		}
		else if( m_propertyAdjust!=null && m_propertyAdjust.Length>0 ) {
			objects = new string[m_propertyAdjust.Length];

			for( int i=0; i<m_propertyAdjust.Length; i++ ) {
				if( string.IsNullOrEmpty(m_propertyAdjust[i].prefab) ) {
					continue;
				}

				objects[i] = m_propertyAdjust[i].prefab;
			}
		}

		if( objects==null || objects.Length<=0 ) {
			throw new ArgumentException( "No object to be spawned by spawner" );
		}

		m_template = new Actor[objects.Length];
		for( int i=0; i<objects.Length; i++ ) {
			if( string.IsNullOrEmpty(objects[i]) ) {
				continue;
			}

			Actor template = Resources.Load( objects[i], typeof(Actor) ) as Actor;
			if( template==null ) {
				throw new ArgumentException( string.Format("Invalid object '{0}' in spawner '{1}'", objects[i], gameObject.name) );
			}

			m_template[i] = template;
		}

		if( m_template==null || m_template.Length==0 || Array.FindIndex( m_template, (Actor actor) => actor==null )>=0 ) {
			throw new ArgumentException( string.Format("No object to be spawned by spawner '{0}' ", transform.name) );
		}

		// Copies the current tuning values into m_info.
		BackUpInfo();
	}

	void BackUpInfo()
	{
		m_info.m_totality = m_totality;
		m_info.m_maxAlive = m_maxAlive;
		m_info.m_firtTime = m_firtTime;
		m_info.m_intervalMin = m_intervalMin;
		m_info.m_intervalMax = m_intervalMax;
		m_info.m_spawnRadio = m_spawnRadio;
		m_info.m_startWayPoint = m_startWayPoint;
		m_info.m_spawnEffect = m_spawnEffect;
	}

	/// <summary>
	/// Clearing m_alived drops tracking of actors spawned earlier, and a null info only resets the
	/// counters. A null waypoint or effect in info keeps the current one.
	/// </summary>
	public void ReviseInfo( SpawnerStruct info )
	{
		m_alived.Clear();
		m_timer = 0;
		m_createdCount = 0;
		m_pendings.Clear();

		if( info!=null ) {
			m_totality = info.m_totality;
			m_maxAlive = info.m_maxAlive;
			m_firtTime = info.m_firtTime;
			m_intervalMin = info.m_intervalMin;
			m_intervalMax = info.m_intervalMax;
			m_spawnRadio = info.m_spawnRadio;

			if( info.m_startWayPoint != null ) {
				m_startWayPoint = info.m_startWayPoint;
			}

			if( info.m_spawnEffect != null ) {
				m_spawnEffect = info.m_spawnEffect;
			}
		}
	}
	
	float GetInterval()
	{
		// The float Range includes both ends, so with the defaults 4 and 6 the wait is any value
		// from 4 to 6 seconds.
		float interval = UnityEngine.Random.Range( m_intervalMin, m_intervalMax );
		return interval;
	}

	protected  override void Update()
	{
		// AllDied is checked first, so a finished spawner stops here each frame; with Round set it
		// just idles until ReviseInfo resets it.
		if( AllDied ) {
			if(m_bRound == false)
				Destroy( gameObject );

			return;
		}

		// update alive spawners
		if( m_alived.Count>0 ) {
			// Destroyed Unity objects compare equal to null, so they are removed. Pawns that
			// report IsDied are dropped even while their object still exists.
			m_alived.RemoveAll( (Actor e) => {
				if( e == null ) {
					return true;
				}

				Pawn p = e as Pawn;
				if( p && p.IsDied ) {
					return true;
				}

				return false;
			} );
		}

		// A negative totality spawns without limit.
		if( m_totality<0 || m_createdCount<m_totality ) {
			// spawner tick
			m_timer += Time.deltaTime;
			// Pending entries count toward the cap, so a queued spawn already holds a slot. A
			// m_maxAlive of 0 blocks spawning entirely.
			if( m_alived.Count+m_pendings.Count < m_maxAlive ) {
				// m_firtTime >= 0 marks the first-spawn phase. Setting it to -1 switches to the
				// interval phase: with m_firtTime 2, the first actor appears at timer 2, the timer
				// resets and a new interval (for example 5.3) is drawn.
				if( m_firtTime >= 0 ) {
					if( m_timer >= m_firtTime ) {
						Spawn();
						
						m_timer = 0;
						m_firtTime = -1;
						m_interval = GetInterval();
					}
				}
				else {
					// The timer keeps running while the cap is reached, so a spawn fires as soon
					// as a slot frees if the interval has already passed.
					if( m_interval >= 0 && m_timer>=m_interval ) {
						m_interval = GetInterval();

						Spawn();
						m_timer = 0;
					}
				}
			}
		}

		// update pending spawners
		while( m_pendings.Count>0 && Time.time>=m_pendings.First.Value.Time ) {
			SpawnInfo info = m_pendings.First.Value;
			SpawnCore( info.StartPoint, info.TemplateIndex );
			m_pendings.RemoveFirst();
		}
	}

	/// <summary>
	/// Starting at -1 makes Order mode pick index 0 first.
	/// </summary>
	int m_templateIndex = -1;
	SpawnerStruct m_info = new SpawnerStruct();
	List<Actor> m_alived = new List<Actor>();
	LinkedList<SpawnInfo> m_pendings = new LinkedList<SpawnInfo>();

	void Spawn()
	{
		if( m_template==null ) {
			return;
		}

		// startInfo
		Vector3 randOffset = UnityEngine.Random.onUnitSphere;
		// Flattening and renormalising puts the offset on a horizontal circle of radius
		// m_spawnRadio. A purely vertical draw normalises to zero and spawns at the centre.
		randOffset.y = 0;
		randOffset.Normalize();
		Vector3 startPoint = (m_startWayPoint ? m_startWayPoint.transform.position : transform.position) + (m_spawnRadio * randOffset);
		
		// templateIndex
		if( m_order ==  SpawnerOrder.Random ) {
			m_templateIndex = UnityEngine.Random.Range( 0, m_template.Length );
		}
		else if( m_order == SpawnerOrder.Order ) {
			// Order mode cycles through the templates; with 3 templates the index runs -1→0→1→2→0.
			m_templateIndex = (m_templateIndex + 1) % m_template.Length;
		}

		// spawn
		Enemy enemy = ( m_template.Length==0 ? null : m_template[m_templateIndex] as Enemy );
		// Only Enemy templates go through the pending queue when an effect is set; other actors
		// are created immediately.
		if( enemy!=null && m_spawnEffect ) {
			SpawnInfo info = new SpawnInfo();
			info.StartPoint = startPoint;
			info.TemplateIndex = m_templateIndex;
			info.Time = Time.time;

			Vector3 pos = info.StartPoint;
	        ParticleSystem e = Level.Instance.EffectManager.Spawn(m_spawnEffect, pos);
	        if( e != null ) {
	            e.Play();
	        }
			
			m_pendings.AddLast( info );	
		}
		else {
			SpawnCore( startPoint, m_templateIndex );	
		}
	}

	/// <summary>
	/// Uses the m_propertyAdjust entry with the same index as the template. If either factor is 0,
	/// both are skipped. With maxHp 100 and a factor of 1.5 the new value is 150; the int cast
	/// truncates fractions.
	/// </summary>
	void AdjustProperty(Actor actor, int nIndex)
	{
		if( actor == null || m_propertyAdjust == null )
		{
			return;
		}

		if( nIndex < 0 || nIndex >= m_propertyAdjust.Length )
		{
			return;
		}

		if( m_propertyAdjust[nIndex].enemyHpFactor == 0 || m_propertyAdjust[nIndex].enemyAttackPowerFactor == 0 )
		{
			return;
		}

		if( actor is Enemy )
		{
			Enemy enemy = actor as Enemy;
			enemy.m_maxHp = (int)(enemy.m_maxHp * m_propertyAdjust[nIndex].enemyHpFactor);
			enemy.m_attackPower *= m_propertyAdjust[nIndex].enemyAttackPowerFactor;
		}
	}

	/// <summary>
	/// The template name is suffixed with the count taken before incrementing, so the first clone
	/// is "Name #0". The clone is registered in m_alived before m_onSpawn runs.
	/// </summary>
	void SpawnCore( Vector3 startPoint, int templateIndex)
	{
		if( m_template.Length==0 ) {
			return;
		}

		Actor template = m_template[templateIndex];
		Actor newActor = (Actor)GameObject.Instantiate( template, startPoint, transform.rotation );

		ProbBox box = newActor as ProbBox;
		if( box != null ) {
			if( Level.Instance != null && Level.Instance.Player != null ) {
				box.m_player = Level.Instance.Player;
				Level.Instance.Player.m_layerProfile.ScreenHitAdd( box );
			}
			// The award item is copied from the template onto the clone.
			box.awardItem = (template as ProbBox).awardItem;
		}

		newActor.name = string.Format( "{0} #{1}", template.name, m_createdCount );

		AdjustProperty( newActor, templateIndex );

		m_createdCount++;
		m_alived.Add( newActor );

		if( m_onSpawn!=null ) {
			m_onSpawn(newActor);
		}

		if( m_startWayPoint ) {
			AiPawn ap = newActor as AiPawn;
			if( ap ) {
				// The pawn already stands at the start waypoint, so it heads for the waypoint
				// after it.
				ap.NextWayPoint = m_startWayPoint.Next;
			}
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon( transform.position, "Spawner.tga" );
		Gizmos.color = Color.red;
    	// The red wire sphere shows the spawn circle radius in the editor.
    	Gizmos.DrawWireSphere( transform.position, m_spawnRadio );
	}

	private string[] m_objects;
	private bool m_bRound;
	private float m_interval;
	private Actor[] m_template;
	private float m_timer;
	private int m_createdCount;
	/// <summary>
	/// A spawn deferred while its effect plays; Time is the moment it becomes due.
	/// </summary>
	internal class SpawnInfo
	{
		public Vector3 StartPoint;
		public int TemplateIndex;
		public float Time;
	}

	[Serializable]
	public class PropertyAdjust
	{
		public string prefab;
		public float enemyHpFactor = 1;
		public float enemyAttackPowerFactor = 1;
	}
}
