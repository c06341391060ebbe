/*
 * Error for a field whose type metadata was not found. It keeps the field's metadata, the missing
 * metadata id and, for repeated fields, the element index.
 */
using System;

namespace ProtoSharp.Inspection
{
    internal class InspectedErrorFieldNotFound : InspectedError
    {
        private MetaField _field;
        private Guid _fieldMetaId;
        private int _arrayIndex;

        internal InspectedErrorFieldNotFound(MetaField field, ProtoDecodedField decodedField, int arrayIndex, Guid fieldMetaId)
            : base(decodedField, InspectedErrorType.FieldNotFound)
        {
            _field = field;
            _fieldMetaId = fieldMetaId;
            _arrayIndex = arrayIndex;
        }

        /// <summary>
        /// For fields that are not repeated, with the array index fixed at 0.
        /// </summary>
        internal InspectedErrorFieldNotFound(MetaField field, ProtoDecodedField decodedField, Guid fieldMetaId)
            : this(field, decodedField, 0, fieldMetaId)
        { }

        public MetaField MetaField
        {
            get
            {
                return _field;
            }
        }

        public Guid FieldMetaId
        {
            get
            {
                return _fieldMetaId;
            }
        }

        public int ArrayIndex
        {
            get
            {
                return _arrayIndex;
            }
        }
    }
}
