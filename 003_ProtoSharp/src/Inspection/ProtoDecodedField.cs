using System;
using System.Globalization;
using System.Text;

namespace ProtoSharp.Inspection
{
    public class ProtoDecodedField
    {
        // Base information
        private int _offset;  // Offset of the field within the data
        private int _tag;  // The actual field tag number
        private ProtoWireType _wireType;  // The wire type of the field
        private int _length;  // The length of the field
        private int _lengthOffset;  // Offset of length within the data
        private byte[] _value;  // The encoded field value
        private string _valueString;  // The formatted value string
        private int _valueOffset;  // Offset of value within the data

        /// <summary>
        /// Converter from the field value to a typed value
        /// </summary>
        private delegate int ConvertType<T>(out T value, int offset);

        /// <summary>
        /// Formatter from a typed value to a string
        /// </summary>
        private delegate string FormatType<T>(T value);

        /// <summary>
        /// Default constructor
        /// </summary>
        public ProtoDecodedField()
        {
        }

        #region Properties

        /// <summary>
        /// Offset of the field within the data
        /// </summary>
        public int Offset
        {
            get { return _offset; }
            internal set { _offset = value; }
        }

        /// <summary>
        /// The actual field tag number
        /// </summary>
        public int Tag
        {
            get { return _tag; }
            internal set { _tag = value; }
        }

        /// <summary>
        /// The wire type of the field
        /// </summary>
        public ProtoWireType WireType
        {
            get { return _wireType; }
            internal set { _wireType = value; }
        }

        /// <summary>
        /// The length of the field, only applies to length-delimited
        /// </summary>
        public int Length
        {
            get { return _length; }
            internal set { _length = value; }
        }

        /// <summary>
        /// Offset of length within the data, only applies to length-delimited
        /// </summary>
        public int LengthOffset
        {
            get { return _lengthOffset; }
            internal set { _lengthOffset = value; }
        }

        /// <summary>
        /// The encoded field value, only applies to length-delimited
        /// </summary>
        public byte[] Value
        {
            get { return _value; }
            internal set { _value = value; }
        }

        /// <summary>
        /// The formatted value of the field
        /// </summary>
        public string ValueString
        {
            // The formatted summary is built on first read and then cached. Assigning null through
            // the setter makes the next read rebuild it.
            get
            {
                if (_valueString == null)
                {
                    _valueString = FormatValueString();
                }

                return _valueString;
            }

            // An assigned string replaces the computed summary until it is set to null again.
            internal set { _valueString = value; }
        }

        /// <summary>
        /// Offset of value within the data
        /// </summary>
        public int ValueOffset
        {
            get { return _valueOffset; }
            internal set { _valueOffset = value; }
        }

        #endregion

        #region As primitive type

        /// <summary>
        /// Converts the field to bool
        /// </summary>
        /// <param name="value">The converted bool value</param>
        /// <param name="offset">The offset within the field value</param>
        /// <returns>Number of bytes read if succeeded, otherwise an error code</returns>
        public int AsBool(out bool value, int offset = 0)
        {
            // Varint readers get only the one-byte minimum here; the reader itself decides how
            // many bytes the varint spans within the remaining length.
            int ret = ValidWireTypeAndLength(ProtoWireType.Varint, offset, 1);
            if(ret == (int)ProtoFieldDecodingError.None)
            {
                // The reader is bounded by the bytes left after the offset. For example, with
                // _length 10 and offset 3 it may use at most 7 bytes.
                return PrimitiveConverter.ReadBool(out value, _value, offset, _length - offset);
            }

            value = default(bool);
            return ret;
        }

        /// <summary>
        /// Converts the field to double
        /// </summary>
        /// <param name="value">The converted double value</param>
        /// <param name="offset">The offset within the field value</param>
        /// <returns>Number of bytes read if succeeded, otherwise an error code</returns>
        public int AsDouble(out double value, int offset = 0)
        {
            // A double needs all 8 bytes to be present after the offset, or the read fails with
            // NoEnoughData.
            int ret = ValidWireTypeAndLength(ProtoWireType.Fixed64Bit, offset, 8);
            if(ret == (int)ProtoFieldDecodingError.None)
            {
                ret = PrimitiveConverter.ReadDouble(out value, _value, offset, _length - offset);
                // A NaN result is turned into the NaN error code, so callers never receive NaN as
                // a successful value.
                if(!double.IsNaN(value))
                {
                    return ret;
                }

                ret = (int)ProtoFieldDecodingError.NaN;
            }

            value = default(double);
            return ret;
        }

