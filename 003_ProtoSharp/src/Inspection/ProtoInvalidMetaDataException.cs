/*
 * An exception type derived from ProtoException; each constructor hands its arguments unchanged to
 * the matching base constructor.
 */
using System;
using System.Runtime.Serialization;

namespace ProtoSharp.Inspection
{
    [Serializable]
    public class ProtoInvalidMetaDataException : ProtoException
    {
        public ProtoInvalidMetaDataException()
        { }

        public ProtoInvalidMetaDataException(string message) : base(message)
        { }

        public ProtoInvalidMetaDataException(string message, Exception innerException) : base(message, innerException)
        { }

        /// <summary>
        /// Used when a serialized instance is rebuilt, so the base class can restore its state from
        /// info.
        /// </summary>
        protected ProtoInvalidMetaDataException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        { }
    }
}
