#region Using Directives

using System;
using System.Globalization;
using System.Runtime.Serialization;

#endregion

namespace ProtoSharp
{
    /// <summary>
    /// Signifies that a decorated member has been accessed with a wrong wire type.
    /// </summary>
    [Serializable]
    public class ProtoIncorrectWireTypeException : ProtoException
    {
        /// <summary>
        /// This must be static because it runs as the base constructor's argument, before the
        /// instance exists.
        /// </summary>
        static string FormatMessage(ProtoWireType expected, ProtoWireType actual)
        {
            // The invariant culture keeps the text the same whatever the thread's culture. An enum
            // value prints as its name, or as its number if no member matches.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Incorrect wire type in the buffer, expected '{0}', actual is '{1}'.",
                expected,
                actual);
        }

        /// <summary>
        /// Only this library can build the message from the two wire types; outside code uses the
        /// string constructors. Expected is shown before actual.
        /// </summary>
        internal ProtoIncorrectWireTypeException(ProtoWireType expected, ProtoWireType actual)
            : base(FormatMessage(expected, actual))
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoIncorrectWireTypeException"/> class.
        /// </summary>
        public ProtoIncorrectWireTypeException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoIncorrectWireTypeException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ProtoIncorrectWireTypeException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoIncorrectWireTypeException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">A reference to the inner exception that is the cause of this exception.</param>
        public ProtoIncorrectWireTypeException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtoIncorrectWireTypeException"/> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        protected ProtoIncorrectWireTypeException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }
}