        /// <summary>
        /// Converts the field to float
        /// </summary>
        /// <param name="value">The converted float value</param>
        /// <param name="offset">The offset within the field value</param>
        /// <returns>Number of bytes read if succeeded, otherwise an error code</returns>
        public int AsFloat(out float value, int offset = 0)
        {
            // A float needs all 4 bytes to be present after the offset.
            int ret = ValidWireTypeAndLength(ProtoWireType.Fixed32Bit, offset, 4);
            if(ret == (int)ProtoFieldDecodingError.None)
            {
                ret = PrimitiveConverter.ReadFloat(out value, _value, offset, _length - offset);
                // A NaN result is turned into the NaN error code, the same as in AsDouble.
                if(!float.IsNaN(value))
                {
                    return ret;
                }

                ret = (int)ProtoFieldDecodingError.NaN;
            }

            value = default(float);
            return ret;
        }

        /// <summary>
        /// Converts the field to int32
        /// </summary>
        /// <param name="encoding">Encoding type to apply</param>
        /// <param name="value">The converted int32 value</param>
        /// <param name="offset">The offset within the field value</param>
        /// <returns>Number of bytes read if succeeded, otherwise an error code</returns>
        public int AsInt32(ProtoFieldEncoding encoding, out int value, int offset = 0)
        {
            // This stays Unknown only for encodings that no case handles, such as Utf8 or Utf16.
            int ret = (int)ProtoFieldDecodingError.Unknown;

            switch(encoding)
            {
                case ProtoFieldEncoding.Default:  // int32/int64 uses zigzag by default
                case ProtoFieldEncoding.VarintZigZag:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.Varint, offset, 1);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        uint uv;
                        int len = ProtoVarint.Read(out uv, _value, offset, _length - offset);
                        value = ProtoVarint.DecodeZigZag(uv);
                        return len;
                    }
                }
                    break;
                case ProtoFieldEncoding.Varint:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.Varint, offset, 1);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        return ProtoVarint.Read(out value, _value, offset, _length - offset);
                    }
                }
                    break;
                case ProtoFieldEncoding.Fixed:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.Fixed32Bit, offset, 4);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        return PrimitiveConverter.ReadFixed32(out value, _value, offset, _length - offset);
                    }
                }
                    break;
            }

            value = default(int);
            return ret;
        }

        /// <summary>
        /// Converts the field to uint32
        /// </summary>
        /// <param name="encoding">Encoding type to apply</param>
        /// <param name="value">The converted uint32 value</param>
        /// <param name="offset">The offset within the field value</param>
        /// <returns>Number of bytes read if succeeded, otherwise an error code</returns>
        public int AsUInt32(ProtoFieldEncoding encoding, out uint value, int offset = 0)
        {
            // This stays Unknown only for encodings that no case handles.
            int ret = (int)ProtoFieldDecodingError.Unknown;

            switch(encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.Varint, offset, 1);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        return ProtoVarint.Read(out value, _value, offset, _length - offset);
                    }
                }
                    break;
                case ProtoFieldEncoding.Fixed:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.Fixed32Bit, offset, 4);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        return PrimitiveConverter.ReadFixed32(out value, _value, offset, _length - offset);
                    }
                }
                    break;
            }

            value = default(uint);
            return ret;
        }

        /// <summary>
        /// Converts the field to int64
        /// </summary>
        /// <param name="encoding">Encoding type to apply</param>
        /// <param name="value">The converted int64 value</param>
        /// <param name="offset">The offset within the field value</param>
        /// <returns>Number of bytes read if succeeded, otherwise an error code</returns>
        public int AsInt64(ProtoFieldEncoding encoding, out long value, int offset = 0)
        {
            // This stays Unknown only for encodings that no case handles.
            int ret = (int)ProtoFieldDecodingError.Unknown;

            switch(encoding)
            {
                case ProtoFieldEncoding.Default:  // int32/int64 uses zigzag by default
                case ProtoFieldEncoding.VarintZigZag:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.Varint, offset, 1);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        ulong uv;
                        int len = ProtoVarint.Read(out uv, _value, offset, _length - offset);
                        value = ProtoVarint.DecodeZigZag(uv);
                        return len;
                    }
                }
                    break;
                case ProtoFieldEncoding.Varint:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.Varint, offset, 1);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        return ProtoVarint.Read(out value, _value, offset, _length - offset);
                    }
                }
                    break;
                case ProtoFieldEncoding.Fixed:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.Fixed64Bit, offset, 8);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        return PrimitiveConverter.ReadFixed64(out value, _value, offset, _length - offset);
                    }
                }
                    break;
            }

            value = default(long);
            return ret;
        }

        /// <summary>
        /// Converts the field to uint64
        /// </summary>
        /// <param name="encoding">Encoding type to apply</param>
        /// <param name="value">The converted uint64 value</param>
        /// <param name="offset">The offset within the field value</param>
        /// <returns>Number of bytes read if succeeded, otherwise an error code</returns>
        public int AsUInt64(ProtoFieldEncoding encoding, out ulong value, int offset = 0)
        {
            // This stays Unknown only for encodings that no case handles.
            int ret = (int)ProtoFieldDecodingError.Unknown;

            switch(encoding)
            {
                case ProtoFieldEncoding.Default:
                case ProtoFieldEncoding.Varint:
                case ProtoFieldEncoding.VarintZigZag:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.Varint, offset, 1);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        return ProtoVarint.Read(out value, _value, offset, _length - offset);
                    }
                }
                    break;
                case ProtoFieldEncoding.Fixed:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.Fixed64Bit, offset, 8);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        return PrimitiveConverter.ReadFixed64(out value, _value, offset, _length - offset);
                    }
                }
                    break;
            }

            value = default(ulong);
            return ret;
        }

        /// <summary>
        /// Converts the field to string
        /// </summary>
        /// <param name="encoding">Encoding type</param>
        /// <param name="value">The converted string value</param>
        /// <returns>Number of bytes read if succeeded, otherwise an error code</returns>
        public int AsString(ProtoFieldEncoding encoding, out string value)
        {
            // This stays Unknown for non-string encodings, such as the varint or fixed ones.
            int ret = (int)ProtoFieldDecodingError.Unknown;

            switch(encoding)
            {
                case ProtoFieldEncoding.Default:  // string saved as UTF16 by default
                case ProtoFieldEncoding.Utf16:
                {
                    // Strings always decode the whole value from byte zero. There is no offset
                    // parameter, so this check uses offset 0 with no minimum length.
                    ret = ValidWireTypeAndLength(ProtoWireType.LengthDelimited, 0, 0);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        try
                        {
                            // The exception is raised only if the encoding object is set to throw
                            // on invalid bytes; otherwise bad sequences come back as replacement
                            // characters.
                            value = Encoding.Unicode.GetString(_value, 0, _length);
                            // On success the return is the full field length, not a count of
                            // characters.
                            return _length;
                        }
                        catch(DecoderFallbackException)
                        {
                            ret = (int)ProtoFieldDecodingError.InvalidCharacter;
                        }
                    }
                }
                    break;
                case ProtoFieldEncoding.Utf8:
                {
                    ret = ValidWireTypeAndLength(ProtoWireType.LengthDelimited, 0, 0);
                    if(ret == (int)ProtoFieldDecodingError.None)
                    {
                        try
                        {
                            value = Encoding.UTF8.GetString(_value, 0, _length);
                            return _length;
                        }
                        catch(DecoderFallbackException)
                        {
                            ret = (int)ProtoFieldDecodingError.InvalidCharacter;
                        }
                    }
                }
                    break;
            }

            value = null;
            return ret;
        }

        /// <summary>
        /// Converts the field to byte[]
        /// </summary>
        /// <param name="value">The converted byte[] value</param>
        /// <returns>Number of bytes read if succeeded, otherwise an error code</returns>
        public int AsBytes(out byte[] value)
        {
            int ret = ValidWireTypeAndLength(ProtoWireType.LengthDelimited, 0, 0);
            if(ret == (int)ProtoFieldDecodingError.None)
            {
                // The result is a copy, so changing the returned array leaves this field's _value
                // untouched.
                value = new byte[_length];
                Array.Copy(_value, 0, value, 0, _length);
                return _length;
            }

            value = null;
            return ret;
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Validate wire type and value length of the field
        /// </summary>
        /// <param name="expectedWireType">Expected wire type</param>
        /// <param name="offset">Offset within the field value to read</param>
        /// <param name="expectedLength">Expected length</param>
        /// <returns>Zero if valid, negative value otherwise</returns>
        private int ValidWireTypeAndLength(ProtoWireType expectedWireType, int offset, int expectedLength)
        {
            // Validation order matters: null data, then wire type, then offset, then remaining
            // length. The first failure decides which error the caller sees.
            if(_value == null)
            {
                return (int)ProtoFieldDecodingError.Null;
            }

            // Wire type should match, for length-delimited, break point is uncertain (may include sub-message or string or bytes, etc.)
            if(_wireType != expectedWireType && _wireType != ProtoWireType.LengthDelimited)
            {
                return (int)ProtoFieldDecodingError.ExpectedWireType;
            }

            // Invalid offset; the end of the value is valid only when nothing needs to be read, as
            // for an empty string.
            if(offset < 0 || offset > _length || (offset == _length && expectedLength > 0))
            {
                return (int)ProtoFieldDecodingError.InvalidOffset;
            }

            // Not enough data
            if(_length - offset < expectedLength)
            {
                return (int)ProtoFieldDecodingError.NoEnoughData;
            }

            // Zero means the field is valid. Every other result is a negative error code, which
            // callers tell apart from positive byte counts.
            return (int)ProtoFieldDecodingError.None;
        }

        /// <summary>
        /// Format the field value string
        /// </summary>
        /// <returns>The formatted value string</returns>
        private string FormatValueString()
        {
            // Every reading that succeeds is appended as "label(value)", separated by ", ". A
            // length-delimited or unhandled wire type yields an empty string.
            StringBuilder sb = new StringBuilder();

            switch(_wireType)
            {
                case ProtoWireType.Varint:
                {
                    // Could be bool/int32/int64/uint32/uint64
                    // If int32/int64, try as int and as int with zigzag
                    // If uint32/uint64, try as uint32/uint64
                    long l;
                    // A varint can be read in several ways, so each interpretation that succeeds
                    // is listed for the user to choose from.
                    if(AsInt64(ProtoFieldEncoding.Varint, out l) > 0)
                    {
                        sb.AppendFormat("{0}({1})", "int", l);
                    }
                    if(AsInt64(ProtoFieldEncoding.VarintZigZag, out l) > 0)
                    {
                        if(sb.Length != 0)
                        {
                            sb.Append(", ");
                        }
                        sb.AppendFormat("{0}({1})", "int_zz", l);
                    }
                    ulong ul;
                    if(AsUInt64(ProtoFieldEncoding.Varint, out ul) > 0)
                    {
                        if(sb.Length != 0)
                        {
                            sb.Append(", ");
                        }
                        sb.AppendFormat("{0}({1})", "uint", ul);
                    }
                }
                    break;
                case ProtoWireType.Fixed32Bit:
                {
                    // Could be int32/uint32/float
                    // If int32/uint32, try as signed and unsigned
                    // If float, try as float
                    int i;
                    // The same four bytes are shown as signed, then unsigned, then float. A NaN
                    // float is left out because AsFloat reports it as an error.
                    if(AsInt32(ProtoFieldEncoding.Fixed, out i) > 0)
                    {
                        sb.AppendFormat("{0}({1})", "int32", i);
                    }
                    uint ui;
                    if(AsUInt32(ProtoFieldEncoding.Fixed, out ui) > 0)
                    {
                        if(sb.Length != 0)
                        {
                            sb.Append(", ");
                        }
                        sb.AppendFormat("{0}({1})", "int32", ui);
                    }
                    float f;
                    if(AsFloat(out f) >= 0)
                    {
                        if(sb.Length != 0)
                        {
                            sb.Append(", ");
                        }
                        sb.AppendFormat("{0}({1})", "float", f);
                    }
                }
                    break;
                case ProtoWireType.Fixed64Bit:
                {
                    // Could be int64/uint64/double
                    // If int64/uint64, try as signed and unsigned
                    // If double, try as double
                    long l;
                    // The same eight bytes are shown as signed, then unsigned, then double. A NaN
                    // double is left out.
                    if(AsInt64(ProtoFieldEncoding.Fixed, out l) > 0)
                    {
                        sb.AppendFormat("{0}({1})", "int64", l);
                    }
                    ulong ul;
                    if(AsUInt64(ProtoFieldEncoding.Fixed, out ul) > 0)
                    {
                        if(sb.Length != 0)
                        {
                            sb.Append(", ");
                        }
                        sb.AppendFormat("{0}({1})", "int64", ul);
                    }
                    double d;
                    if(AsDouble(out d) > 0)
                    {
                        if(sb.Length != 0)
                        {
                            sb.Append(", ");
                        }
                        sb.AppendFormat("{0}({1})", "double", d);
                    }
                }
                    break;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts the value represented by this object to its canonical string representation
        /// </summary>
        /// <param name="type">The field type representation of the value</param>
        /// <param name="encoding">Encoding type to apply</param>
        /// <param name="offset">Offset within the field value</param>
        /// <param name="result">The resulting string</param>
        /// <returns>Number of bytes read if valid, a negative error code otherwise</returns>
        public int ToString(ProtoFieldType type, ProtoFieldEncoding encoding, int offset, out string result)
        {
            // Each branch pairs a converter with a formatter that uses the invariant culture, so
            // the output does not depend on the machine's locale.
            switch(type)
            {
                case ProtoFieldType.Bool:
                    return FormatValue<bool>(offset, out result,
                        (out bool v, int o) => AsBool(out v, o),
                        v => v ? "true" : "false");
                case ProtoFieldType.Double:
                    return FormatValue<double>(offset, out result,
                        (out double v, int o) => AsDouble(out v, o),
                        v => v.ToString(CultureInfo.InvariantCulture));
                case ProtoFieldType.Float:
                    return FormatValue<float>(offset, out result,
                        (out float v, int o) => AsFloat(out v, o),
                        v => v.ToString(CultureInfo.InvariantCulture));
                case ProtoFieldType.Int32:
                    return FormatValue<int>(offset, out result,
                        (out int v, int o) => AsInt32(encoding, out v, o),
                        v => v.ToString(CultureInfo.InvariantCulture));
                case ProtoFieldType.UInt32:
                    return FormatValue<uint>(offset, out result,
                        (out uint v, int o) => AsUInt32(encoding, out v, o),
                        v => v.ToString(CultureInfo.InvariantCulture));
                case ProtoFieldType.Int64:
                    return FormatValue<long>(offset, out result,
                        (out long v, int o) => AsInt64(encoding, out v, o),
                        v => v.ToString(CultureInfo.InvariantCulture));
                case ProtoFieldType.UInt64:
                    return FormatValue<ulong>(offset, out result,
                        (out ulong v, int o) => AsUInt64(encoding, out v, o),
                        v => v.ToString(CultureInfo.InvariantCulture));
                case ProtoFieldType.String:
                    return FormatValue<string>(offset, out result,
                        (out string v, int o) => AsString(encoding, out v),
                        v => v);
                case ProtoFieldType.Bytes:
                    return FormatValue<byte[]>(offset, out result,
                        (out byte[] v, int o) => AsBytes(out v),
                        v => ProtoInspector.BytesToString(v));
                // With no type given, nothing is decoded. The result is null and the return value
                // is the count of bytes left after the offset, which may be zero or negative.
                case ProtoFieldType.Default:
                default:
                    {
                        result = null;
                        return _length - offset;
                    }
            }
        }

        /// <summary>
        /// Converts the field value and formats it, or formats the decode error
        /// </summary>
        /// <typeparam name="T">The converted value type</typeparam>
        /// <param name="offset">Offset within the field value</param>
        /// <param name="result">The resulting string</param>
        /// <param name="converter">Converter from the field value</param>
        /// <param name="formatter">Formatter of the converted value</param>
        /// <returns>Number of bytes read if valid, a negative error code otherwise</returns>
        private int FormatValue<T>(int offset, out string result, ConvertType<T> converter, FormatType<T> formatter)
        {
            T v;
            int ret = converter(out v, offset);
            // Only negative codes are failures; zero is the byte count of an empty string.
            if(ret < 0)
            {
                result = FormatDecodeError(ret, offset);
            }
            else
            {
                // The formatter runs only after a successful conversion, so it never sees the
                // default value set on error paths.
                result = formatter(v);
            }
            return ret;
        }

        /// <summary>
        /// Format error string
        /// </summary>
        /// <param name="error">Decode error</param>
        /// <param name="offset">Offset within the field value to read</param>
        /// <returns>The error string</returns>
        private string FormatDecodeError(int error, int offset)
        {
            // This maps each known negative code to a readable text in parentheses, which keeps
            // errors visible next to real values.
            switch((ProtoFieldDecodingError)error)
            {
                case ProtoFieldDecodingError.None:
                    return "(unknown)";
                case ProtoFieldDecodingError.Null:
                    return "(null)";
                case ProtoFieldDecodingError.ExpectedWireType:
                    return string.Format(CultureInfo.InvariantCulture, "(unexpected wire type: {0})", _wireType);
                case ProtoFieldDecodingError.InvalidOffset:
                    return string.Format(CultureInfo.InvariantCulture, "(invalid offset: {0})", offset);
                case ProtoFieldDecodingError.NoEnoughData:
                    return "(no enough data)";
                case ProtoFieldDecodingError.NaN:
                    return "(not a number)";
                case ProtoFieldDecodingError.InvalidCharacter:
                    return "(invalid character)";
                default:
                    // Codes not listed above that are negative are still shown with their number.
                    // A non-negative code that is not listed gives an empty string.
                    if(error < 0)
                    {
                        return string.Format(CultureInfo.InvariantCulture, "(unknown error: {0})", error);
                    }
                    return string.Empty;
            }
        }

        #endregion
    }
}
