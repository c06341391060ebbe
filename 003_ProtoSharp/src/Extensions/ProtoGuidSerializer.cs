/*
 * Encodes a Guid as the 16 bytes of ToByteArray and reads it back from any offset. The type is
 * packable, and a fixed 16 bytes are always reported as consumed.
 */
using System;
using ProtoSharp.Inspection;

namespace ProtoSharp.Extensions
{
    public class ProtoGuidSerializer : ProtoCustomSerializer<Guid>
    {
        private static readonly int GUID_SIZE = 16;
        public static readonly ProtoGuidSerializer Instance = new ProtoGuidSerializer();

        public override bool IsPackable
        {
            get { return true; }
        }

        public override byte[] Serialize(Guid message)
        {
            return message.ToByteArray();
        }

        public override int Deserialize(out Guid value, byte[] buffer, int start, int length)
        {
            ProtoBufferRef.Check(buffer, start, length, GUID_SIZE);
            
            // When the buffer is exactly one Guid, it is passed straight to the Guid constructor
            // without copying.
            if (start == 0 && length == GUID_SIZE && buffer.Length == GUID_SIZE)
            {
                value = new Guid(buffer);
            }
            else
            {
                // Otherwise the 16 bytes at start are copied out, because the Guid constructor
                // only takes a whole array.
                byte[] guid = new byte[GUID_SIZE];
                Array.Copy(buffer, start, guid, 0, guid.Length);
                value = new Guid(guid);
            }

            return GUID_SIZE;
        }

        public override int Inspect(ProtoBufferRef metaData, ProtoBufferRef data, out string result)
        {
            Guid value = Deserialize(data.Buffer, data.Start, data.Length);

            // "B" produces the braced form with hyphens, and the result is upper-cased so hex
            // digits always print as A–F.
            result = value.ToString("B").ToUpperInvariant();

            return GUID_SIZE;
        }
    }
}
