/*
 * Inspection item pairing a decoded field with its field metadata. It can also hold the metadata
 * object of a referenced message and the element's position in a repeated field. Both the metadata
 * and the decoded field are required.
 */
using System;

namespace ProtoSharp.Inspection
{
    internal class InspectedField : InspectedItem
    {
        private MetaField _metaField;
        private int _arrayIndex;
        private ProtoDecodedField _decodedField;
        private ProtoMetaObject _referenceMetaObject;

        internal InspectedField(MetaField metaField, ProtoDecodedField decodedField, ProtoMetaObject referenceMetaObject = null)
        {
            if (metaField == null)
                throw new ArgumentNullException("metaField");

            if (decodedField == null)
                throw new ArgumentNullException("decodedField");

            _metaField = metaField;
            _decodedField = decodedField;
            _referenceMetaObject = referenceMetaObject;
        }

        /// <summary>
        /// The index is set after the chained constructor has checked the arguments.
        /// </summary>
        internal InspectedField(MetaField metaField, ProtoDecodedField decodedField, int arrayIndex, ProtoMetaObject referenceMetaObject = null)
            : this(metaField, decodedField, referenceMetaObject)
        {
            _arrayIndex = arrayIndex;
        }

        public override InspectedItemType ItemType { get { return InspectedItemType.Field; } }

        public MetaField MetaField
        {
            get
            {
                return _metaField;
            }
        }

        public ProtoMetaObject ReferenceMetaObject
        {
            get { return _referenceMetaObject; }
        }

        /// <summary>
        /// For fields that are not repeated this always reports 0, whatever index was stored.
        /// </summary>
        public int ArrayIndex
        {
            get
            {
                if (_metaField.IsRepeated)
                    return _arrayIndex;
                else
                    return 0;
            }
        }

        public ProtoDecodedField DecodedField
        {
            get
            {
                return _decodedField;
            }
        }
    }
}
