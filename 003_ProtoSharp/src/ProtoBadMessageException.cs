#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion

namespace ProtoSharp
{
    /// <summary>
    /// Thrown when the data being parsed is invalid.
    /// </summary>
    [Serializable]
    public class ProtoBadMessageException : ProtoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoBadMessageException"/> class.
        /// </summary>
        public ProtoBadMessageException()
            : base("The content of message is invalid.")
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoBadMessageException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ProtoBadMessageException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoBadMessageException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">A reference to the inner exception that is the cause of this exception.</param>
        public ProtoBadMessageException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoBadMessageException"/> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        protected ProtoBadMessageException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }
}
