/*
 * Encodes and decodes ManifestItem's seven fields as tags 1 to 7 using ProtoSharp's writer and
 * reader. Name and FilePath are written as UTF-8 strings, and HashValue as raw bytes. Version and
 * Timestamp are delegated to ProtoVersionCustomSerializer and ProtoDateTimeSerializer, and their
 * output is embedded as byte blocks. DeserializeFields_Static fills an existing object rather than
 * creating one. AssetManifestItem_Serializer relies on this to apply the base fields to a derived
 * instance when it reads the nested tag-127 block.
 */
using System;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

namespace CALVEFEN.Protocols.ManifestProtocol
{
    public class ManifestItem_Serializer : IProtoSerializer<ManifestItem>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Stateless shared instance; AssetManifestItem_Serializer calls Serialize on it to produce
        /// the nested base block.
        /// </summary>
        public readonly static ManifestItem_Serializer Instance = new ManifestItem_Serializer();
        
        #region Meta Data

        /// <summary>
        /// Identifier reported through MetaId for this message type.
        /// </summary>
        public readonly static Guid MetaId_Static = new Guid("334e1bea-1aa9-3c88-a678-af4ff3628532");
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        /// <summary>
        /// Descriptor bytes exposed unchanged through MetaData.
        /// </summary>
        public readonly static byte[] MetaData_Static = new byte[] {0x08, 0x02, 0x12, 0x2b, 0x41, 0x46, 0x4d, 0x2e, 0x50, 0x72, 0x6f, 0x74, 0x6f, 0x63, 0x6f, 0x6c, 0x73, 0x2e, 0x4d, 0x61, 0x6e, 0x69, 0x66, 0x65, 0x73, 0x74, 0x50, 0x72, 0x6f, 0x74, 0x6f, 0x63, 0x6f, 0x6c, 0x2e, 0x4d, 0x61, 0x6e, 0x69, 0x66, 0x65, 0x73, 0x74, 0x49, 0x74, 0x65, 0x6d, 0x1a, 0x10, 0xea, 0x1b, 0x4e, 0x33, 0xa9, 0x1a, 0x88, 0x3c, 0xa6, 0x78, 0xaf, 0x4f, 0xf3, 0x62, 0x85, 0x32, 0x2a, 0x0a, 0x08, 0x02, 0x12, 0x02, 0x49, 0x64, 0x18, 0x8c, 0x80, 0x12, 0x2a, 0x0c, 0x08, 0x04, 0x12, 0x04, 0x4e, 0x61, 0x6d, 0x65, 0x18, 0x9c, 0xc0, 0x24, 0x2a, 0x20, 0x08, 0x06, 0x12, 0x07, 0x56, 0x65, 0x72, 0x73, 0x69, 0x6f, 0x6e, 0x18, 0x80, 0x48, 0x22, 0x10, 0x34, 0xae, 0xfb, 0xb1, 0x4c, 0x91, 0xc6, 0x3d, 0xb2, 0x88, 0x37, 0x3e, 0x03, 0x6e, 0xf8, 0x4d, 0x2a, 0x10, 0x08, 0x08, 0x12, 0x08, 0x46, 0x69, 0x6c, 0x65, 0x50, 0x61, 0x74, 0x68, 0x18, 0x9c, 0xc0, 0x24, 0x2a, 0x22, 0x08, 0x0a, 0x12, 0x09, 0x54, 0x69, 0x6d, 0x65, 0x73, 0x74, 0x61, 0x6d, 0x70, 0x18, 0x80, 0x48, 0x22, 0x10, 0xf5, 0xfd, 0x8b, 0xc4, 0x71, 0xa2, 0x4b, 0x38, 0xbf, 0x13, 0xbd, 0x21, 0xd9, 0x31, 0xc1, 0xbf, 0x2a, 0x0c, 0x08, 0x0c, 0x12, 0x04, 0x53, 0x69, 0x7a, 0x65, 0x18, 0x90, 0xc0, 0x12, 0x2a, 0x11, 0x08, 0x0e, 0x12, 0x09, 0x48, 0x61, 0x73, 0x68, 0x56, 0x61, 0x6c, 0x75, 0x65, 0x18, 0x9e, 0x80, 0x05};
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }
        
        /// <summary>
        /// Lists only the two custom field serializers. Version goes through
        /// ProtoVersionCustomSerializer, not ProtoVersion_Serializer, and the other fields are
        /// primitives, strings or bytes.
        /// </summary>
        public readonly static IProtoMetaProvider[] ReferenceMetaProviders_Static = {ProtoVersionCustomSerializer.Instance, ProtoDateTimeSerializer.Instance};
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        
        #endregion
        /// <summary>
        /// A null message gives the shared zero-length array. Otherwise the fields are written in
        /// tag order 1 to 7.
        /// </summary>
        public static byte[] Serialize_Static(ManifestItem message)
        {
            if (message == null)
                return ProtoZeroLengthByteArray.Value;

            ProtoWriter writer = new ProtoWriter();
            
            writer.WriteInt32(1, message.Id, ProtoFieldEncoding.Default);
            writer.WriteString(2, message.Name, ProtoFieldEncoding.Utf8);
            // The embedded value is the ASCII text of Version.ToString(), or an empty block when
            // Version is null, as ProtoVersionCustomSerializer shows.
            writer.WriteBytes(3, ProtoVersionCustomSerializer.Instance.Serialize(message.Version));
            writer.WriteString(4, message.FilePath, ProtoFieldEncoding.Utf8);
            // DateTime is a struct, so a block is produced for every item, even one whose
            // Timestamp is default.
            writer.WriteBytes(5, ProtoDateTimeSerializer.Instance.Serialize(message.Timestamp));
            writer.WriteInt64(6, message.Size, ProtoFieldEncoding.Default);
            // Hash bytes are stored verbatim; no digest is computed here.
            writer.WriteBytes(7, message.HashValue);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ManifestItem)message);
        }

        public byte[] Serialize(ManifestItem message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ManifestItem)message);
        }

        /// <summary>
        /// Fields are assigned in the order they appear. If a tag repeats, the last occurrence
        /// wins. Fields missing from the input keep whatever the object already held, which matters
        /// when a derived serializer passes in a partly filled instance.
        /// </summary>
        internal static void DeserializeFields_Static(ManifestItem message, ProtoReader reader)
        {
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1: // Id
                        message.Id = field.ToInt32(ProtoFieldEncoding.Default);
                        break;
                    
                    case 2: // Name
                        message.Name = field.ToString(ProtoFieldEncoding.Utf8);
                        break;
                    
                    case 3: // Version
						{
                        var fieldBufferRef = field.ToBytesRef();
                        // The cast assumes the custom serializer hands back a ProtoVersion or null
                        // for this block.
                        message.Version = (CALVEFEN.Protocols.ProtoVersion)ProtoVersionCustomSerializer.Instance.Deserialize(fieldBufferRef.Buffer, fieldBufferRef.Start, fieldBufferRef.Length);
						} break;
                    
                    case 4: // FilePath
                        message.FilePath = field.ToString(ProtoFieldEncoding.Utf8);
                        break;
                    
                    case 5: // Timestamp
						{
                        var fieldBufferRef = field.ToBytesRef();
                        // The result is unboxed to System.DateTime, so a null return at this point
                        // would throw NullReferenceException instead of yielding a default date.
                        message.Timestamp = (System.DateTime)ProtoDateTimeSerializer.Instance.Deserialize(fieldBufferRef.Buffer, fieldBufferRef.Start, fieldBufferRef.Length);
						} break;
                    
                    case 6: // Size
                        // Size is read as a 64-bit integer, matching the WriteInt64 on the
                        // serialize side.
                        message.Size = field.ToInt64(ProtoFieldEncoding.Default);
                        break;
                    
                    case 7: // HashValue
                        // Unknown tags reach the default case and are dropped, so data written by
                        // a newer layout still loads.
                        message.HashValue = field.ToBytes();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Empty or null input gives a fresh ManifestItem. An 8-byte buffer accepts start 0 and
        /// length 8, but start 8 throws for "start" because start must lie strictly inside the
        /// buffer.
        /// </summary>
        public static ManifestItem Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return new ManifestItem();
            }
            
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            ManifestItem message = new ManifestItem();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ManifestItem Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// The null check avoids dereferencing buffer.Length and reuses the default-object path.
        /// </summary>
        public ManifestItem Deserialize(byte[] buffer)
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
