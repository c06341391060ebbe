/*
 * Builds and parses protobuf field keys, each a varint that holds the tag above a three-bit wire
 * type, and checks that a read wire type matches the expected one.
 */
namespace ProtoSharp {
    static class WireFormat {
        const int WIRE_TYPE_BITS = 3;
        const int WIRE_TYPE_MASK = 7;

        public static byte[] MakeKey(int tag, ProtoWireType wireType) {
            // For tag 1 and LengthDelimited: (1 << 3) | 2 = 10.
            uint value = (uint)((tag << WIRE_TYPE_BITS) | (int)wireType);
            return ProtoVarint.ToBytes(value);
        }

        public static int ReadKey(byte[] buffer, int start, int length, out int tag, out ProtoWireType wireType) {
            uint value;
            // Returns the varint's byte count so the caller can advance past the key.
            int size = ProtoVarint.Read(out value, buffer, start, length);
            tag = (int)(value >> WIRE_TYPE_BITS);
            wireType = (ProtoWireType)(value & WIRE_TYPE_MASK);
            return size;
        }

        public static void ExpectWireType(ProtoWireType actual, ProtoWireType expected) {
            if (actual != expected)
                throw new ProtoIncorrectWireTypeException(expected, actual);
        }
    }
}
