// Stands in for EZData's Property<T>: a value that tells its bindings when it changes.
using System.Collections.Generic;

namespace EZData
{
	/// <summary>
	/// What a binding reads from a property of any T.
	/// </summary>
	internal interface IBoundProperty
	{
		object Value { get; }
		event NotifyPropertyChanged OnChange;
	}

	public class Property<T> : IBoundProperty
	{
		protected T _value;

		/// <summary>
		/// Raised after SetValue stores a value different from the one held.
		/// </summary>
		public event NotifyPropertyChanged OnChange;

		public Property()
		{
		}

		public Property(T value)
		{
			_value = value;
		}

		public virtual T GetValue()
		{
			return _value;
		}

		public virtual void SetValue(T value)
		{
			if (EqualityComparer<T>.Default.Equals(_value, value))
				return;
			_value = value;
			if (OnChange != null)
				OnChange();
		}

		object IBoundProperty.Value
		{
			get { return GetValue(); }
		}
	}
}
