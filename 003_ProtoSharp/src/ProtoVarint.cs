/*
 * Encodes and decodes base-128 varints: each byte carries seven bits, lowest group first, and its
 * high bit is set on every byte except the last. ToBytes asks GetSize for the exact length,
 * allocates that many bytes and fills them with a private Write. Read decodes from a bounded
 * region and returns the number of bytes consumed, while SafeRead works on any byte sequence and
 * returns 0 if it ends early. Signed overloads reinterpret the bits through the unsigned ones, and
 * the ZigZag pair maps signed values so that small negatives stay short.
 */
namespace ProtoSharp
{
    /// <summary>
    /// Utilities for encoding and decoding protocol message varints.
    /// </summary>
    public static class ProtoVarint
    {
        public const int VARINT_MIN_SIZE = 1;
        /// <summary>
        /// A 32-bit value needs at most ceil(32/7) = 5 groups of seven bits, and a 64-bit value
        /// needs ceil(64/7) = 10.
        /// </summary>
        public const int VARINT32_MAX_SIZE = 5;
        public const int VARINT64_MAX_SIZE = 10;

        #region GetSize

        /// <summary>
        /// Gets the size in bytes of the binary data the varint occupy, if it encoded to bytes.
        /// </summary>
        public static int GetSize(uint value)
        {
            // Each mask admits seven more bits. Example: 300 (0x12C) has bits above 0x7F but none
            // above 0x3FFF, so it takes 2 bytes.
            if ((value & ~0x0000007Fu) == 0)
                return 1;
            if ((value & ~0x00003FFFu) == 0)
                return 2;
            if ((value & ~0x001FFFFFu) == 0)
                return 3;
            if ((value & ~0x0FFFFFFFu) == 0)
                return 4;
            return 5;
        }

        public static int GetSize(int value)
        {
            // Negative values are sized as their 32-bit pattern, so -1 (0xFFFFFFFF) takes 5 bytes.
            return GetSize((uint)value);
        }

        /// <summary>
        /// Gets the size in bytes of the binary data the varint occupy, if it encoded to bytes.
        /// </summary>
        public static int GetSize(ulong value)
        {
            if ((value & ~0x000000000000007Ful) == 0)
                return 1;
            if ((value & ~0x0000000000003FFFul) == 0)
                return 2;
            if ((value & ~0x00000000001FFFFFul) == 0)
                return 3;
            if ((value & ~0x000000000FFFFFFFul) == 0)
                return 4;
            if ((value & ~0x00000007FFFFFFFFul) == 0)
                return 5;
            if ((value & ~0x000003FFFFFFFFFFul) == 0)
                return 6;
            if ((value & ~0x0001FFFFFFFFFFFFul) == 0)
                return 7;
            if ((value & ~0x00FFFFFFFFFFFFFFul) == 0)
                return 8;
            // Nine bytes hold 63 bits, so only values with the top bit set reach 10 bytes.
            if ((value & ~0x7FFFFFFFFFFFFFFFul) == 0)
                return 9;
            return VARINT64_MAX_SIZE;
        }

        public static int GetSize(long value)
        {
            // Any negative long has the top bit set and so takes 10 bytes.
            return GetSize((ulong)value);
        }

        /// <summary>
        /// Gets the size in bytes of the binary data the varint occupy, if it decoded from bytes.
        /// </summary>
        public static int ReadSize(byte[] buffer, int start, int length)
        {
            ProtoBufferRef.Check(buffer, start, length, VARINT_MIN_SIZE);

            // The scan stops at the region end or after 10 bytes, whichever comes first. No
            // terminating byte in that window counts as malformed, even when the region simply
            // ended. Example: the bytes AC 02 give 2.
            int maxEnd = start + System.Math.Min(length, VARINT64_MAX_SIZE);
            int currentStart = start;
            while (currentStart < maxEnd)
            {
                if ((buffer[currentStart] & 0x80) == 0)
                {
                    return currentStart - start + 1;
                }
                ++currentStart;
            }

            throw new ProtoMalformedVarintException();
        }
        #endregion

