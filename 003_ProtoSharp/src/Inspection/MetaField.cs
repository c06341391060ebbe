/*
 * Describes one field of a message: its tag, its name, an optional reference to another metadata
 * id, and a packed flag word. The boolean traits, the required or optional rule, the field type
 * and the encoding are all read from that flag word.
 */
namespace ProtoSharp.Inspection {
    internal class MetaField {
        private int _tag;
        private string _name;
        /// <summary>
        /// Single flag bits are tested with masks, while bits 12 to 15 and 16 to 19 are read out as
        /// the type and encoding numbers.
        /// </summary>
        private MetaFieldFlag _flags;
        private System.Guid _referenceMetaId;
        private string _customCollectionName;

        #region Public Properties

        public int Tag {
            get { return _tag; }
            internal set { _tag = value; }
        }

        public string Name {
            get { return _name; }
            internal set { _name = value; }
        }

        public MetaFieldFlag Flags {
            get { return (_flags); }
            internal set { _flags = value; }
        }

        public bool IsRepeated {
            get { return (_flags & MetaFieldFlag.IsRepeated) != 0; }
        }

        public bool IsPacked {
            get { return (_flags & MetaFieldFlag.IsPacked) != 0; }
        }

        public bool IsCustomCollection {
            get { return (_flags & MetaFieldFlag.IsCustomCollection) != 0; }
        }

        public string CustomCollectionName {
            get { return _customCollectionName; }
            internal set { _customCollectionName = value; }
        }

        public bool IsEnum {
            get { return (_flags & MetaFieldFlag.IsEnum) != 0; }
        }

        public bool IsCustomSerializing {
            get { return (_flags & MetaFieldFlag.IsCustomSerializing) != 0; }
        }

        public ProtoFieldRule ProtoRule {
            get {
                // Any field without the IsRequired bit counts as Optional.
                if ((_flags & MetaFieldFlag.IsRequired) == 0) {
                    return ProtoFieldRule.Optional;
                } else {
                    return ProtoFieldRule.Required;
                }
            }
        }

        public ProtoFieldType ProtoType {
            get {
                // Masks bits 12 to 15 and shifts them down. Flags 0x23000, for example, give type
                // 3 here and encoding 2 in ProtoEncoding below.
                return (ProtoFieldType) (((int) _flags & 0xF000) >> 12);
            }
        }

        public ProtoFieldEncoding ProtoEncoding {
            get {
                return (ProtoFieldEncoding) (((int) _flags & 0xF0000) >> 16);
            }
        }

        /// <summary>
        /// MetaCollection's traversal follows this id for Object-typed and enum fields to reach the
        /// metadata they refer to.
        /// </summary>
        public System.Guid ReferenceMetaId {
            get { return _referenceMetaId; }
            internal set { _referenceMetaId = value; }
        }

        #endregion
    }
}
