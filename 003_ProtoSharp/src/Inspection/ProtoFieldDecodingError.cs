namespace ProtoSharp.Inspection {
    // Errors while decoding protobuf data.
    // All errors should have negative value

    public enum ProtoFieldDecodingError : int {
        // No error
        None = 0,

        // Specific errors
        Null = -1,
        /// <summary>
        /// Negative, so a decoder return value below zero always means an error.
        /// </summary>
        ExpectedWireType = -2,
        InvalidOffset = -3,
        NoEnoughData = -4,
        InvalidEncoding = -5,
        NaN = -6,
        InvalidCharacter = -7,
        InvalidFieldType = -8,
        Unknown = -9,
    }
}
