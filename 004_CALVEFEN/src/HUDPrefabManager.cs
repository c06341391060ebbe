using UnityEngine;

/// <summary>
/// Holds the HUD text prefabs for the scene: the damage numbers and the head-shot damage numbers.
/// </summary>
public class HUDPrefabManager : MonoBehaviour
{
	public static HUDPrefabManager Instance { get; private set; }

	public GameObject damagePrefab;
	public GameObject headDamagePrefab;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
