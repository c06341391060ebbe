using System;
using System.Collections.Generic;
using System.Text;

namespace ProtoSharp
{
    /// <summary>
    /// Appends tagged fields to a growing buffer in call order. Nothing is checked for duplicate
    /// tags or tag order.
    /// </summary>
    public class ProtoWriter
    {
        public delegate byte[] ValueWriter<T>(T value);

        private OutputBuffer _buffer = new OutputBuffer();

        class OutputBuffer
        {
            /// <summary>
            /// Capacity grows in 64-byte multiples. For example, 10 bytes held in 64 with 70 more
            /// needed grows to 64 + 64, which is 128.
            /// </summary>
            private const int EXTEND_DELTA = 64;

            private byte[] _buffer;
            private int _length;

            public OutputBuffer(int initialCapacity = 0)
            {
                if (initialCapacity > 0)
                {
                    Enlarger(initialCapacity);
                }
            }

            public byte[] Buffer
            {
                get
                {
                    return _buffer;
                }
            }

            public int Length
            {
                get
                {
                    return _length;
                }
            }

            /// <summary>
            /// Reserves extendBy bytes and returns the offset where they start. The caller must
            /// fill them, because _length already counts them.
            /// </summary>
            private int Enlarger(int extendBy)
            {
                int length = 0;
                if (_buffer != null)
                {
                    length = _buffer.Length;
                }
                if (_length + extendBy > length)
                {
                    int newExtendBy = _length + extendBy - length;
                    if (newExtendBy % EXTEND_DELTA != 0)
                    {
                        newExtendBy = (newExtendBy / EXTEND_DELTA + 1) * EXTEND_DELTA;
                    }
                    byte[] newBuffer = new byte[length + newExtendBy];

                    if (_buffer != null)
                    {
                        Array.Copy(_buffer, newBuffer, _length);
                    }
                    _buffer = newBuffer;
                }

                // The old length is the write position for the reserved block.
                int result = _length;
                _length += extendBy;

                return result;
            }

            public void Write(byte data)
            {
                int start = Enlarger(1);
                _buffer[start] = data;
            }

            public void Write(byte[] data)
            {
                // A null data throws NullReferenceException here.
                int start = Enlarger(data.Length);
                Array.Copy(data, 0, _buffer, start, data.Length);
            }

            public void Write(byte[] data, int length, int start = 0)
            {
                int pos = Enlarger(length);
                Array.Copy(data, start, _buffer, pos, length);
            }

            /// <summary>
            /// Copies all content of the buffer to a new bytes array.
            /// </summary>
            public byte[] Duplicate()
            {
                // An empty writer returns the shared zero-length array and not a new array.
                if (_buffer == null)
                {
                    return ProtoZeroLengthByteArray.Value;
                }

                byte[] result = new byte[_length];
                Array.Copy(_buffer, result, _length);
                return result;
            }
        }

        #region write field methods

        private void Write(int tag, ProtoWireType wireType, byte[] value)
        {
            _buffer.Write(WireFormat.MakeKey(tag, wireType));
            _buffer.Write(value);
        }

        private void WriteLengthDelimited(int tag, byte[] value, int length, int start = 0)
        {
            _buffer.Write(WireFormat.MakeKey(tag, ProtoWireType.LengthDelimited));
            if (value == null || length == 0)
            {
                // The int argument resolves to Write(byte), so an empty or null value is written
                // as a single 0 length byte.
                _buffer.Write(0);
            }
            else
            {
                _buffer.Write(ProtoVarint.ToBytes(length));
                // The first argument is the length and the second is the start offset, which is
                // the reverse of the usual order.
                _buffer.Write(value, length, start);
            }
        }

