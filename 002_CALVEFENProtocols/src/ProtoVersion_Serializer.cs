/*
 * Serializes ProtoVersion as a message of four int32 fields: major, minor, revision and build
 * number under tags 1 to 4. The typed, static and interface entry points all route to
 * Serialize_Static or Deserialize_Static. ManifestItem_Serializer does not use this class for its
 * Version field; it uses ProtoVersionCustomSerializer. The two encodings differ, tagged integers
 * here and ASCII text there, so bytes from one cannot be read by the other.
 */
using System;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

namespace CALVEFEN.Protocols
{
    public class ProtoVersion_Serializer : IProtoSerializer<ProtoVersion>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Single shared instance; it carries no per-call state.
        /// </summary>
        public readonly static ProtoVersion_Serializer Instance = new ProtoVersion_Serializer();
        
        #region Meta Data

        /// <summary>
        /// Identifier reported through MetaId.
        /// </summary>
        public readonly static Guid MetaId_Static = new Guid("b1fbae34-914c-3dc6-b288-373e036ef84d");
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        /// <summary>
        /// Descriptor bytes returned unchanged by MetaData.
        /// </summary>
        public readonly static byte[] MetaData_Static = new byte[] {0x08, 0x02, 0x12, 0x1a, 0x41, 0x46, 0x4d, 0x2e, 0x50, 0x72, 0x6f, 0x74, 0x6f, 0x63, 0x6f, 0x6c, 0x73, 0x2e, 0x50, 0x72, 0x6f, 0x74, 0x6f, 0x56, 0x65, 0x72, 0x73, 0x69, 0x6f, 0x6e, 0x1a, 0x10, 0x34, 0xae, 0xfb, 0xb1, 0x4c, 0x91, 0xc6, 0x3d, 0xb2, 0x88, 0x37, 0x3e, 0x03, 0x6e, 0xf8, 0x4d, 0x2a, 0x14, 0x08, 0x02, 0x12, 0x0c, 0x4d, 0x61, 0x6a, 0x6f, 0x72, 0x56, 0x65, 0x72, 0x73, 0x69, 0x6f, 0x6e, 0x18, 0x8c, 0x80, 0x12, 0x2a, 0x14, 0x08, 0x04, 0x12, 0x0c, 0x4d, 0x69, 0x6e, 0x6f, 0x72, 0x56, 0x65, 0x72, 0x73, 0x69, 0x6f, 0x6e, 0x18, 0x8c, 0x80, 0x12, 0x2a, 0x10, 0x08, 0x06, 0x12, 0x08, 0x52, 0x65, 0x76, 0x69, 0x73, 0x69, 0x6f, 0x6e, 0x18, 0x8c, 0x80, 0x12, 0x2a, 0x13, 0x08, 0x08, 0x12, 0x0b, 0x42, 0x75, 0x69, 0x6c, 0x64, 0x4e, 0x75, 0x6d, 0x62, 0x65, 0x72, 0x18, 0x8c, 0x80, 0x12};
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }
        
        /// <summary>
        /// Null because every field is a plain int, so no other type's metadata is referenced.
        /// </summary>
        public readonly static IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        
        #endregion
        /// <summary>
        /// Null gives the shared empty array. All four numbers are written on every call, including
        /// zeros.
        /// </summary>
        public static byte[] Serialize_Static(ProtoVersion message)
        {
            if (message == null)
                return ProtoZeroLengthByteArray.Value;

            ProtoWriter writer = new ProtoWriter();
            
            writer.WriteInt32(1, message.MajorVersion, ProtoFieldEncoding.Default);
            writer.WriteInt32(2, message.MinorVersion, ProtoFieldEncoding.Default);
            writer.WriteInt32(3, message.Revision, ProtoFieldEncoding.Default);
            writer.WriteInt32(4, message.BuildNumber, ProtoFieldEncoding.Default);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ProtoVersion)message);
        }

        public byte[] Serialize(ProtoVersion message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ProtoVersion)message);
        }

        /// <summary>
        /// Sets each known tag on the passed object and ignores unknown tags. Tags absent from the
        /// input leave the values that new ProtoVersion() set.
        /// </summary>
        internal static void DeserializeFields_Static(ProtoVersion message, ProtoReader reader)
        {
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1: // MajorVersion
                        message.MajorVersion = field.ToInt32(ProtoFieldEncoding.Default);
                        break;
                    
                    case 2: // MinorVersion
                        message.MinorVersion = field.ToInt32(ProtoFieldEncoding.Default);
                        break;
                    
                    case 3: // Revision
                        message.Revision = field.ToInt32(ProtoFieldEncoding.Default);
                        break;
                    
                    case 4: // BuildNumber
                        message.BuildNumber = field.ToInt32(ProtoFieldEncoding.Default);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Null or empty input returns a default ProtoVersion without checking start or length.
        /// </summary>
        public static ProtoVersion Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return new ProtoVersion();
            }
            
            // With a 6-byte buffer, start 2 and length 4 is accepted. Start 2 and length 5 throws
            // for "length" because 2+5 exceeds 6.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            ProtoVersion message = new ProtoVersion();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ProtoVersion Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer takes the default-object path; otherwise the whole array is parsed.
        /// </summary>
        public ProtoVersion Deserialize(byte[] buffer)
        {
            if(buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if(buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
