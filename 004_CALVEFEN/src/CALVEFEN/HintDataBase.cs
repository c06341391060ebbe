using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// One hint entry as read by XML_HintLoader; StartTime is reset each time the hint is fetched.
	/// </summary>
	public class HintDataBase
	{
		public string ID;
		public HintType eType;
		public string Icon;
		public string Info;
		public float OutTime;
		public Color color;
		public float StartTime;
	}
}
