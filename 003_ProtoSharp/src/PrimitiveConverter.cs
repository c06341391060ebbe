/*
 * Converts fixed-width protobuf scalars between values and bytes. Integer encoders and readers use
 * little-endian order, reversing the bytes on big-endian hosts, while double and float go straight
 * through BitConverter. Every Read method first validates its range with ProtoBufferRef.Check and
 * returns the number of bytes it consumed, which ProtoFieldReader stores as the value size.
 */
using System;
using System.Linq;
using System.Text;

namespace ProtoSharp
{
    static class PrimitiveConverter
    {
        /// <summary>
        /// Byte counts of the fixed-width wire values; ProtoFieldReader uses the fixed ones to size
        /// a field without decoding it.
        /// </summary>
        public const Int32 FIXED32_SIZE = 4;
        public const Int32 FIXED64_SIZE = 8;
        public const Int32 DOUBLE_SIZE = 8;
        public const Int32 FLOAT_SIZE = 4;
        public const Int32 BOOL_SIZE = 1;

        public static Byte[] GetFixed32Bytes(Int32 value)
        {
            // BitConverter emits host order, so reversing on big-endian hosts makes the result
            // little-endian everywhere; the value 1 becomes 01 00 00 00.
            Byte[] buffer = BitConverter.GetBytes(value);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            return buffer;
        }

        public static Byte[] GetFixed32Bytes(UInt32 value)
        {
            Byte[] buffer = BitConverter.GetBytes(value);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            return buffer;
        }

        /// <summary>
        /// length is the number of bytes available from start, and Check throws if it is below
        /// requiredSize. On big-endian hosts the bytes are copied in reverse into a temporary array
        /// so the converter sees them in host order; for requiredSize 4 and start 10, bytesLe[0]
        /// takes buffer[13] and bytesLe[3] takes buffer[10]. The return value is always
        /// requiredSize.
        /// </summary>
        private static Int32 ReadInteger<T>(
            out T value, Byte[] buffer, Int32 start, Int32 length,
            Int32 requiredSize, Func<Byte[], Int32, T> converter)
        {
            ProtoBufferRef.Check(buffer, start, length, requiredSize);
            if (BitConverter.IsLittleEndian)
            {
                value = converter(buffer, start);
            }
            else
            {
                Byte[] bytesLe = new Byte[requiredSize];
                Int32 sp = start + requiredSize - 1;
                for (int i = 0; i < requiredSize; i++)
                {
                    bytesLe[i] = buffer[sp - i];
                }
                value = converter(bytesLe, 0);
            }
            return requiredSize;
        }

        public static Int32 ReadFixed32(out Int32 value, Byte[] buffer, Int32 start, Int32 length)
        {
            return ReadInteger<Int32>(out value, buffer, start, length, 4, BitConverter.ToInt32);
        }

        public static Int32 ReadFixed32(out UInt32 value, Byte[] buffer, Int32 start, Int32 length)
        {
            return ReadInteger<UInt32>(out value, buffer, start, length, 4, BitConverter.ToUInt32);
        }
        
        /// <summary>
        /// Same little-endian rule as GetFixed32Bytes, over eight bytes.
        /// </summary>
        public static Byte[] GetFixed64Bytes(Int64 value)
        {
            Byte[] buffer = BitConverter.GetBytes(value);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            return buffer;
        }

        public static Byte[] GetFixed64Bytes(UInt64 value)
        {
            Byte[] buffer = BitConverter.GetBytes(value);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            return buffer;
        }

        public static Int32 ReadFixed64(out Int64 value, Byte[] buffer, Int32 start, Int32 length)
        {
            return ReadInteger<Int64>(out value, buffer, start, length, 8, BitConverter.ToInt64);
        }

        public static Int32 ReadFixed64(out UInt64 value, Byte[] buffer, Int32 start, Int32 length)
        {
            return ReadInteger<UInt64>(out value, buffer, start, length, 8, BitConverter.ToUInt64);
        }
        
        public static Byte[] GetDoubleBytes(Double value)
        {
            return BitConverter.GetBytes(value);
        }

        public static Int32 ReadDouble(out Double value, Byte[] buffer, Int32 start, Int32 length)
        {
            ProtoBufferRef.Check(buffer, start, length, 8);
            value = BitConverter.ToDouble(buffer, start);
            return 8;
        }
        
        public static Byte[] GetFloatBytes(Single value)
        {
            return BitConverter.GetBytes(value);
        }

        public static Int32 ReadFloat(out Single value, Byte[] buffer, Int32 start, Int32 length)
        {
            ProtoBufferRef.Check(buffer, start, length, 4);
            value = BitConverter.ToSingle(buffer, start);
            return 4;
        }
        
        public static Byte[] GetBoolBytes(Boolean value)
        {
            return new Byte[] {(Byte)(value ? 1 : 0)};
        }

        /// <summary>
        /// Consumes exactly one byte and treats any nonzero value as true, so 0x02 reads as true.
        /// </summary>
        public static Int32 ReadBool(out Boolean value, Byte[] buffer, Int32 start, Int32 length)
        {
            ProtoBufferRef.Check(buffer, start, length, 1);
            value = buffer[start] != 0;
            return 1;
        }
    }
}
