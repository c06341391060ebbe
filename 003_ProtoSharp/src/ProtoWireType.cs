/*
 * The six protobuf wire types; each fits in the three low bits of a field key.
 */
namespace ProtoSharp {
    // Wire Format

    public enum ProtoWireType {
        Varint = 0,
        Fixed64Bit = 1,
        LengthDelimited = 2,
        StartGroup = 3,
        EndGroup = 4,
        Fixed32Bit = 5,
    }
}
