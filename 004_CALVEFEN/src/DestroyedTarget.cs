/*
 * After m_swithMeshTime seconds it swaps this object's MeshFilter mesh for m_destroyedMesh, when
 * one is assigned.
 */
using UnityEngine;
using System.Collections;

public class DestroyedTarget : MonoBehaviour {

	public ParticleSystem	m_explosionEffect;
	public Mesh				m_destroyedMesh;
	public float			m_swithMeshTime;

	// Use this for initialization
	protected IEnumerator Start () 
	{
		yield return new WaitForSeconds(m_swithMeshTime);
		if(m_destroyedMesh)
		{
			GetComponent<MeshFilter>().mesh = m_destroyedMesh;
		}
	
	}
	
	
}
