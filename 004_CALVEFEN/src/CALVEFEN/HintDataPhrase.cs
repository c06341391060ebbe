using System;
using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// Turns the hint file's attribute strings into their values.
	/// </summary>
	public static class HintDataPhrase
	{
		/// <summary>
		/// A HintType name; an empty or unknown name gives HT_None.
		/// </summary>
		public static HintType PhareType(string strType)
		{
			if (Enum.IsDefined(typeof(HintType), strType))
			{
				return (HintType)Enum.Parse(typeof(HintType), strType);
			}
			return HintType.HT_None;
		}

		/// <summary>
		/// A hex colour "RRGGBB" or "RRGGBBAA"; an empty string gives white.
		/// </summary>
		public static Color PhareColor(string strColor)
		{
			if (string.IsNullOrEmpty(strColor))
			{
				return Color.white;
			}
			uint value = Convert.ToUInt32(strColor, 16);
			if (strColor.Length <= 6)
			{
				value = (value << 8) | 0xFF;
			}
			return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
		}
	}
}
