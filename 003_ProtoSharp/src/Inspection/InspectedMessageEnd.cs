/*
 * Inspection item marking the end of a message with the given metadata, closing what
 * InspectedMessage opened.
 */
using System;

namespace ProtoSharp.Inspection
{
    internal class InspectedMessageEnd : InspectedItem
    {
        private MetaMessage _metaMessage;

        internal InspectedMessageEnd(MetaMessage metaMessage)
        {
            if (metaMessage == null)
                throw new ArgumentNullException("metaMessage");

            _metaMessage = metaMessage;
        }

        public override InspectedItemType ItemType { get { return InspectedItemType.MessageEnd; } }

        public MetaMessage MetaMessage
        {
            get
            {
                return _metaMessage;
            }
        }
    }
}
