/*
 * Encodes a Uri as a small nested message whose field 1 holds OriginalString. Null becomes a
 * zero-length array, and on read anything other than a first field with tag 1 gives null. Inspect
 * shows null as empty text.
 */
using System;
using System.Linq;

namespace ProtoSharp.Extensions
{
    public class ProtoUriSerializer : ProtoCustomSerializer<Uri>
    {
        public static readonly ProtoUriSerializer Instance = new ProtoUriSerializer();

        public override bool IsPackable
        {
            get { return true; }
        }

        public override byte[] Serialize(Uri message)
        {
            if (message == null)
                return ProtoZeroLengthByteArray.Value;

            ProtoWriter writer = new ProtoWriter();

            // OriginalString keeps the text as it was given, without escaping or normalising, so
            // relative URIs round-trip too.
            writer.WriteString(1, message.OriginalString, ProtoFieldEncoding.Default);

            return writer.ToBytesBuffer();
        }

        public override int Deserialize(out Uri value, byte[] buffer, int start, int length)
        {
            string uri = null;

            ProtoReader reader = new ProtoReader(buffer, start, length);

            // Only the first field is examined, and any later fields are not read here.
            ProtoFieldReader fieldReader = reader.FirstOrDefault();
            if (fieldReader != null && fieldReader.Tag == 1)
            {
                uri = fieldReader.ToString(ProtoFieldEncoding.Default);

                // RelativeOrAbsolute accepts both kinds of string. Text that is neither throws
                // UriFormatException.
                value = new Uri(uri, UriKind.RelativeOrAbsolute);
            }
            else
            {
                value = null;
            }

            return reader.BytesRead;
        }

        public override int Inspect(ProtoBufferRef metaData, ProtoBufferRef data, out string result)
        {
            Uri value;
            var bytesRead = Deserialize(out value, data.Buffer, data.Start, data.Length);

            if (value != null)
                result = value.ToString();
            else
                result = string.Empty;

            return bytesRead;
        }
    }
}
