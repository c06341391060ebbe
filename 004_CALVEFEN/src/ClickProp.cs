using UnityEngine;
using CALVEFEN;

/// <summary>
/// A prop the player uses with one tap, such as a grenade or a shield. It fights for the player's
/// team.
/// </summary>
public abstract class ClickProp : Weapon
{
	protected PlayerController m_player;

	/// <summary>
	/// Instantiates the prop's prefab for the player.
	/// </summary>
	public static ClickProp Create(string resName, PlayerController player)
	{
		GameObject obj = Object.Instantiate(Resources.Load(resName)) as GameObject;
		ClickProp prop = obj.GetComponent<ClickProp>();
		prop.m_player = player;
		prop.Team = player.Team;
		return prop;
	}

	public abstract void Use();
}
