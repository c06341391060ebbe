/*
 * Describes a slice of a byte array as buffer, start and length without copying it, and provides
 * the shared bounds check that the readers run before touching an array.
 */
using System;

namespace ProtoSharp
{
    public class ProtoBufferRef
    {
        private Byte[] _buffer;
        private Int32 _start;
        private Int32 _length;

        /// <summary>
        /// expectedLength is the smallest slice the caller needs. start may equal buffer.Length,
        /// which allows an empty slice at the end; for a 10-byte buffer, start 8 with length 4
        /// throws because 12 exceeds 10.
        /// </summary>
        public static void Check(Byte[] buffer, Int32 start, Int32 length, Int32 expectedLength = 1)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (length < expectedLength)
            {
                throw new ArgumentException(
                    "Length " + length + " is less than expected " + expectedLength, "length");
            }
            if (start < 0 || start > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
        }

        public ProtoBufferRef(Byte[] buffer)
            : this(buffer, 0, buffer == null ? 0 : buffer.Length) { }

        public ProtoBufferRef(Byte[] buffer, Int32 start, Int32 length)
        {
            // Passing 0 allows an empty slice; a null buffer from the one-argument constructor
            // still fails here with ArgumentNullException.
            Check(buffer, start, length, 0);
            _buffer = buffer;
            _start = start;
            _length = length;
        }

        public Byte[] Buffer
        {
            get { return _buffer; }
        }

        public Int32 Start
        {
            get { return _start; }
        }

        public Int32 Length
        {
            get { return _length; }
        }
    }
}
