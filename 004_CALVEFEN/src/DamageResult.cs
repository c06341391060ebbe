using UnityEngine;

/// <summary>
/// One hit of a shot and the damage it carries.
/// </summary>
public class DamageResult
{
	public RaycastHit hit;
	public float damage;
}
