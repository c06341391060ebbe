/*
 * Picks a random element from an array or list using Unity's Random. Null or empty input returns
 * default(T).
 */
using UnityEngine;
using System.Collections.Generic;


namespace CALVEFEN {
	public static class RandomHelper
	{
		public static T Element<T>(T[] array)
		{
			if (array == null || array.Length == 0)
			{
				return default(T);
			}
			
			// Integer Random.Range excludes its upper bound, so the index stays within the array.
			int randomIndex = Random.Range(0, array.Length);
			return array[randomIndex];
		}
		
		public static T Element<T>(List<T> list)
		{
			if (list == null || list.Count == 0)
			{
				return default(T);
			}
			
			int randomIndex = Random.Range(0, list.Count);
			return list[randomIndex];
		}
	}
}
