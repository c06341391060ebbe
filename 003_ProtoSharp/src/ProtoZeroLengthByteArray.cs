namespace ProtoSharp {
    // Zero length array singleton
    public static class ProtoZeroLengthByteArray {
        /// <summary>
        /// Shared empty buffer, so callers avoid allocating a new zero-length array.
        /// </summary>
        public static readonly byte[] Value = new byte[0];
    }
}