        #region Write

        /// <summary>
        /// Writes without bounds checks, so the caller must leave room for GetSize(value) bytes at
        /// start.
        /// </summary>
        private static int Write(uint value, byte[] buffer, int start)
        {
            // Each byte is first written with the continuation bit, and the last one has it
            // cleared. Example: 300 writes 0xAC, then 0x82, which becomes 0x02 since 300 < 1 <<
            // 14, and the method returns 2.
            buffer[start] = (byte)(value | 0x80);
            if (value >= 0x80)
            {
                buffer[start + 1] = (byte)((value >> 7) | 0x80);
                if (value >= (1 << 14))
                {
                    buffer[start + 2] = (byte)((value >> 14) | 0x80);
                    if (value >= (1 << 21))
                    {
                        buffer[start + 3] = (byte)((value >> 21) | 0x80);
                        if (value >= (1 << 28))
                        {
                            // The fifth byte holds bits 28 to 31, at most 0x0F, so it never
                            // carries a continuation bit.
                            buffer[start + 4] = (byte)(value >> 28);
                            return 5;
                        }
                        else
                        {
                            buffer[start + 3] &= 0x7f;
                            return 4;
                        }
                    }
                    else
                    {
                        buffer[start + 2] &= 0x7f;
                        return 3;
                    }
                }
                else
                {
                    buffer[start + 1] &= 0x7f;
                    return 2;
                }
            }
            else
            {
                buffer[start] &= 0x7f;
                return 1;
            }
        }

        private static int Write(int value, byte[] buffer, int start)
        {
            // A negative int is written as its 32-bit pattern in 5 bytes.
            return Write((uint)value, buffer, start);
        }

        /// <summary>
        /// Encodes the specified unsigned varint value to its binary buffer.
        /// </summary>
        public static byte[] ToBytes(uint value)
        {
            // GetSize and Write agree on the length, so the array ends up exactly full.
            int size = GetSize(value);
            byte[] buffer = new byte[size];

            Write(value, buffer, 0);

            return buffer;
        }

        /// <summary>
        /// Encodes the specified varint value to its binary buffer.
        /// </summary>
        public static byte[] ToBytes(int value)
        {
            int size = GetSize(value);
            byte[] buffer = new byte[size];

            Write(value, buffer, 0);

            return buffer;
        }

        /// <summary>
        /// Decodes an unsigned varint instance.
        /// </summary>
        public static int Read(out uint value, byte[] buffer, int start, int length)
        {
            ProtoBufferRef.Check(buffer, start, length, VARINT_MIN_SIZE);

            // With at least 5 bytes available, every read of the unrolled path stays inside the
            // region, so it skips per-byte checks; shorter regions take the checked loop below.
            if (length > 4)
            {
                int currentStart = start;
                uint number = buffer[currentStart++];
                uint result = number & (uint)0x7F;

                if ((number & 0x80) != 0)
                {
                    number = buffer[currentStart++];
                    result |= (number & (uint)0x7F) << 7;

                    if ((number & 0x80) != 0)
                    {
                        number = buffer[currentStart++];
                        result |= (number & (uint)0x7F) << 14;

                        if ((number & 0x80) != 0)
                        {
                            number = buffer[currentStart++];
                            result |= (number & (uint)0x7F) << 21;

                            if ((number & 0x80) != 0)
                            {
                                number = buffer[currentStart++];
                                // Only the low four bits of the fifth byte fit in the 32-bit
                                // result; the higher ones shift out.
                                result |= number << 28;

                                // A continuation bit on the fifth byte makes the varint too long
                                // for 32 bits.
                                if ((number & 0x80) != 0)
                                {
                                    throw new ProtoMalformedVarintException();
                                }
                            }
                        }
                    }
                }
                value = result;
                // Returns the count of bytes consumed, 1 to 5.
                return currentStart - start;
            }
            else
            {
                int index = 0;
                int currentOffset = 0;
                value = 0;
                // index is the shift for the next group: 0, 7, 14, 21, 28.
                while (index < 32)
                {
                    byte item = buffer[start + currentOffset];
                    value |= (item & 0x7Fu) << index;
                    if ((item & 0x80) == 0)
                    {
                        return currentOffset + 1;
                    }
                    index += 7;
                    ++currentOffset;
                    // The region ended before a byte without the continuation bit, which is
                    // reported as truncation rather than as malformed.
                    if (currentOffset >= length)
                    {
                        throw new ProtoTruncatedMessageException();
                    }
                }

                throw new ProtoMalformedVarintException();
            }
        }

