using System;
using System.Collections.Generic;
using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// Anything that deals damage for a team: the player's guns, turrets and props. Its attack
	/// power comes from the prefab and is replaced by the item's upgraded properties.
	/// </summary>
	public class Weapon : Actor
	{
		/// <summary>
		/// How hard a kill by this weapon throws the ragdoll, by the distance it was fired from.
		/// </summary>
		[Serializable]
		public class RagbollSetting
		{
			public float m_MaxDistance;
			public float m_MinDistance;
			public bool m_downForce;
		}

		/// <summary>
		/// A weapon's action. States are shared instances compared by reference.
		/// </summary>
		public class StateBase
		{
		}

		public static readonly StateBase IdleState = new StateBase();

		public float m_attackPower;
		public bool m_burning;
		public RagbollSetting m_RagbollSetting = new RagbollSetting();

		public string WeaponName { get; set; }

		public virtual void ModifyProperties(Dictionary<string, float> dic)
		{
			ModifyProperty(dic, "attackPower", ref m_attackPower);
		}

		/// <summary>
		/// Copies the named property into value when dic has it, and tells whether it did.
		/// </summary>
		public static bool ModifyProperty(Dictionary<string, float> dic, string name, ref float value)
		{
			float v;
			if (dic != null && dic.TryGetValue(name, out v))
			{
				value = v;
				return true;
			}
			return false;
		}

		public static bool ModifyProperty(Dictionary<string, float> dic, string name, ref int value)
		{
			float v = 0f;
			if (ModifyProperty(dic, name, ref v))
			{
				value = Mathf.RoundToInt(v);
				return true;
			}
			return false;
		}
	}
}
