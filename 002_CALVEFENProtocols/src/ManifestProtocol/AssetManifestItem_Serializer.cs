/*
 * Converts AssetManifestItem objects to and from ProtoSharp's tagged binary format. The inherited
 * ManifestItem fields are not written one by one. ManifestItem_Serializer encodes them as a
 * complete nested message stored under tag 127. On read, that block is handed back to
 * ManifestItem_Serializer.DeserializeFields_Static against the same object. The class's own fields
 * follow: ItemType under tag 1 and a packed Dependencies list under tag 10. Every typed, static
 * and interface entry point funnels into Serialize_Static or Deserialize_Static, so behaviour only
 * needs changing in those two places.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

namespace CALVEFEN.Protocols.ManifestProtocol
{
    public class AssetManifestItem_Serializer : IProtoSerializer<AssetManifestItem>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// The serializer keeps no per-call state, so this one shared object can serve every
        /// caller.
        /// </summary>
        public readonly static AssetManifestItem_Serializer Instance = new AssetManifestItem_Serializer();
        
        #region Meta Data

        /// <summary>
        /// Fixed identifier reported through MetaId; MetaData and ReferenceMetaProviders are
        /// exposed alongside it for IProtoMetaProvider consumers.
        /// </summary>
        public readonly static Guid MetaId_Static = new Guid("d436ee3f-a411-3c81-a1e7-82918818ce77");
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        /// <summary>
        /// Descriptor bytes handed out as-is by MetaData; nothing in this class reads or interprets
        /// them.
        /// </summary>
        public readonly static byte[] MetaData_Static = new byte[] {0x08, 0x02, 0x12, 0x30, 0x41, 0x46, 0x4d, 0x2e, 0x50, 0x72, 0x6f, 0x74, 0x6f, 0x63, 0x6f, 0x6c, 0x73, 0x2e, 0x4d, 0x61, 0x6e, 0x69, 0x66, 0x65, 0x73, 0x74, 0x50, 0x72, 0x6f, 0x74, 0x6f, 0x63, 0x6f, 0x6c, 0x2e, 0x41, 0x73, 0x73, 0x65, 0x74, 0x4d, 0x61, 0x6e, 0x69, 0x66, 0x65, 0x73, 0x74, 0x49, 0x74, 0x65, 0x6d, 0x1a, 0x10, 0x3f, 0xee, 0x36, 0xd4, 0x11, 0xa4, 0x81, 0x3c, 0xa1, 0xe7, 0x82, 0x91, 0x88, 0x18, 0xce, 0x77, 0x22, 0x10, 0xea, 0x1b, 0x4e, 0x33, 0xa9, 0x1a, 0x88, 0x3c, 0xa6, 0x78, 0xaf, 0x4f, 0xf3, 0x62, 0x85, 0x32, 0x2a, 0x22, 0x08, 0x02, 0x12, 0x08, 0x49, 0x74, 0x65, 0x6d, 0x54, 0x79, 0x70, 0x65, 0x18, 0x80, 0x84, 0x12, 0x22, 0x10, 0xf7, 0x81, 0x65, 0xf6, 0x6a, 0xec, 0x04, 0x32, 0xb6, 0x3f, 0xaf, 0xa3, 0x15, 0x26, 0xc1, 0xf5, 0x2a, 0x3a, 0x08, 0x14, 0x12, 0x0c, 0x44, 0x65, 0x70, 0x65, 0x6e, 0x64, 0x65, 0x6e, 0x63, 0x69, 0x65, 0x73, 0x18, 0xcc, 0x83, 0x12, 0x2a, 0x24, 0x53, 0x79, 0x73, 0x74, 0x65, 0x6d, 0x2e, 0x43, 0x6f, 0x6c, 0x6c, 0x65, 0x63, 0x74, 0x69, 0x6f, 0x6e, 0x73, 0x2e, 0x47, 0x65, 0x6e, 0x65, 0x72, 0x69, 0x63, 0x2e, 0x4c, 0x69, 0x73, 0x74, 0x3c, 0x69, 0x6e, 0x74, 0x3e};
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }
        
        /// <summary>
        /// Lists the providers for types this message depends on: the base ManifestItem serializer,
        /// the item-type enum metadata, and the version and date-time serializers needed by the
        /// inherited fields.
        /// </summary>
        public readonly static IProtoMetaProvider[] ReferenceMetaProviders_Static = {ManifestItem_Serializer.Instance, CALVEFEN_Protocols_ManifestProtocol_AssetManifestItemType_MetaData.Instance, ProtoVersionCustomSerializer.Instance, ProtoDateTimeSerializer.Instance};
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        
        #endregion
        /// <summary>
        /// A null message yields the shared zero-length array rather than an exception. Otherwise
        /// the base block is written first, then tag 1, then tag 10.
        /// </summary>
        public static byte[] Serialize_Static(AssetManifestItem message)
        {
            if (message == null)
                return ProtoZeroLengthByteArray.Value;

            ProtoWriter writer = new ProtoWriter();
            
            // Base fields travel as one embedded message, so their tags 1 to 7 never mix with this
            // class's tag 1 in the outer stream.
            writer.WriteBytes(127, ManifestItem_Serializer.Instance.Serialize(message));
            // The enum goes out as its underlying int. The cast on read does not validate, so
            // unknown numeric values survive a round trip unchanged.
            writer.WriteInt32(1, (int)message.ItemType, ProtoFieldEncoding.Default);
            // Packed encoding puts every dependency value into one length-delimited field instead
            // of one field per value.
            writer.WritePackedInt32s(10, message.Dependencies, ProtoFieldEncoding.Default);
            
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Untyped entry point. An argument of another type throws InvalidCastException at the
        /// cast, while null casts cleanly and gives the empty result.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((AssetManifestItem)message);
        }

        public byte[] Serialize(AssetManifestItem message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((AssetManifestItem)message);
        }

        /// <summary>
        /// Fills an already-created object from the reader's fields. Tags other than 1, 10 and 127
        /// match no case and are skipped.
        /// </summary>
        internal static void DeserializeFields_Static(AssetManifestItem message, ProtoReader reader)
        {
            // Replaces whatever list the object held, so values from a reused instance cannot leak
            // in. Packed runs are appended, so two tag-10 fields holding [1,2] and [3] produce
            // [1,2,3].
            message.Dependencies = new List<int>();
            ICollection<int> container;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        message.ItemType = (CALVEFEN.Protocols.ManifestProtocol.AssetManifestItemType)field.ToInt32(ProtoFieldEncoding.Default);
                        break;
                        
                    case 10:
                        container = message.Dependencies;
                        foreach(int subValue in field.ToPackedInt32s(ProtoFieldEncoding.Default))
                        {
                            container.Add(subValue);
                        }
                        break;
                        
                    // Base fields are read through their own serializer.
                    case 127: // base
						{
                        var baseFieldBufferRef = field.ToBytesRef();
                        // An empty base block is skipped, which leaves every inherited field at
                        // its default.
                        if(baseFieldBufferRef.Length > 0)
                        {
                            // The reader is bounded to the nested slice, so base tags are
                            // interpreted only by ManifestItem's field switch.
                            ProtoReader baseReader = new ProtoReader(baseFieldBufferRef.Buffer, baseFieldBufferRef.Start, baseFieldBufferRef.Length);
                            ManifestItem_Serializer.DeserializeFields_Static(message, baseReader);
                        }
						} break;
                }
            }
        }

        /// <summary>
        /// A null or empty buffer yields a default AssetManifestItem instead of an error.
        /// </summary>
        public static AssetManifestItem Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return new AssetManifestItem();
            }
            
            // start must point inside the buffer even when length is 0. With a 10-byte buffer,
            // start 10 and length 0 throws for "start", while start 4 and length 7 passes this
            // check but fails the next one because 4+7 exceeds 10.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            AssetManifestItem message = new AssetManifestItem();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public AssetManifestItem Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null is routed to the default-object path; any other buffer is read from offset 0 to its
        /// end.
        /// </summary>
        public AssetManifestItem Deserialize(byte[] buffer)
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

        /// <summary>
        /// Same null handling as the typed overload, exposed through the untyped interface.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if(buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
