#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion

namespace ProtoSharp
{
    /// <summary>
    /// Thrown when an invalid varint is encountered.
    /// </summary>
    [Serializable]
    public class ProtoMalformedVarintException : ProtoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoMalformedVarintException"/> class.
        /// </summary>
        public ProtoMalformedVarintException()
            : base("The varint is malformed.")
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoMalformedVarintException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ProtoMalformedVarintException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoMalformedVarintException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">
        /// A reference to the inner exception that is the cause of this exception.
        /// </param>
        public ProtoMalformedVarintException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoMalformedVarintException"/> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        protected ProtoMalformedVarintException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }
}
