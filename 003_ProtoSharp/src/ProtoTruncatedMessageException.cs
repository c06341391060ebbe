#region Using Directives

using System;

#endregion

namespace ProtoSharp
{
    /// <summary>
    /// Thrown when the buffer ends before the field or varint being read.
    /// </summary>
    [Serializable]
    public class ProtoTruncatedMessageException : ProtoException
    {
        public ProtoTruncatedMessageException()
            : base("The message is truncated.")
        { }

        public ProtoTruncatedMessageException(string message)
            : base(message)
        { }
    }
}
