/*
 * Inspection item for a message that has metadata but no field data. It reports its kind as
 * EmptyMessage.
 */
using System;

namespace ProtoSharp.Inspection
{
    internal class InspectedEmptyMessage : InspectedItem
    {
        private MetaMessage _metaMessage;

        /// <summary>
        /// The metadata is required, so the MetaMessage property is never null.
        /// </summary>
        internal InspectedEmptyMessage(MetaMessage metaMessage)
        {
            if (metaMessage == null)
                throw new ArgumentNullException("metaMessage");

            _metaMessage = metaMessage;
        }

        public override InspectedItemType ItemType
        {
            get { return InspectedItemType.EmptyMessage; }
        }

        public MetaMessage MetaMessage
        {
            get
            {
                return _metaMessage;
            }
        }
    }
}
