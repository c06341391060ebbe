/*
 * Declares the library's base exception, whose constructors pass straight to Exception's matching
 * ones; the protected one lets this [Serializable] type be rebuilt by runtime serialization.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion

namespace ProtoSharp
{
    /// <summary>
    /// Base of the exceptions this library throws.
    /// </summary>
    [Serializable]
    public class ProtoException : Exception
    {
        public ProtoException()
        { }

        public ProtoException(string message)
            : base(message)
        { }

        public ProtoException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Called by the serialization formatter, not by user code.
        /// </summary>
        protected ProtoException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }
}
