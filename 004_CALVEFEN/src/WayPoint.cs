/*
 * Links way points into routes that can branch at random, checks the links when loaded, and draws
 * them in the editor. It also serves as an IAttackTarget that never takes damage or dies.
 */
using System;
using UnityEngine;

public class WayPoint : MonoBehaviour, IAttackTarget
{
	#region MonoBehaviour
	
	private void Awake()
	{
		// Self-links and empty random slots throw at load, so a route cannot stall on one point or
		// pick a null.
		if ( this.m_next == this )
		{
			throw new ArgumentException(String.Format("The 'Next' way point of game object '{0}' is set to be itself",
				this.name));
		}
		if ( this.m_randomNext != null &&
			this.m_randomNext.Length > 0 )
		{
			int index = Array.FindIndex(this.m_randomNext,
				wp => wp == this);
			if ( index != -1 )
			{
				throw new ArgumentException(String.Format("The random next way point [{0}] of game object '{1}' is set to be itself",
					index,
					this.name));
			}
			
			index = Array.FindIndex(this.m_randomNext,
				wp => wp == null);
			if ( index != -1 )
			{
				throw new ArgumentException(String.Format("The next way point [{0}] of game object '{1}' is NULL",
					index,
					this.name));
			}
		}
	}
	private void OnDrawGizmos()
	{
		// A point with no links at all is drawn with the end icon.
		bool end = true;
		if ( this.m_next )
		{
			Gizmos.DrawLine(this.transform.position, this.m_next.transform.position);
			end = false;
		}
		if ( this.m_randomNext != null )
		{
			foreach ( WayPoint next in this.m_randomNext )
			{
				if ( next )
				{
					Gizmos.DrawLine(this.transform.position, next.transform.position);
					end = false;
				}
			}
		}

		Gizmos.DrawIcon(this.transform.position, end ? "WayPoint_End.tga" : "WayPoint.tga");
	}

	#endregion
	
	public WayPoint Next
	{
		get
		{
			// A fixed next point always wins; otherwise each random entry is equally likely, since
			// the integer Range excludes its upper bound, and null marks the route's end.
			if ( (bool)this.m_next )
			{
				return this.m_next;
			}
			if ( this.m_randomNext != null &&
				this.m_randomNext.Length > 0 )
			{
				return this.m_randomNext[UnityEngine.Random.Range(0, this.m_randomNext.Length)];
			}
			return null;
		}
	}
	
	#region implement of IAttackTarget
	
	public Vector3 Position
	{
		get
		{
			return this.transform.position;
		}
	}
	public float EntityRadius
	{
		get
		{
			return 0.5f;
		}
	}
	public bool TakeDamage(Actor Instigator, float attackPower, Transform part, Vector3 point)
	{
		return false;
	}
	
	public Vector3 AttackPoint
	{
		get
		{
			return this.transform.position;
		}
	}
	public bool IsDied
	{
		get
		{
			return false;
		}
	}
	public float HP
	{
		get
		{
			return 0f;
		}
	}
	#endregion
	
	public WayPoint m_next;
	[SerializeField]
	public WayPoint[] m_randomNext;
}
