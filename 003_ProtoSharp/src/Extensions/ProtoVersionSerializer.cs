/*
 * Encodes a Version as a nested message with tags 1–4 for Major, Minor, Revision and Build. Unlike
 * the other built-in serializers it is not packable. Reading starts every part at 0, takes
 * whichever tags appear and ignores unknown tags. Unset components, stored by Version as -1,
 * decide which constructor rebuilds the value.
 */
using System;

namespace ProtoSharp.Extensions
{
    public class ProtoVersionSerializer : ProtoCustomSerializer<Version>
    {
        public static readonly ProtoVersionSerializer Instance = new ProtoVersionSerializer();

        public override bool IsPackable
        {
            get { return false; }
        }

        public override byte[] Serialize(Version message)
        {
            if (message == null)
                return ProtoZeroLengthByteArray.Value;

            ProtoWriter writer = new ProtoWriter();

            // Tag 3 holds Revision and tag 4 holds Build, which is not the constructor's argument
            // order. The tags must stay paired with the reads below.
            writer.WriteInt32(1, message.Major, ProtoFieldEncoding.Default);
            writer.WriteInt32(2, message.Minor, ProtoFieldEncoding.Default);
            writer.WriteInt32(3, message.Revision, ProtoFieldEncoding.Default);
            writer.WriteInt32(4, message.Build, ProtoFieldEncoding.Default);

            return writer.ToBytesBuffer();
        }

        public override int Deserialize(out Version value, byte[] buffer, int start, int length)
        {
            int major = 0;
            int minor = 0;
            int revision = 0;
            int build = 0;

            ProtoReader reader = new ProtoReader(buffer, start, length);

            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        major = fieldReader.ToInt32(ProtoFieldEncoding.Default);
                        break;
                    case 2:
                        minor = fieldReader.ToInt32(ProtoFieldEncoding.Default);
                        break;
                    case 3:
                        revision = fieldReader.ToInt32(ProtoFieldEncoding.Default);
                        break;
                    case 4:
                        build = fieldReader.ToInt32(ProtoFieldEncoding.Default);
                        break;
                }
            }

            if (build < 0)
                value = new Version(major, minor);
            else if (revision < 0)
                value = new Version(major, minor, build);
            else
                value = new Version(major, minor, build, revision);

            return reader.BytesRead;
        }

        public override int Inspect(ProtoBufferRef metaData, ProtoBufferRef data, out string result)
        {
            Version value;
            var bytesRead = Deserialize(out value, data.Buffer, data.Start, data.Length);

            if (value != null)
                result = value.ToString();
            else
                result = string.Empty;

            return bytesRead;
        }
    }
}
