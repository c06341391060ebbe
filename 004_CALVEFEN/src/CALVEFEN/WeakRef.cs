/*
 * Typed weak reference that does not track resurrection. Converting it to bool reports whether the
 * target is still alive.
 */
using System;

namespace CALVEFEN {	
	/// <summary>
	/// 弱引用包装
	/// </summary>
    internal class WeakRef<T> : WeakReference
    {
        public WeakRef(T obj) : base(obj, false)
        {
        }

        public T Object
        {
            get { return (T) base.Target; }
        }

        public static implicit operator bool(WeakRef<T> wr)
        {
            return wr.IsAlive;
        }
    }
}
