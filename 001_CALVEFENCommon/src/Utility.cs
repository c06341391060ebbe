/*
 * Lets a non-generic enumerator be used lazily in foreach; a null enumerator yields nothing and
 * already-consumed items are not revisited.
 */
using System.Collections;
using System.Collections.Generic;

namespace CALVEFEN.Common
{
	public static class Utility
	{
		public static IEnumerable Iterate(this IEnumerator enumerator)
		{
			if (enumerator != null)
				while (enumerator.MoveNext())
					yield return enumerator.Current;
		}
	}
}
