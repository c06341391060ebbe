/*
 * Flies a missile straight along its mesh's forward axis, batches travelled distance into periodic
 * ray tests, and explodes at the first hit or silently disappears once m_maxDistance is used up.
 */
using UnityEngine;
using CALVEFEN;

public class RpgMissile : Projectile
{
	public override void Initialize(CALVEFEN.Weapon weapon, Vector3 position, Quaternion rotation)
	{
		base.Initialize(weapon,position, rotation);
		
		this.transform.position = position;
		
		Transform trans = this.transform.Find("Mesh");
		trans.rotation = rotation;
		
		this.m_direction = trans.forward;
	}
	
	protected override void Update()
	{
		float length = this.m_speed * Time.deltaTime;
		this.m_maxDistance -= length;
		if ( this.m_maxDistance <= 0f )
		{
			DestroySelfSilently();
			return;
		}
		
		this.m_currentDetectInterval -= Time.deltaTime;
		this.m_untestedLength += length;
		if ( this.m_currentDetectInterval <= 0f )
		{
			// The mask covers enemy, scene and target layers whatever the missile's team; the
			// origin is set back so the ray spans all steps since the last test.
			RaycastHit[] hits = HitTest.Test(transform.position - m_direction * (m_untestedLength - length), m_direction, m_untestedLength, StaticLayer.EnemyMask | StaticLayer.SceneMask | StaticLayer.TargetMask);
			if ( hits != null )
			{
				ExplodeAndDestroySelf();
				
				return;
			}
			
			this.m_currentDetectInterval = this.m_detectInterval;
			this.m_untestedLength = 0f;
		}
		this.transform.position += this.m_direction * length;
	}
	
	public float m_speed;
	public float m_maxDistance;
	public float m_detectInterval;

	private Vector3 m_direction;
	private float m_currentDetectInterval;
	private float m_untestedLength;
};
