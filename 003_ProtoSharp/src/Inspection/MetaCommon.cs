/*
 * Enumerations for meta object kinds, enum flags and field flags; MetaFieldFlag packs several
 * separate values into one int by bit ranges.
 */
using System;

namespace ProtoSharp.Inspection {
    #region constant definitions

    public enum ProtoMetaObjecType {
        None = 0,
        Message = 1,
        Enum = 2,
        CustomInspector = 3,
    }

    [Flags]
    enum MetaEnumFlag {
        Default,
        EnumValueSigned     = 1 << 0,
        ValueCombinable     = 1 << 1,
    }

    /// <summary>
    /// Bits 0-3 hold a numeric CS type code, bits 4-9 are independent attributes, bits 12-15 hold
    /// the proto field type and bits 16-19 the encoding.
    /// </summary>
    [Flags]
    enum MetaFieldFlag {
        Default,

        // Type of field in CS

        CSTypeByte          = 1,
        CSTypeSByte         = 2,
        CSTypeChar          = 3,
        CSTypeShort         = 4,
        CSTypeUShort        = 5,
        CSTypeInt           = 6,
        CSTypeUInt          = 7,
        CSTypeLong          = 8,
        CSTypeULong         = 9,
        CSTypeFloat         = 10,
        CSTypeDouble        = 11,
        CSTypeDecimal       = 12,
        CSTypeBool          = 13,
        CSTypeString        = 14,
        CSTypeBytes         = 15,
        /// <summary>
        /// The CS type codes are not single bits, so compare flag &amp; CSTypeMask with one code;
        /// for example IsRepeated | CSTypeInt is 0x26, which masks to 6.
        /// </summary>
        CSTypeMask          = 0x0F << 0,

        // Attributes

        IsRequired          = 1 << 4,
        IsRepeated          = 1 << 5,
        IsPacked            = 1 << 6,
        IsCustomCollection  = 1 << 7,
        IsEnum              = 1 << 8,
        IsCustomSerializing = 1 << 9,

        // Type of field in proto

        FieldTypeLsh        = 12,
        /// <summary>
        /// FieldTypeMask is 0xF000, so a masked value must be shifted right by FieldTypeLsh to get
        /// the type number.
        /// </summary>
        FieldTypeMask       = 0x0F << FieldTypeLsh,

        // Type of data encoded for writing field

        FieldEncodingLsh    = 16,
        FieldEncodingMark   = 0x0F << FieldEncodingLsh,
    }

    #endregion
}
