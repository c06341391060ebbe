/*
 * Encodes DateTime as the 8 bytes of ToBinary, which keep Kind along with the ticks, written by
 * BitConverter in the machine's byte order. The type is packable, and it reports a fixed MetaId
 * instead of the one derived from the type GUID.
 */
using System;

namespace ProtoSharp.Extensions
{
    public class ProtoDateTimeSerializer : ProtoCustomSerializer<DateTime>
    {
        private static readonly int DATETIME_SIZE = 8;
        public static readonly ProtoDateTimeSerializer Instance = new ProtoDateTimeSerializer();

        // Pins the meta id to the one the generated metadata names for DateTime; typeof(DateTime).GUID
        // differs between runtimes.
        public static new readonly Guid MetaId_Static = new Guid("c48bfdf5-a271-384b-bf13-bd21d931c1bf");

        /// <summary>
        /// The base builds MetaData from this virtual property, so the pinned id is the one that
        /// ends up in the metadata.
        /// </summary>
        public override Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public override bool IsPackable
        {
            get { return true; }
        }

        public override byte[] Serialize(DateTime message)
        {
            return BitConverter.GetBytes(message.ToBinary());
        }

        public override int Deserialize(out DateTime value, byte[] buffer, int start, int length)
        {
            // Validates the span against the fixed size before any bytes are read at start.
            ProtoBufferRef.Check(buffer, start, length, DATETIME_SIZE);

            value = DateTime.FromBinary(BitConverter.ToInt64(buffer, start));

            return DATETIME_SIZE;
        }

        /// <summary>
        /// In this custom format, "/" and ":" are replaced by the current culture's separators, so
        /// the text can vary between machines.
        /// </summary>
        public override int Inspect(ProtoBufferRef metaData, ProtoBufferRef data, out string result)
        {
            DateTime value = Deserialize(data.Buffer, data.Start, data.Length);

            result = value.ToString("yyyy/MM/dd HH:mm:ss.fff");

            return DATETIME_SIZE;
        }
    }
}
