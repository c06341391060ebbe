/*
 * Describes an enum as a two-way mapping between numeric values and names, where one value may
 * carry several names. A lookup by value either matches the value exactly or, when the enum is
 * marked combinable, splits a non-zero value into the names of every defined bit pattern it
 * contains. Anything unmatched comes back as numeric text.
 */
using System;
using System.Collections.Generic;

namespace ProtoSharp.Inspection {
    internal class ProtoMetaEnum : ProtoMetaObject {
        /// <summary>
        /// Maps each value to all of its names in insertion order. _namedValues is the reverse
        /// index, and AddNameValue updates both together.
        /// </summary>
        private Dictionary<ulong, List<string>> _values = new Dictionary<ulong, List<string>>();
        private Dictionary<string, ulong> _namedValues = new Dictionary<string, ulong>();
        private MetaEnumFlag _flags;

        public override ProtoMetaObjecType MetaObjectType {
            get { return ProtoMetaObjecType.Enum; }
        }

        #region Public Properties
        public MetaEnumFlag Flags {
            get { return _flags; }
            internal set { _flags = value; }
        }

        public bool IsValueSigned {
            get { return (_flags & MetaEnumFlag.EnumValueSigned) != 0; }
        }

        public bool IsValueCombinable {
            get { return (_flags & MetaEnumFlag.ValueCombinable) != 0; }
        }

        internal IEnumerable<KeyValuePair<ulong, List<string>>> NameValues {
            get { return _values; }
        }

        public IEnumerable<ulong> Values {
            get { return _values.Keys; }
        }

        /// <summary>
        /// Zero is looked up exactly even on a combinable enum, because decomposition skips a zero
        /// key and would otherwise yield no name at all.
        /// </summary>
        public IEnumerable<string> this[ulong value] {
            get {
                if (IsValueCombinable) {
                    if (value == 0u) {
                        return GetNames(value);
                    } else {
                        return GetCombinableNames(value);
                    }
                } else {
                    return GetNames(value);
                }
            }
        }

        public ulong this[string name] {
            get {
                if (StringHelper.IsNullOrWhiteSpace(name)) {
                    throw new ArgumentNullException("name");
                }

                ulong value;
                if (_namedValues.TryGetValue(name, out value)) {
                    return value;
                }

                // An unknown name yields 0 rather than throwing.
                return 0u;
            }
        }
        #endregion

        /// <summary>
        /// Each defined non-zero pattern that is fully contained in the original value contributes
        /// its names, and its bits are cleared from the remainder. Any leftover bits come out as
        /// one number. With names for 1 and 4, the value 13 yields both names and then "8". Because
        /// the test uses the original value, overlapping patterns such as 1 and 3 both match the
        /// value 3.
        /// </summary>
        private IEnumerable<string> GetCombinableNames(ulong value) {
            ulong inputValue = value;
            foreach (var p in _values) {
                if (p.Key != 0UL && (inputValue & p.Key) == p.Key) {
                    foreach (var name in p.Value) {
                        yield return name;
                    }

                    value &= ~p.Key;
                }
            }

            if (value != 0UL) {
                if (IsValueSigned) {
                    yield return ((long) value).ToString();
                } else {
                    yield return value.ToString();
                }
            }
        }

        private IEnumerable<string> GetNames(ulong value) {
            List<string> names;
            if (_values.TryGetValue(value, out names)) {
                foreach (var name in names) {
                    yield return name;
                }
            } else {
                // A signed enum shows the number as a two's-complement long, so a value with all
                // bits set prints -1.
                if (IsValueSigned) {
                    yield return ((long) value).ToString();
                } else {
                    yield return value.ToString();
                }
            }
        }

        /// <summary>
        /// Repeating a name for the same value is ignored. A name already bound to a different
        /// value makes _namedValues.Add throw ArgumentException.
        /// </summary>
        internal void AddNameValue(string name, ulong value) {
            List<string> names;
            if (!_values.TryGetValue(value, out names)) {
                names = new List<string>();
                _values.Add(value, names);
            }

            if (! names.Contains(name)) {
                names.Add(name);
                _namedValues.Add(name, value);
            }
        }
    }
}
