/*
 * Holds a numeric value that can be read part-way between where it last was and a newly set
 * target. Each SetValue after the first takes the currently blended value as the new start.
 * Changing InterpValue recomputes the blend with a float Lerp, and GetValue converts that blend
 * back to T. For non-numeric T no blending happens, and reads go to the base value.
 */
using UnityEngine;

namespace EZData
{
	/**
	 * 可插值类型.
	 */
	public class InterpProperty<T> : Property<T> where T : struct, System.IComparable, System.IComparable<T>, System.IEquatable<T>
	{
		// 是否支持插值.
		private bool _IsCanInterp;

		private object _StartValue = default(T);
		private object _CurrentValue = default(T);
		private float _InterpValue;
		private bool _IsInit = false;

		// 构造函数.
		public InterpProperty()
		{
			// Only these numeric types get blending; any other T leaves _IsCanInterp false.
			if (typeof(T) == typeof(int) ||
				typeof(T) == typeof(sbyte) ||
				typeof(T) == typeof(long) ||
				typeof(T) == typeof(ulong) ||
				typeof(T) == typeof(uint) ||
				typeof(T) == typeof(short) ||
				typeof(T) == typeof(ushort) ||
				typeof(T) == typeof(byte) ||
				typeof(T) == typeof(float) ||
				typeof(T) == typeof(decimal) ||
				typeof(T) == typeof(double))
			{
				_IsCanInterp = true;
			}
		}

		public float InterpValue
		{
			get
			{
				return _InterpValue;
			}
			set
			{
				value = Mathf.Clamp01(value);

				// Setting the same fraction again skips the recompute, so after SetValue the read
				// value stays at the start until the fraction changes.
				if (_InterpValue != value)
				{
					_InterpValue = value;

					// 更新数值.
					UpdateValue();
				}
			}
		}

		/**
		 * 更新数值.
		 */
		private void UpdateValue()
		{
			if (!_IsCanInterp)
				return;

			// Example: start 10, target 20, fraction 0.5 gives 15. Blending in float can lose
			// precision for long, double or decimal.
			_CurrentValue = Mathf.Lerp(System.Convert.ToSingle(_StartValue), System.Convert.ToSingle(_value), _InterpValue);
		}

		public override void SetValue(T value)
		{
			base.SetValue(value);

			if (!_IsInit)
			{
				_StartValue = value;
				_IsInit = true;
				_CurrentValue = _StartValue;
			}
			else
			{
				// A new target set mid-blend continues from the value currently shown.
				_StartValue = _CurrentValue;
			}
		}

		/**
		 * 获取该数值.
		 */
		public override T GetValue()
		{
			if (_IsCanInterp)
			{

				// System.Convert rounds to the nearest integer rather than truncating.
				if (typeof(T) == typeof(int))
					return (T)(object)System.Convert.ToInt32(_CurrentValue);

				if (typeof(T) == typeof(sbyte))
					return (T)(object)System.Convert.ToSByte(_CurrentValue);

				if (typeof(T) == typeof(long))
					return (T)(object)System.Convert.ToInt64(_CurrentValue);

				if (typeof(T) == typeof(ulong))
					return (T)(object)System.Convert.ToUInt64(_CurrentValue);

				if (typeof(T) == typeof(uint))
					return (T)(object)System.Convert.ToUInt32(_CurrentValue);

				if (typeof(T) == typeof(short))
					return (T)(object)System.Convert.ToInt16(_CurrentValue);

				if (typeof(T) == typeof(ushort))
					return (T)(object)System.Convert.ToUInt16(_CurrentValue);

				if (typeof(T) == typeof(byte))
					return (T)(object)System.Convert.ToByte(_CurrentValue);

				if (typeof(T) == typeof(float))
					return (T)(object)System.Convert.ToSingle(_CurrentValue);

				if (typeof(T) == typeof(decimal))
					return (T)(object)System.Convert.ToDecimal(_CurrentValue);

				if (typeof(T) == typeof(double))
					return (T)(object)System.Convert.ToDouble(_CurrentValue);
			}

			return base.GetValue();
		}

	}
}
