/*
 * Encodes a TimeSpan as its Int64 tick count, one tick being 100 ns, in 8 bytes in the machine's
 * byte order. The type is packable, and reads always consume 8 bytes.
 */
using System;

namespace ProtoSharp.Extensions
{
    public class ProtoTimeSpanSerializer : ProtoCustomSerializer<TimeSpan>
    {
        private static readonly int TIMESPAN_SIZE = 8;
        public static readonly ProtoTimeSpanSerializer Instance = new ProtoTimeSpanSerializer();

        public override bool IsPackable
        {
            get { return true; }
        }

        public override byte[] Serialize(TimeSpan message)
        {
            return BitConverter.GetBytes(message.Ticks);
        }

        public override int Deserialize(out TimeSpan value, byte[] buffer, int start, int length)
        {
            ProtoBufferRef.Check(buffer, start, length, TIMESPAN_SIZE);

            value = TimeSpan.FromTicks(BitConverter.ToInt64(buffer, start));

            return TIMESPAN_SIZE;
        }

        public override int Inspect(ProtoBufferRef metaData, ProtoBufferRef data, out string result)
        {
            TimeSpan value = Deserialize(data.Buffer, data.Start, data.Length);

            // Uses the constant format [-][d.]hh:mm:ss[.fffffff]: 90 minutes gives "01:30:00".
            result = value.ToString();

            return TIMESPAN_SIZE;
        }
    }
}
