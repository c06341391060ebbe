/*
 * Inspection item recording that a decoded field carries a base message's data. It pairs that
 * field with the base's metadata and reports its kind as Base.
 */
using System;

namespace ProtoSharp.Inspection
{
    internal class InspectedBaseMessage : InspectedItem
    {
        private MetaMessage _baseMetaMessage;
        private ProtoDecodedField _decodedField;

        /// <summary>
        /// Both arguments are required, so consumers can read either property without null checks.
        /// </summary>
        internal InspectedBaseMessage(MetaMessage baseMetaMessage,ProtoDecodedField decodedField)
        {
            if (baseMetaMessage == null)
                throw new ArgumentNullException("baseMetaMessage");

            if (decodedField == null)
                throw new ArgumentNullException("decodedField");

            _baseMetaMessage = baseMetaMessage;
            _decodedField = decodedField;
        }

        public override InspectedItemType ItemType
        {
            get { return InspectedItemType.Base; }
        }

        public MetaMessage BaseMetaMessage
        {
            get
            {
                return _baseMetaMessage;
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
