/*
 * Exception raised when a custom serializer cannot be registered. The formatting constructors use
 * the invariant culture, so messages read the same whatever the thread's culture.
 */
using System;
using System.Globalization;

namespace ProtoSharp.Extensions
{
    [Serializable]
    public class ProtoCustomSerializerLoadException : ProtoException
    {
        public ProtoCustomSerializerLoadException()
        {
        }

        /// <summary>
        /// The message is built with string.Format, so a malformed format string throws
        /// FormatException before the base constructor runs.
        /// </summary>
        public ProtoCustomSerializerLoadException(string format, params object[] args)
            : base(string.Format(CultureInfo.InvariantCulture, format, args))
        {
        }

        public ProtoCustomSerializerLoadException(Exception innerException, string format, params object[] args)
            : base(string.Format(CultureInfo.InvariantCulture, format, args), innerException)
        {
        }
    }
}