        /// <summary>
        /// Decodes a varint instance.
        /// </summary>
        public static int Read(out int value, byte[] buffer, int start, int length)
        {
            uint tvalue;
            int ret = Read(out tvalue, buffer, start, length);
            // Reinterprets the bits, so 0xFFFFFFFF becomes -1.
            value = (int)tvalue;
            return ret;
        }

        /// <summary>
        /// Decodes an unsigned varint instance, without to hit the boundary exception.
        /// </summary>
        public static int SafeRead(out uint value, System.Collections.Generic.IEnumerable<byte> buffer)
        {
            // Returns 0 when the sequence ends before a terminating byte. Callers can tell this
            // apart from success, since a complete varint is at least 1 byte; value then holds the
            // bits read so far.
            int index = 0;
            int result = 0;
            value = 0;
            var enumerator = buffer.GetEnumerator();

            // After five bytes that all carry the continuation bit, index reaches 35 and the
            // varint is malformed.
            while (index < 32)
            {
                if (!enumerator.MoveNext())
                {
                    return 0;
                }

                byte item = enumerator.Current;
                value |= (item & 0x7Fu) << index;
                if ((item & 0x80) == 0)
                {
                    return result + 1;
                }
                index += 7;
                ++result;
            }

            throw new ProtoMalformedVarintException();
        }

        /// <summary>
        /// Decodes a varint instance, without to hit the boundary exception.
        /// </summary>
        public static int SafeRead(out int value, System.Collections.Generic.IEnumerable<byte> buffer)
        {
            uint tvalue;
            int ret = SafeRead(out tvalue, buffer);
            value = (int)tvalue;
            return ret;
        }
        #endregion

        #region With 64-bit Integers
        private static int Write(ulong value, byte[] buffer, int start)
        {
            // Emits the low seven bits with the continuation bit until what is left fits in seven
            // bits. Example: 1UL << 63 gives nine 0x80 bytes then 0x01, 10 bytes in all.
            int currentStart = 0;
            while (true)
            {
                if ((value & ~0x7FUL) == 0)
                {
                    buffer[start + currentStart] = (byte)value;
                    return currentStart + 1;
                }
                else
                {
                    buffer[start + currentStart] = (byte)((value & 0x7F) | 0x80);
                    value >>= 7;
                    ++currentStart;
                }
            }
        }

        private static int Write(long value, byte[] buffer, int start)
        {
            // Negative longs take the full 10 bytes.
            return Write((ulong)value, buffer, start);
        }

        /// <summary>
        /// Encodes the specified varint value to the binary data.
        /// </summary>
        public static byte[] ToBytes(ulong value)
        {
            int size = GetSize(value);
            byte[] buffer = new byte[size];

            Write(value, buffer, 0);

            return buffer;
        }

        /// <summary>
        /// Encodes the specified varint value to the binary data.
        /// </summary>
        public static byte[] ToBytes(long value)
        {
            int size = GetSize(value);
            byte[] buffer = new byte[size];

            Write(value, buffer, 0);

            return buffer;
        }

