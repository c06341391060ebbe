// Stands in for the Unity engine: Random.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_rng = new System.Random();

		/// <summary>
		/// This never returns 1, since NextDouble stays below it; Unity's value can.
		/// </summary>
		public static float value => (float)s_rng.NextDouble();
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => max <= min ? min : s_rng.Next(min, max);

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}

		public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
	}
}
