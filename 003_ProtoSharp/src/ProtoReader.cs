/*
 * Walks a byte range of a buffer as a lazy sequence of fields: each step builds a ProtoFieldReader
 * over the bytes that are left, yields it, then moves on by the field's Size.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ProtoSharp
{
    public class ProtoReader : IEnumerable<ProtoFieldReader>
    {
        private byte[] _buffer;
        private int _start;
        private int _end;

        private int _bytesRead;

        public ProtoReader(byte[] buffer)
            : this(buffer, 0, buffer == null ? 0 : buffer.Length)
        {
        }

        public ProtoReader(byte[] buffer, int start, int length)
        {
            ProtoBufferRef.Check(buffer, start, length);

            _buffer = buffer;
            _start = start;
            // _end is one past the last byte of the range.
            _end = start + length;
        }

        public byte[] Buffer
        {
            get
            {
                return _buffer;
            }
        }

        public int StartOffset
        {
            get
            {
                return _start;
            }
        }

        public int EndOffset
        {
            get
            {
                return _end;
            }
        }

        public int BufferSize
        {
            get
            {
                return _end - _start;
            }
        }

        public int BytesRead
        {
            get
            {
                return _bytesRead;
            }
        }

        #region IEnumerable

        public IEnumerator<ProtoFieldReader> GetEnumerator()
        {
            int offset = _start;

            // BytesRead is reset for each enumeration; a field's size is counted when the field is
            // yielded, before the caller reads it.
            _bytesRead = 0;
            while (offset < _end)
            {
                ProtoFieldReader field = new ProtoFieldReader(this, offset, _end - offset);

                _bytesRead += field.Size;
                yield return field;

                offset += field.Size;
            }

            // A field running past the range is still yielded, and the exception comes on the next
            // MoveNext. Example: with _end 10, a field at 8 with Size 4 moves offset to 12.
            if (offset > _end)
            {
                throw new ProtoTruncatedMessageException("Read the position where is out of the buffer range");
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
