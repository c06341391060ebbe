using System;

namespace CALVEFEN
{
	/// <summary>
	/// Common base of the per-platform share entries.
	/// </summary>
	[Serializable]
	public class ShareBase
	{
	}
}
