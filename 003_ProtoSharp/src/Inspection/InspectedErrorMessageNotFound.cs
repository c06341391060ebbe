/*
 * Error for a message whose metadata id is unknown. It has no decoded field, and it keeps the raw
 * bytes so they can still be shown.
 */
using System;

namespace ProtoSharp.Inspection
{
    internal class InspectedErrorMessageNotFound : InspectedError
    {
        private Guid _metaId;
        private byte[] _buffer;

        internal InspectedErrorMessageNotFound(Guid metaId, byte[] buffer, int start, int length)
            : base(null, InspectedErrorType.MessageNotFound)
        {
            _metaId = metaId;

            _buffer = buffer;
            // A range covering the whole buffer shares the caller's array. Any other range is
            // copied: start 4 with length 10 in a 20-byte buffer gives a new 10-byte array.
            if (buffer != null && (start != 0 || length != buffer.Length))
            {
                _buffer = new byte[length];
                Array.Copy(buffer, start, _buffer, 0, length);
            }
        }

        public Guid MetaId
        {
            get
            {
                return _metaId;
            }
        }

        public byte[] Buffer
        {
            get
            {
                return _buffer;
            }
        }
    }
}
