/*
 * Inspection item marking the start of a message with the given metadata. It is paired with
 * InspectedMessageEnd.
 */
using System;

namespace ProtoSharp.Inspection
{
    internal class InspectedMessage : InspectedItem
    {
        private MetaMessage _metaMessage;

        internal InspectedMessage(MetaMessage metaMessage)
        {
            if (metaMessage == null)
                throw new ArgumentNullException("metaMessage");

            _metaMessage = metaMessage;
        }

        public override InspectedItemType ItemType { get { return InspectedItemType.Message; } }

        public MetaMessage MetaMessage
        {
            get
            {
                return _metaMessage;
            }
        }
    }
}
