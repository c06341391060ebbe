/*
 * Supplies the shared identity of every metadata object: a name and a meta id, both settable only
 * inside the assembly. Subclasses report their kind through MetaObjectType. MetaCustomInspector
 * carries opaque custom bytes under that identity.
 */
using System;

namespace ProtoSharp.Inspection {
    public abstract class ProtoMetaObject {
        private string _name;
        private Guid _metaId;

        public abstract ProtoMetaObjecType MetaObjectType { get; }

        public string Name {
            get { return _name; }
            internal set { _name = value; }
        }

        public Guid MetaId {
            get { return _metaId; }
            internal set { _metaId = value; }
        }
    }

    internal class MetaCustomInspector : ProtoMetaObject {
        private byte[] _customMetaData;

        public override ProtoMetaObjecType MetaObjectType {
            get { return ProtoMetaObjecType.CustomInspector; }
        }

        public byte[] CustomMetaData {
            get { return _customMetaData; }
            internal set { _customMetaData = value; }
        }
    }
}