        /// <summary>
        /// Converts values to a byte[] value written to the writer in packed mode.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="tag">The tag number in the context message.</param>
        /// <param name="values">The values to write.</param>
        /// <param name="writer">The delegate to convert each value to its binary form.</param>
        public void WritePacked<T>(int tag, IEnumerable<T> values, ValueWriter<T> writer)
        {
            if (values != null)
            {
                OutputBuffer content = new OutputBuffer();
                foreach (T value in values)
                {
                    content.Write(writer(value));
                }
                // An empty or null sequence writes nothing at all, not even the key, so the field
                // is simply absent.
                if (content.Length > 0)
                {
                    WriteLengthDelimited(tag, content.Buffer, content.Length);
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets all of the content written so far.
        /// </summary>
        public byte[] ToBytesBuffer()
        {
            return _buffer.Duplicate();
        }

        #region write wire type special fields

        /// <summary>
        /// Writes a double field value with Fixed64Bit wire type.
        /// </summary>
        public void WriteDouble(int tag, double value)
        {
            Write(tag, ProtoWireType.Fixed64Bit, PrimitiveConverter.GetDoubleBytes(value));
        }

        /// <summary>
        /// Writes a double repeated field value in packed mode.
        /// </summary>
        /// <remarks>This method does nothing when the values count is zero.</remarks>
        public void WritePackedDoubles(int tag, IEnumerable<double> values)
        {
            this.WritePacked<double>(tag, values, PrimitiveConverter.GetDoubleBytes);
        }

        /// <summary>
        /// Writes a float field value with Fixed32Bit wire type.
        /// </summary>
        public void WriteFloat(int tag, float value)
        {
            Write(tag, ProtoWireType.Fixed32Bit, PrimitiveConverter.GetFloatBytes(value));
        }

        /// <summary>
        /// Writes a float repeated field value in packed mode.
        /// </summary>
        /// <remarks>This method does nothing when the values count is zero.</remarks>
        public void WritePackedFloats(int tag, IEnumerable<float> values)
        {
            this.WritePacked<float>(tag, values, PrimitiveConverter.GetFloatBytes);
        }

        /// <summary>
        /// Writes an int32 field value with the specified wire type.
        /// </summary>
        /// <param name="encoding">The wire type, either Varint, ZigZagVarint, SFixed32.</param>
        public void WriteInt32(int tag, int value, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Varint:
                    // The plain Varint encoding of a negative int takes the 5-byte uint form.
                    Write(tag, ProtoWireType.Varint, ProtoVarint.ToBytes(value));
                    break;
                // Default means ZigZag for signed ints. A reader must decode with DecodeZigZag
                // unless the field used plain Varint.
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.VarintZigZag:
                    Write(tag, ProtoWireType.Varint, ProtoVarint.ToBytes(ProtoVarint.EncodeZigZag(value)));
                    break;
                case ProtoFieldEncoding.Fixed:
                    Write(tag, ProtoWireType.Fixed32Bit, PrimitiveConverter.GetFixed32Bytes(value));
                    break;
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Writes a int32 repeated field value in packed mode, and with special wire type.
        /// </summary>
        /// <param name="encoding">The wire type, either Varint, ZigZagVarint, SFixed32.</param>
        /// <remarks>This method does nothing when the values count is zero.</remarks>
        public void WritePackedInt32s(int tag, IEnumerable<int> values, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Varint:
                    this.WritePacked<int>(tag, values, ProtoVarint.ToBytes);
                    break;
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.VarintZigZag:
                    this.WritePacked<int>(tag, values, (value) =>
                    {
                        return ProtoVarint.ToBytes(ProtoVarint.EncodeZigZag(value));
                    });
                    break;
                case ProtoFieldEncoding.Fixed:
                    this.WritePacked<int>(tag, values, PrimitiveConverter.GetFixed32Bytes);
                    break;
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Writes an uint32 field value with the specified wire type.
        /// </summary>
        /// <param name="encoding">The wire type, either Varint, Fixed32.</param>
        public void WriteUInt32(int tag, uint value, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                // Unsigned values ignore the ZigZag request and are always written as plain
                // varints.
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                    Write(tag, ProtoWireType.Varint, ProtoVarint.ToBytes(value));
                    break;
                case ProtoFieldEncoding.Fixed:
                    Write(tag, ProtoWireType.Fixed32Bit, PrimitiveConverter.GetFixed32Bytes(value));
                    break;
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Writes an uint32 repeated field value in packed mode, and with special wire type.
        /// </summary>
        /// <param name="encoding">The wire type, either Varint, Fixed.</param>
        /// <remarks>This method does nothing when the values count is zero.</remarks>
        public void WritePackedUInt32s(int tag, IEnumerable<uint> values, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                    this.WritePacked<uint>(tag, values, ProtoVarint.ToBytes);
                    break;
                case ProtoFieldEncoding.Fixed:
                    this.WritePacked<uint>(tag, values, PrimitiveConverter.GetFixed32Bytes);
                    break;
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Writes an int64 field value with the specified wire type.
        /// </summary>
        /// <param name="encoding">The wire type, either Varint, ZigZagVarint, SFixed64.</param>
        public void WriteInt64(int tag, long value, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Varint:
                    // The plain Varint encoding of a negative long takes 10 bytes.
                    Write(tag, ProtoWireType.Varint, ProtoVarint.ToBytes(value));
                    break;
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.VarintZigZag:
                    Write(tag, ProtoWireType.Varint, ProtoVarint.ToBytes(ProtoVarint.EncodeZigZag(value)));
                    break;
                case ProtoFieldEncoding.Fixed:
                    Write(tag, ProtoWireType.Fixed64Bit, PrimitiveConverter.GetFixed64Bytes(value));
                    break;
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Writes an int64 repeated field value in packed mode, and with special wire type.
        /// </summary>
        /// <param name="encoding">The wire type, either Varint, ZigZagVarint, SFixed64.</param>
        /// <remarks>This method does nothing when the values count is zero.</remarks>
        public void WritePackedInt64s(int tag, IEnumerable<long> values, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Varint:
                    this.WritePacked<long>(tag, values, ProtoVarint.ToBytes);
                    break;
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.VarintZigZag:
                    this.WritePacked<long>(tag, values, (value) =>
                    {
                        return ProtoVarint.ToBytes(ProtoVarint.EncodeZigZag(value));
                    });
                    break;
                case ProtoFieldEncoding.Fixed:
                    this.WritePacked<long>(tag, values, PrimitiveConverter.GetFixed64Bytes);
                    break;
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Writes an uint64 field value with the specified wire type.
        /// </summary>
        /// <param name="encoding">The wire type, either Varint, Fixed64.</param>
        public void WriteUInt64(int tag, ulong value, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                    Write(tag, ProtoWireType.Varint, ProtoVarint.ToBytes(value));
                    break;
                case ProtoFieldEncoding.Fixed:
                    Write(tag, ProtoWireType.Fixed64Bit, PrimitiveConverter.GetFixed64Bytes(value));
                    break;
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Writes an uint64 repeated field value in packed mode, and with special wire type.
        /// </summary>
        /// <param name="encoding">The wire type, either Varint, Fixed.</param>
        /// <remarks>This method does nothing when the values count is zero.</remarks>
        public void WritePackedUInt64s(int tag, IEnumerable<ulong> values, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                    this.WritePacked<ulong>(tag, values, ProtoVarint.ToBytes);
                    break;
                case ProtoFieldEncoding.Fixed:
                    this.WritePacked<ulong>(tag, values, PrimitiveConverter.GetFixed64Bytes);
                    break;
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Writes a bool field value with Varint wire type.
        /// </summary>
        public void WriteBool(int tag, bool value)
        {
            Write(tag, ProtoWireType.Varint, PrimitiveConverter.GetBoolBytes(value));
        }

        /// <summary>
        /// Writes an bool repeated field value in packed mode.
        /// </summary>
        /// <remarks>This method does nothing when the values count is zero.</remarks>
        public void WritePackedBools(int tag, IEnumerable<bool> values)
        {
            this.WritePacked<bool>(tag, values, PrimitiveConverter.GetBoolBytes);
        }

        /// <summary>
        /// Writes a string field value with LengthDelimited wire type, in the specified encoding
        /// (one of UTF8 or UTF16), then with the content to be prefixed with its byte length in the wire format.
        /// </summary>
        public void WriteString(int tag, string value, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            // The encoding is still validated for an empty or null string so that a bad argument
            // fails the same way either way. The field is written with length 0, so null and empty
            // cannot be told apart on the wire.
            if (value == null || value.Length == 0)
            {
                switch (encoding)
                {
                    case ProtoFieldEncoding.Default:
                    case ProtoFieldEncoding.Utf8:
                    case ProtoFieldEncoding.Utf16:
                        break;
                    default:
                        throw new ArgumentException("The encoding isn't allowed here.", "encoding");
                }
                WriteLengthDelimited(tag, null, 0);
            }
            else
            {
                byte[] buffer = null;
                switch (encoding)
                {
                    case ProtoFieldEncoding.Default:
                    case ProtoFieldEncoding.Utf8:
                        buffer = Encoding.UTF8.GetBytes(value);
                        break;
                    case ProtoFieldEncoding.Utf16:
                        // Encoding.Unicode is UTF-16 little-endian with no byte order mark, so
                        // each char takes 2 bytes.
                        buffer = Encoding.Unicode.GetBytes(value);
                        break;
                    default:
                        throw new ArgumentException("The encoding isn't allowed here.", "encoding");
                }
                WriteLengthDelimited(tag, buffer, buffer.Length);
            }
        }

        /// <summary>
        /// Writes a byte[] field value with LengthDelimited wire type, and with all bytes of the 
        /// array to be prefixed with its length in the wire format.
        /// </summary>
        public void WriteBytes(int tag, byte[] value)
        {
            // A null array and an empty array produce the same zero-length field.
            if (value == null || value.Length == 0)
            {
                WriteLengthDelimited(tag, null, 0);
            }
            else
            {
                WriteLengthDelimited(tag, value, value.Length);
            }
        }

        /// <summary>
        /// Writes a byte sequence field value with LengthDelimited wire type + the byte sequence
        /// prefixed with a length in the wire format.
        /// </summary>
        public void WriteBytes(int tag, byte[] value, int start, int count)
        {
            // A null value throws NullReferenceException here rather than ArgumentNullException.
            // start must index an existing byte, so an empty array always fails this check.
            if (start < 0 || start >= value.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // A count of 0 passes the check and writes an empty field.
            if (count < 0 || start + count > value.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            WriteLengthDelimited(tag, value, count, start);
        }
        #endregion
    }
}
