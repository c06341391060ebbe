/*
 * Reads one protobuf field, key plus value, out of the buffer owned by a ProtoReader. The
 * constructor decodes the key at the given offset and records where the value starts. Each typed
 * To method then checks the wire type, decodes from that point with reads capped at the reader's
 * EndOffset, and stores the bytes it consumed in _valueSize. ValueSize and Size reuse that figure,
 * or measure the value from its wire type if nothing has been read yet, so a caller can step past
 * a field without decoding it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.Contracts;

namespace ProtoSharp
{
    public class ProtoFieldReader
    {
        private ProtoReader _reader;
        private Int32 _offset;
        private Int32 _dataOffset;
        private Int32 _tag;
        private ProtoWireType _wireType;

        /// <summary>
        /// -1 means not measured yet; it is set by UpdateValueSize or by whichever typed read ran
        /// last, and for length-delimited values it includes the length prefix.
        /// </summary>
        private Int32 _valueSize = -1;

        internal ProtoFieldReader(ProtoReader reader, Int32 offset, Int32 length)
        {
            _reader = reader;
            _offset = offset;
            // length is passed to ReadKey as the number of bytes it may read from offset.
            Int32 keySize = WireFormat.ReadKey(reader.Buffer, _offset, length,
                out _tag, out _wireType);
            _dataOffset = _offset + keySize;
            // Every wire type needs at least one byte after the key, whether a varint, a fixed
            // value or a length prefix, so a key ending at EndOffset means the message was cut
            // short.
            if (_dataOffset >= reader.EndOffset)
            {
                throw new ProtoTruncatedMessageException("No more data can be read for value");
            }
        }

        public ProtoReader Reader
        {
            get { return _reader; }
        }

        public Int32 Offset
        {
            get { return _offset; }
        }

        public Int32 DataOffset
        {
            get { return _dataOffset; }
        }

        public Int32 Tag
        {
            get { return _tag; }
        }

        public ProtoWireType WireType
        {
            get { return _wireType; }
        }

        /// <summary>
        /// Derived from the two offsets; a one-byte key at offset 20 gives DataOffset 21 and
        /// KeySize 1.
        /// </summary>
        public Int32 KeySize
        {
            get { return _dataOffset - Offset; }
        }

        /// <summary>
        /// Measured on first access only when no typed read has set the size; the prefix size that
        /// UpdateValueSize reports is not needed here and is dropped.
        /// </summary>
        public Int32 ValueSize
        {
            get
            {
                if (_valueSize < 0)
                {
                    Int32 lengthSize;
                    UpdateValueSize(out lengthSize);
                }
                return _valueSize;
            }
        }

        /// <summary>
        /// Size of length itself(if length-delimited), key, and value.
        /// </summary>
        public Int32 Size
        {
            get { return KeySize + ValueSize; }
        }

        private Byte[] Buffer
        {
            get { return _reader.Buffer; }
        }

        /// <summary>
        /// Measured to the reader's end offset, not to the end of the whole array.
        /// </summary>
        private Int32 RestBufferLength
        {
            get { return _reader.EndOffset - _dataOffset; }
        }

        /// <summary>
        /// Sizes the value from the wire type alone: fixed types need no bytes read, varints are
        /// scanned for their end, and length-delimited values have their prefix read and validated.
        /// lengthSize is 0 except for length-delimited values, where _valueSize is prefix plus
        /// payload, so a 0x03 prefix gives 1 + 3 = 4. Any other wire type throws
        /// ProtoBadMessageException.
        /// </summary>
        private void UpdateValueSize(out Int32 lengthSize)
        {
            switch (_wireType)
            {
                case ProtoWireType.Varint:
                    lengthSize = 0;
                    _valueSize = ProtoVarint.ReadSize(Buffer, _dataOffset, RestBufferLength);
                    break;
                case ProtoWireType.Fixed32Bit:
                    lengthSize = 0;
                    _valueSize = PrimitiveConverter.FIXED32_SIZE;
                    break;
                case ProtoWireType.Fixed64Bit:
                    lengthSize = 0;
                    _valueSize = PrimitiveConverter.FIXED64_SIZE;
                    break;
                case ProtoWireType.LengthDelimited:
                    Int32 valueLength = GetValueLength(out lengthSize);
                    _valueSize = lengthSize + valueLength;
                    break;
                default:
                    throw new ProtoBadMessageException(
                        String.Format("Unknown wire type {0} of tag {1}.",
                        _wireType, _tag));
            }
        }

        /// <summary>
        /// Reads the varint length prefix and rejects lengths that are negative or run past the
        /// reader's end offset. Example: prefix bytes 0x05 give lengthSize 1 and valueLength 5, so 6 bytes
        /// must remain.
        /// </summary>
        private Int32 GetValueLength(out Int32 lengthSize)
        {
            Int32 valueLength;
            lengthSize = ProtoVarint.Read(
                out valueLength, Buffer, _dataOffset, RestBufferLength);
            if (valueLength < 0)
            {
                throw new ProtoBadMessageException(
                    "The length of length-delimited field is < 0");
            }
            // Comparing against the remaining bytes minus the prefix, instead of adding
            // valueLength to an offset, keeps a very large length from overflowing the check.
            if (valueLength > RestBufferLength - lengthSize)
            {
                throw new ProtoTruncatedMessageException(
                    "The length of length-delimited field exceeds the remaining data");
            }
            return valueLength;
        }

        /// <summary>
        /// Returns a copy of the value bytes without the length prefix; a varint 0x96 0x01 gives
        /// length 2 and lengthSize 0, and a 0x03-prefixed string gives length 3 and lengthSize 1.
        /// </summary>
        internal Byte[] GetRawValue(out Int32 length, out Int32 lengthSize)
        {
            // We need to read the length of length of the value first.
            UpdateValueSize(out lengthSize);
            length = ValueSize - lengthSize;
            Byte[] result = new Byte[length];
            Array.Copy(Buffer, _dataOffset + lengthSize, result, 0, length);
            return result;
        }

        /// <summary>
        /// The wire type check runs before any byte is read, so asking for a double from a varint
        /// field throws rather than decoding. The bytes consumed, as returned by the value reader,
        /// become the value size.
        /// </summary>
        private T Read<T>(ProtoWireType expected, ValueReader<T> valueReader)
        {
            WireFormat.ExpectWireType(_wireType, expected);
            T value;
            _valueSize = valueReader(out value, Buffer, _dataOffset, RestBufferLength);
            return value;
        }

        /// <summary>
        /// The delegate sees only the payload after the prefix, while _valueSize keeps the prefix
        /// so that Size still covers the whole field.
        /// </summary>
        private T ReadLengthDelimited<T>(LengthValueReader<T> valueReader)
        {
            WireFormat.ExpectWireType(_wireType, ProtoWireType.LengthDelimited);
            Int32 lengthSize;
            Int32 valueLength = GetValueLength(out lengthSize);
            T value = valueReader(Buffer, _dataOffset + lengthSize, valueLength);
            _valueSize = lengthSize + valueLength;
            return value;
        }

        /// <summary>
        /// Being an iterator, nothing here runs until enumeration starts, including the wire type
        /// check, and _valueSize is set only once every element has been read. offset starts just
        /// after the length prefix and length becomes prefix plus payload, so each element reader
        /// gets only the bytes left in the payload. Example: prefix 0x03 followed by varints 01 02
        /// 03 gives length 4; offset steps 1, 2, 3, 4, three values come out, and _valueSize is 4.
        /// </summary>
        public IEnumerable<T> ReadPacked<T>(ValueReader<T> valueReader)
        {
            WireFormat.ExpectWireType(_wireType, ProtoWireType.LengthDelimited);

            Int32 offset;
            Int32 length = GetValueLength(out offset);
            length += offset;

            while (offset < length)
            {
                T value;
                offset += valueReader(out value, Buffer, _dataOffset + offset, length - offset);
                yield return value;
            }

            _valueSize = length;
        }

        /// <summary>
        /// Enumerating to the end is what sets _valueSize; the return value counts only the items
        /// added in this call, and the collection's earlier contents stay.
        /// </summary>
        public Int32 ReadPacked<T>(ICollection<T> collection, ValueReader<T> valueReader)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            Int32 count = 0;
            foreach (T item in ReadPacked<T>(valueReader))
            {
                collection.Add(item);
                count += 1;
            }
            return count;
        }

        /// <summary>
        /// Adapts zigzag decoding to the ValueReader shape so it can be passed to ReadPacked: the
        /// unsigned varint is read first, then mapped back to a signed value, and the byte count of
        /// the varint is returned.
        /// </summary>
        private static Int32 ReadVarint32WithZigZag(out Int32 value, Byte[] buffer, Int32 start, Int32 length)
        {
            UInt32 uValue;
            Int32 valueSize = ProtoVarint.Read(out uValue, buffer, start, length);
            value = ProtoVarint.DecodeZigZag(uValue);
            return valueSize;
        }

        private static Int32 ReadVarint64WithZigZag(out Int64 value, Byte[] buffer, Int32 start, Int32 length)
        {
            UInt64 uValue;
            Int32 valueSize = ProtoVarint.Read(out uValue, buffer, start, length);
            value = ProtoVarint.DecodeZigZag(uValue);
            return valueSize;
        }

        /// <summary>
        /// Doubles come from Fixed64Bit fields and consume eight bytes.
        /// </summary>
        public Double ToDouble()
        {
            return Read<Double>(ProtoWireType.Fixed64Bit, PrimitiveConverter.ReadDouble);
        }

        /// <summary>
        /// Packed doubles and floats are back-to-back fixed elements of 8 and 4 bytes, read with
        /// the same converters as single values.
        /// </summary>
        public IEnumerable<Double> ToPackedDoubles()
        {
            return ReadPacked<Double>(PrimitiveConverter.ReadDouble);
        }

        public Int32 ToPackedDoubles(ICollection<Double> collection)
        {
            return ReadPacked<Double>(collection, PrimitiveConverter.ReadDouble);
        }

        public Single ToFloat()
        {
            return Read<Single>(ProtoWireType.Fixed32Bit, PrimitiveConverter.ReadFloat);
        }

        public IEnumerable<Single> ToPackedFloats()
        {
            return ReadPacked<Single>(PrimitiveConverter.ReadFloat);
        }

        public Int32 ToPackedFloats(ICollection<Single> collection)
        {
            return ReadPacked<Single>(collection, PrimitiveConverter.ReadFloat);
        }

        /// <summary>
        /// Default is treated as zigzag for signed integers, the same as VarintZigZag; Varint reads
        /// the plain varint, and Fixed reads four little-endian bytes from a Fixed32Bit field. Any
        /// other encoding throws.
        /// </summary>
        public Int32 ToInt32(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Varint:
                    return Read<Int32>(ProtoWireType.Varint, ProtoVarint.Read);
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.VarintZigZag:
                    return ProtoVarint.DecodeZigZag(Read<UInt32>(ProtoWireType.Varint, ProtoVarint.Read));
                case ProtoFieldEncoding.Fixed:
                    return Read<Int32>(ProtoWireType.Fixed32Bit, PrimitiveConverter.ReadFixed32);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Same encoding choices as ToInt32, applied to each element; an unsupported encoding
        /// throws at call time, because this method is not itself an iterator and only returns
        /// ReadPacked's.
        /// </summary>
        public IEnumerable<Int32> ToPackedInt32s(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Varint:
                    return ReadPacked<Int32>(ProtoVarint.Read);
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.VarintZigZag:
                    return ReadPacked<Int32>(ReadVarint32WithZigZag);
                case ProtoFieldEncoding.Fixed:
                    return ReadPacked<Int32>(PrimitiveConverter.ReadFixed32);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Returns the number of elements added; the encoding rules are those of the enumerable
        /// overload.
        /// </summary>
        public Int32 ToPackedInt32s(ICollection<Int32> collection, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Varint:
                    return ReadPacked<Int32>(collection, ProtoVarint.Read);
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.VarintZigZag:
                    return ReadPacked<Int32>(collection, ReadVarint32WithZigZag);
                case ProtoFieldEncoding.Fixed:
                    return ReadPacked<Int32>(collection, PrimitiveConverter.ReadFixed32);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Unsigned values ignore zigzag: Default, Varint and VarintZigZag all read the plain
        /// varint.
        /// </summary>
        public UInt32 ToUInt32(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                    return Read<UInt32>(ProtoWireType.Varint, ProtoVarint.Read);
                case ProtoFieldEncoding.Fixed:
                    return Read<UInt32>(ProtoWireType.Fixed32Bit, PrimitiveConverter.ReadFixed32);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        public IEnumerable<UInt32> ToPackedUInt32s(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                    return ReadPacked<UInt32>(ProtoVarint.Read);
                case ProtoFieldEncoding.Fixed:
                    return ReadPacked<UInt32>(PrimitiveConverter.ReadFixed32);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        public Int32 ToPackedUInt32s(ICollection<UInt32> collection, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                    return ReadPacked<UInt32>(collection, ProtoVarint.Read);
                case ProtoFieldEncoding.Fixed:
                    return ReadPacked<UInt32>(collection, PrimitiveConverter.ReadFixed32);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Same rules as ToInt32, with 64-bit varints and eight fixed bytes.
        /// </summary>
        public Int64 ToInt64(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Varint:
                    return Read<Int64>(ProtoWireType.Varint, ProtoVarint.Read);
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.VarintZigZag:
                    return ProtoVarint.DecodeZigZag(Read<UInt64>(ProtoWireType.Varint, ProtoVarint.Read));
                case ProtoFieldEncoding.Fixed:
                    return Read<Int64>(ProtoWireType.Fixed64Bit, PrimitiveConverter.ReadFixed64);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        public IEnumerable<Int64> ToPackedInt64s(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Varint:
                    return ReadPacked<Int64>(ProtoVarint.Read);
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.VarintZigZag:
                    return ReadPacked<Int64>(ReadVarint64WithZigZag);
                case ProtoFieldEncoding.Fixed:
                    return ReadPacked<Int64>(PrimitiveConverter.ReadFixed64);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        public Int32 ToPackedInt64s(ICollection<Int64> collection, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Varint:
                    return ReadPacked<Int64>(collection, ProtoVarint.Read);
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.VarintZigZag:
                    return ReadPacked<Int64>(collection, ReadVarint64WithZigZag);
                case ProtoFieldEncoding.Fixed:
                    return ReadPacked<Int64>(collection, PrimitiveConverter.ReadFixed64);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        public UInt64 ToUInt64(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                    return Read<UInt64>(ProtoWireType.Varint, ProtoVarint.Read);
                case ProtoFieldEncoding.Fixed:
                    return Read<UInt64>(ProtoWireType.Fixed64Bit, PrimitiveConverter.ReadFixed64);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        public IEnumerable<UInt64> ToPackedUInt64s(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                    return ReadPacked<UInt64>(ProtoVarint.Read);
                case ProtoFieldEncoding.Fixed:
                    return ReadPacked<UInt64>(PrimitiveConverter.ReadFixed64);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        public Int32 ToPackedUInt64s(ICollection<UInt64> collection, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            switch (encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                    return ReadPacked<UInt64>(collection, ProtoVarint.Read);
                case ProtoFieldEncoding.Fixed:
                    return ReadPacked<UInt64>(collection, PrimitiveConverter.ReadFixed64);
                default:
                    throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
        }

        /// <summary>
        /// Reads exactly one value byte from a Varint field and treats any nonzero byte as true;
        /// _valueSize becomes 1.
        /// </summary>
        public Boolean ToBool()
        {
            return Read<Boolean>(ProtoWireType.Varint, PrimitiveConverter.ReadBool);
        }

        public IEnumerable<Boolean> ToPackedBools()
        {
            return ReadPacked<Boolean>(PrimitiveConverter.ReadBool);
        }

        public Int32 ToPackedBools(ICollection<Boolean> collection)
        {
            return ReadPacked<Boolean>(collection, PrimitiveConverter.ReadBool);
        }

        /// <summary>
        /// Only Default, Utf8 and Utf16 are accepted; Utf16 decodes with Encoding.Unicode, which is
        /// little-endian UTF-16, and the other two decode as UTF-8. Only the payload after the
        /// length prefix is decoded.
        /// </summary>
        public String ToString(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            if (encoding != ProtoFieldEncoding.Default && encoding != ProtoFieldEncoding.Utf8 &&
                encoding != ProtoFieldEncoding.Utf16)
            {
                throw new ArgumentException("The encoding isn't allowed here.", "encoding");
            }
            return ReadLengthDelimited<String>((buffer, start, length) => 
                encoding == ProtoFieldEncoding.Utf16
                    ? Encoding.Unicode.GetString(buffer, start, length)
                    : Encoding.UTF8.GetString(buffer, start, length));
        }

        /// <summary>
        /// Copies the payload so the result does not depend on the reader's buffer.
        /// </summary>
        public Byte[] ToBytes()
        {
            return ReadLengthDelimited<Byte[]>((buffer, start, length) =>
                {
                    Byte[] bytes = new Byte[length];
                    Array.Copy(buffer, start, bytes, 0, length);
                    return bytes;
                });
        }

        /// <summary>
        /// Returns a view into the reader's own buffer rather than a copy, so later changes to that
        /// buffer show through it; it leaves _valueSize alone, and ValueSize measures the field
        /// when asked.
        /// </summary>
        public ProtoBufferRef ToBytesRef()
        {
            WireFormat.ExpectWireType(_wireType, ProtoWireType.LengthDelimited);
            Int32 lengthSize;
            Int32 valueLength = GetValueLength(out lengthSize);
            return new ProtoBufferRef(Buffer, DataOffset + lengthSize, valueLength);
        }

        /// <summary>
        /// Receives the buffer, the payload start and the payload length, with the prefix already
        /// skipped.
        /// </summary>
        private delegate T LengthValueReader<T>(Byte[] buffer, Int32 start, Int32 length);

        /// <summary>
        /// Element readers return the number of bytes they consumed, which ReadPacked adds to its
        /// offset; length is the number of bytes still available to the element.
        /// </summary>
        public delegate Int32 ValueReader<T>(out T value, Byte[] buffer, Int32 start, Int32 length);
    }
}