        /// <summary>
        /// Decodes an unsigned varint instance.
        /// </summary>
        public static int Read(out ulong value, byte[] buffer, int start, int length)
        {
            ProtoBufferRef.Check(buffer, start, length, VARINT_MIN_SIZE);

            int index = 0;
            int currentOffset = 0;
            value = 0;
            // With 10 or more bytes available, the longest valid varint fits, so no bounds check
            // is needed. After ten continuation bytes, index reaches 70 and the loop falls through
            // to the malformed exception.
            if (length >= VARINT64_MAX_SIZE)
            {
                while (index < 64)
                {
                    byte item = buffer[start + currentOffset];
                    // For the tenth byte index is 63, so only its lowest bit reaches value.
                    value |= (item & 0x7Ful) << index;
                    if ((item & 0x80) == 0)
                    {
                        return currentOffset + 1;
                    }

                    index += 7;
                    ++currentOffset;
                }
            }
            else
            {
                while (index < 64)
                {
                    byte item = buffer[start + currentOffset];
                    value |= (item & 0x7Ful) << index;
                    if ((item & 0x80) == 0)
                    {
                        return currentOffset + 1;
                    }

                    index += 7;
                    ++currentOffset;
                    // A shorter region can end mid-varint, which is reported as truncation.
                    if (currentOffset >= length)
                    {
                        throw new ProtoTruncatedMessageException();
                    }
                }
            }

            throw new ProtoMalformedVarintException();
        }

        /// <summary>
        /// Decodes a varint instance.
        /// </summary>
        public static int Read(out long value, byte[] buffer, int start, int length)
        {
            ulong tvalue;
            int ret = Read(out tvalue, buffer, start, length);
            value = (long)tvalue;
            return ret;
        }

        /// <summary>
        /// Decodes an unsigned varint instance, without to hit the boundary exception.
        /// </summary>
        public static int SafeRead(out ulong value, System.Collections.Generic.IEnumerable<byte> buffer)
        {
            // Same scheme as the 32-bit SafeRead, capped at ten bytes.
            int index = 0;
            int result = 0;
            value = 0;
            var enumerator = buffer.GetEnumerator();

            while (index < 64)
            {
                if (!enumerator.MoveNext())
                {
                    return 0;
                }

                byte item = enumerator.Current;
                value |= (item & 0x7Ful) << index;
                if ((item & 0x80) == 0)
                {
                    return result + 1;
                }
                index += 7;
                ++result;
            }

            throw new ProtoMalformedVarintException();
        }

        /// <summary>
        /// Decodes a varint instance, without to hit the boundary exception.
        /// </summary>
        public static int SafeRead(out long value, System.Collections.Generic.IEnumerable<byte> buffer)
        {
            ulong tvalue;
            int ret = SafeRead(out tvalue, buffer);
            value = (long)tvalue;
            return ret;
        }
        #endregion

        #region Encode And Decode ZigZag
        /// <summary>
        /// Encodes a signed integer to its unsigned ZigZag varint equivalence.
        /// </summary>
        public static uint EncodeZigZag(int value)
        {
            // value >> 31 is arithmetic, all ones for negatives, so the XOR flips the shifted bits
            // of negatives: 0 → 0, -1 → 1, 1 → 2, -2 → 3, and int.MinValue → 0xFFFFFFFF.
            return (uint)((value << 1) ^ (value >> 31));
        }

        /// <summary>
        /// Decodes an unsigned ZigZag varint form back to its signed integer equivalent.
        /// </summary>
        public static int DecodeZigZag(uint value)
        {
            // The low bit selects the sign, since -(value & 1) is 0 or all ones. Example: 3 gives
            // 1 ^ -1 = -2.
            return (int)(value >> 1) ^ -(int)(value & 1);
        }

        /// <summary>
        /// Encodes a signed integer to its unsigned ZigZag varint equivalence.
        /// </summary>
        public static ulong EncodeZigZag(long value)
        {
            // Same mapping on 64 bits, with the arithmetic shift by 63 supplying the sign mask.
            return (ulong)((value << 1) ^ (value >> 63));
        }

        /// <summary>
        /// Decodes an unsigned ZigZag varint form back to its signed integer equivalent.
        /// </summary>
        public static long DecodeZigZag(ulong value)
        {
            // Inverse of the 64-bit EncodeZigZag; for example, 4 decodes to 2 and 5 decodes to -3.
            return (long)(value >> 1) ^ -(long)(value & 1);
        }
        #endregion
    }
}
