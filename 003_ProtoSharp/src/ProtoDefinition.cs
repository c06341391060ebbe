/*
 * Public enumerations for a field's rule, its declared proto type and how its value is encoded on
 * the wire.
 */
using System;

namespace ProtoSharp {
    public enum ProtoFieldRule {
        Optional = 0,
        Required = 1,
        /// <summary>
        /// Default aliases Optional, so an unset rule means optional.
        /// </summary>
        Default = Optional,
    }

    public enum ProtoFieldType {
        Default,
        Object,
        Double,
        Float,
        Int32,
        Int64,
        UInt32,
        UInt64,
        Bool,
        String,
        Bytes,
    }

    public enum ProtoFieldEncoding {
        Default         = 0,
        Varint          = 1,
        VarintZigZag    = 2,
        Fixed           = 3,
        Utf8            = 4,
        Utf16           = 5,
    }
}
