/*
 * Describes a message type as its fields keyed by tag, plus a base metadata id. Fields returns
 * them in the dictionary's enumeration order, and the tag indexer gives direct lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ProtoSharp.Inspection {
    internal class MetaMessage : ProtoMetaObject {
        private Dictionary<int, MetaField> _fields = new Dictionary<int, MetaField>();
        private Guid _baseMetaId;

        public override ProtoMetaObjecType MetaObjectType {
            get { return ProtoMetaObjecType.Message; }
        }

        #region Public Properties
        public Guid BaseMetaId {
            get { return _baseMetaId; }
            internal set { _baseMetaId = value; }
        }

        public IEnumerable<MetaField> Fields {
            get { return _fields.Values; }
        }

        /// <summary>
        /// Returns null for a tag the message does not define.
        /// </summary>
        public MetaField this[int tag] {
            get {
                MetaField field;
                if (_fields.TryGetValue(tag, out field)) {
                    return field;
                }

                return null;
            }
        }
        #endregion

        /// <summary>
        /// A null field is ignored, but a second field with the same tag throws
        /// ProtoInvalidMetaDataException, so tags stay unique within a message.
        /// </summary>
        internal void AddField(MetaField field) {
            if (field != null) {
                if (_fields.ContainsKey(field.Tag)) {
                    throw new ProtoInvalidMetaDataException(
                        string.Format(CultureInfo.InvariantCulture, "The field with tag {0} already exists.", field.Tag));
                }

                _fields.Add(field.Tag, field);
            }
        }
    }
}
