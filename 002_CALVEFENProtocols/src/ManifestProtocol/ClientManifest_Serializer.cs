/*
 * Converts ClientManifest messages to and from ProtoSharp's tagged binary form. Serialize_Static
 * writes Name, Version and Timestamp as tags 1 to 3, then each non-null asset as tag 10 and each
 * non-null container as tag 11, each through its own serializer. Deserialize_Static checks the
 * buffer range, creates a message and lets DeserializeFields_Static walk the fields, sending each
 * tag to the matching nested deserializer. The typed, object-based and explicit interface members
 * all forward to these two statics, and the class also serves as the message's metadata provider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using CALVEFEN.Protocols;
using CALVEFEN.Protocols.ManifestProtocol;

namespace CALVEFEN.Protocols.ManifestProtocol
{
    public class ClientManifest_Serializer : IProtoSerializer<ClientManifest>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Holds no per-instance state, so this one object serves every caller. SerializerModule
        /// passes it to ProtoSerializer&lt;ClientManifest&gt;.InitializeInstance.
        /// </summary>
        public static readonly ClientManifest_Serializer Instance = new ClientManifest_Serializer();

        public static readonly Guid MetaId_Static = new Guid("c265c04e-97f7-39b3-bd73-940dc5b2eed4");

        public static readonly byte[] MetaData_Static = new byte[] {8, 2, 18, 45, 65, 70, 77, 46, 80, 114, 111, 116, 111, 99, 111, 108, 115, 46, 77, 97, 110, 105, 102, 101, 115, 116, 80, 114, 111, 116, 111, 99, 111, 108, 46, 67, 108, 105, 101, 110, 116, 77, 97, 110, 105, 102, 101, 115, 116, 26, 16, 78, 192, 101, 194, 247, 151, 179, 57, 189, 115, 148, 13, 197, 178, 238, 212, 42, 12, 8, 2, 18, 4, 78, 97, 109, 101, 24, 156, 192, 36, 42, 32, 8, 4, 18, 7, 86, 101, 114, 115, 105, 111, 110, 24, 128, 72, 34, 16, 52, 174, 251, 177, 76, 145, 198, 61, 178, 136, 55, 62, 3, 110, 248, 77, 42, 34, 8, 6, 18, 9, 84, 105, 109, 101, 115, 116, 97, 109, 112, 24, 128, 72, 34, 16, 245, 253, 139, 196, 113, 162, 75, 56, 191, 19, 189, 33, 217, 49, 193, 191, 42, 114, 8, 20, 18, 6, 65, 115, 115, 101, 116, 115, 24, 192, 66, 34, 16, 63, 238, 54, 212, 17, 164, 129, 60, 161, 231, 130, 145, 136, 24, 206, 119, 42, 81, 83, 121, 115, 116, 101, 109, 46, 67, 111, 108, 108, 101, 99, 116, 105, 111, 110, 115, 46, 71, 101, 110, 101, 114, 105, 99, 46, 76, 105, 115, 116, 60, 65, 70, 77, 46, 80, 114, 111, 116, 111, 99, 111, 108, 115, 46, 77, 97, 110, 105, 102, 101, 115, 116, 80, 114, 111, 116, 111, 99, 111, 108, 46, 65, 115, 115, 101, 116, 77, 97, 110, 105, 102, 101, 115, 116, 73, 116, 101, 109, 62, 42, 122, 8, 22, 18, 10, 67, 111, 110, 116, 97, 105, 110, 101, 114, 115, 24, 192, 66, 34, 16, 53, 15, 218, 193, 64, 37, 15, 57, 145, 198, 150, 217, 102, 83, 40, 216, 42, 85, 83, 121, 115, 116, 101, 109, 46, 67, 111, 108, 108, 101, 99, 116, 105, 111, 110, 115, 46, 71, 101, 110, 101, 114, 105, 99, 46, 76, 105, 115, 116, 60, 65, 70, 77, 46, 80, 114, 111, 116, 111, 99, 111, 108, 115, 46, 77, 97, 110, 105, 102, 101, 115, 116, 80, 114, 111, 116, 111, 99, 111, 108, 46, 67, 111, 110, 116, 97, 105, 110, 101, 114, 77, 97, 110, 105, 102, 101, 115, 116, 73, 116, 101, 109, 62};

        /// <summary>
        /// Lists the providers reported alongside this message's metadata: the nested item
        /// serializers, two enum providers and the custom serializers used for tags 2 and 3.
        /// Reading each Instance field here runs those classes' static initialization.
        /// </summary>
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = new IProtoMetaProvider[] {AssetManifestItem_Serializer.Instance, ContainerManifestItem_Serializer.Instance, ManifestItem_Serializer.Instance, CALVEFEN_Protocols_ManifestProtocol_AssetManifestItemType_MetaData.Instance, CALVEFEN_Protocols_FileType_MetaData.Instance, ProtoVersionCustomSerializer.Instance, ProtoSharp.Extensions.ProtoDateTimeSerializer.Instance};

        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        public static byte[] Serialize_Static(ClientManifest message)
        {
            // A null message becomes the shared zero-length array instead of an exception.
            // Deserialize_Static turns an empty buffer back into a fresh ClientManifest, so null
            // comes back as an empty message.
            if(message == null) return ProtoZeroLengthByteArray.Value;

            ProtoWriter writer = new ProtoWriter();

            //Name
            writer.WriteString(1, message.Name, ProtoFieldEncoding.Utf8);            

            //Version
            writer.WriteBytes(2, ProtoVersionCustomSerializer.Instance.Serialize(message.Version));

            //Timestamp
            writer.WriteBytes(3, ProtoSharp.Extensions.ProtoDateTimeSerializer.Instance.Serialize(message.Timestamp));

            //Assets
            if(message.Assets != null)
            {
                foreach(var item in message.Assets)
                {
                    // Null entries are dropped, so a list [a, null, b] comes back with two items.
                    if(item == null) continue;

                    // Each asset becomes its own byte array written under tag 10, and the tag
                    // repeats once per item. The reader appends items in the order it meets them,
                    // so list order survives.
                    writer.WriteBytes(10, AssetManifestItem_Serializer.Serialize_Static(item));
                }
            }

            //Containers
            if(message.Containers != null)
            {
                foreach(var item in message.Containers)
                {
                    if(item == null) continue;

                    // Same per-item pattern as the assets, under tag 11.
                    writer.WriteBytes(11, ContainerManifestItem_Serializer.Serialize_Static(item));
                }
            }

            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            // The cast throws InvalidCastException for any object that is not a ClientManifest. A
            // null passes the cast and yields the zero-length array.
            return Serialize_Static((ClientManifest)message);
        }

        public byte[] Serialize(ClientManifest message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ClientManifest)message);
        }

        /// <summary>
        /// Both lists are replaced before reading, so a message without tag 10 or 11 fields ends up
        /// with empty lists, never null. As a result, a null Assets on the writing side reads back
        /// as an empty list.
        /// </summary>
        internal static void DeserializeFields_Static(ClientManifest message, ProtoReader reader)
        {
            //Initialize Collections
            message.Assets = new List<AssetManifestItem>();
            ICollection<AssetManifestItem> assets = message.Assets;


            message.Containers = new List<ContainerManifestItem>();
            ICollection<ContainerManifestItem> containers = message.Containers;


            // Tags with no case are skipped without error. If a tag such as Name appears twice,
            // the value read last is kept.
            foreach(var field in reader)
            {
                switch(field.Tag)
                {
                    //Name
                    case 1:
                        message.Name = field.ToString(ProtoFieldEncoding.Utf8);
                        break;

                    //Version
                    case 2:
                        {
                            var bytesRef = field.ToBytesRef();
                            // The field's bytes reach the version serializer as a buffer, start
                            // and length triple rather than as a separate array argument.
                            message.Version = ProtoVersionCustomSerializer.Instance.Deserialize(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        }
                        break;

                    //Timestamp
                    case 3:
                        {
                            var bytesRef = field.ToBytesRef();
                            message.Timestamp = ProtoSharp.Extensions.ProtoDateTimeSerializer.Instance.Deserialize(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        }
                        break;


                    //Assets
                    case 10:
                        {
                            var bytesRef = field.ToBytesRef();
                            // Adds through the alias captured before the loop, which is the same
                            // list object stored in message.Assets.
                            assets.Add(AssetManifestItem_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
                        }                        
                        break;


                    //Containers
                    case 11:
                        {
                            var bytesRef = field.ToBytesRef();
                            containers.Add(ContainerManifestItem_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
                        }
                        break;
                }
            }
        }

        public static ClientManifest Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer returns a new message before any range check, so start and
            // length are ignored here. This path skips DeserializeFields_Static, which leaves
            // Assets and Containers as the ClientManifest constructor sets them.
            if(buffer == null || buffer.Length <= 0) return new ClientManifest();
            // start must index an existing byte: for a 10-byte buffer, start 10 throws even when
            // length is 0.
            if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // The slice must end inside the buffer. For a buffer of length 10 and start 4, a
            // length of 6 passes (4 + 6 = 10) and a length of 7 throws.
            if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            ClientManifest message = new ClientManifest();

            ProtoReader reader = new ProtoReader(buffer, start, length);            
            DeserializeFields_Static(message, reader);

            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }


        public ClientManifest Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ClientManifest Deserialize(byte[] buffer)
        {
            // A null buffer goes through as (null, 0, 0) and yields an empty message rather than
            // an exception.
            if(buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if(buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
