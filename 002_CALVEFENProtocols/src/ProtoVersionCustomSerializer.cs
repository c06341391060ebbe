/*
 * Encodes a ProtoVersion as the ASCII bytes of its ToString() text. It rebuilds one by passing
 * that text and -1 to a ProtoVersion constructor. Inspect reuses Deserialize to render stored
 * bytes as readable text.
 */
using System;
using System.Text;
using ProtoSharp;
using ProtoSharp.Inspection;
using ProtoSharp.Extensions;

namespace CALVEFEN.Protocols
{
    public class ProtoVersionCustomSerializer : ProtoCustomSerializer<ProtoVersion>
    {
        public static readonly ProtoVersionCustomSerializer Instance = new ProtoVersionCustomSerializer();

        public override bool IsPackable
        {
            get { return false; }
        }

        public override byte[] Serialize(ProtoVersion message)
        {
            // A null version becomes an empty array, which Deserialize maps back to null, so null
            // survives a round trip.
            if (message == null)
				return ProtoSharp.ProtoZeroLengthByteArray.Value;

            return Encoding.ASCII.GetBytes(message.ToString());
        }

        /// <summary>
        /// Returns the number of bytes consumed, which is always the whole length given. A zero
        /// length yields null instead of a parsed version.
        /// </summary>
        public override int Deserialize(out ProtoVersion value, byte[] buffer, int start, int length)
        {
            if (length == 0)
            {
                value = null;
            }
            else
            {
                value = new ProtoVersion(Encoding.ASCII.GetString(buffer, start, length), -1);
            }

			// Reports every byte as used; the text format has no internal terminator.
			return length;
		}

        public override int Inspect(ProtoBufferRef metaData, ProtoBufferRef data, out string result)
        {
            ProtoVersion message;

            // Empty data yields a null message and so an empty string as the result.
            int length = this.Deserialize(out message, data.Buffer, data.Start, data.Length);

            if (message != null)
            {
                result = message.ToString();
            }
            else
            {
                result = string.Empty;
            }

            return length;
        }
    }
}
