/*
 * Converts FileList messages to and from ProtoSharp's tagged binary form. Serialize_Static writes
 * each non-null PlatformFileList as a repeated tag 1 value and writes FileCount as tag 2 in zigzag
 * varint encoding. DeserializeFields_Static rebuilds Files from the tag 1 entries through
 * PlatformFileList_Serializer and reads tag 2 back with the same encoding. The typed and
 * object-based entry points all forward to the two static methods.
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
    public class FileList_Serializer : IProtoSerializer<FileList>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly FileList_Serializer Instance = new FileList_Serializer();

        public static readonly Guid MetaId_Static = new Guid("6e3077b4-fb7d-3b96-ae72-8ab8c24e13ec");

        public static readonly byte[] MetaData_Static = new byte[] {8, 2, 18, 39, 65, 70, 77, 46, 80, 114, 111, 116, 111, 99, 111, 108, 115, 46, 77, 97, 110, 105, 102, 101, 115, 116, 80, 114, 111, 116, 111, 99, 111, 108, 46, 70, 105, 108, 101, 76, 105, 115, 116, 26, 16, 180, 119, 48, 110, 125, 251, 150, 59, 174, 114, 138, 184, 194, 78, 19, 236, 42, 112, 8, 2, 18, 5, 70, 105, 108, 101, 115, 24, 192, 66, 34, 16, 11, 214, 50, 140, 202, 11, 10, 63, 136, 162, 169, 218, 49, 96, 212, 2, 42, 80, 83, 121, 115, 116, 101, 109, 46, 67, 111, 108, 108, 101, 99, 116, 105, 111, 110, 115, 46, 71, 101, 110, 101, 114, 105, 99, 46, 76, 105, 115, 116, 60, 65, 70, 77, 46, 80, 114, 111, 116, 111, 99, 111, 108, 115, 46, 77, 97, 110, 105, 102, 101, 115, 116, 80, 114, 111, 116, 111, 99, 111, 108, 46, 80, 108, 97, 116, 102, 111, 114, 109, 70, 105, 108, 101, 76, 105, 115, 116, 62, 42, 17, 8, 4, 18, 9, 70, 105, 108, 101, 67, 111, 117, 110, 116, 24, 140, 128, 18};

        /// <summary>
        /// Built once at type initialization, and each entry is another class's shared Instance.
        /// Reading them runs those classes' static setup first.
        /// </summary>
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = new IProtoMetaProvider[] {PlatformFileList_Serializer.Instance, ContainerManifestItem_Serializer.Instance, ManifestItem_Serializer.Instance, CALVEFEN_Protocols_Platform_MetaData.Instance, CALVEFEN_Protocols_FileType_MetaData.Instance, ProtoSharp.Extensions.ProtoDateTimeSerializer.Instance, ProtoVersionCustomSerializer.Instance};

        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        public static byte[] Serialize_Static(FileList message)
        {
            // A null message serializes to the shared zero-length array. Deserialize_Static maps
            // an empty buffer back to a new FileList.
            if(message == null) return ProtoZeroLengthByteArray.Value;

            ProtoWriter writer = new ProtoWriter();

            //Files
            if(message.Files != null)
            {
                foreach(var item in message.Files)
                {
                    // Null entries are skipped, so Files can hold fewer items after a round trip.
                    if(item == null) continue;

                    // Each platform list is serialized separately and written under tag 1, once
                    // per item, in list order.
                    writer.WriteBytes(1, PlatformFileList_Serializer.Serialize_Static(item));
                }
            }

            //FileCount
            writer.WriteInt32(2, message.FileCount, ProtoFieldEncoding.VarintZigZag);

            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((FileList)message);
        }

        public byte[] Serialize(FileList message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((FileList)message);
        }

        internal static void DeserializeFields_Static(FileList message, ProtoReader reader)
        {
            //Initialize Collections
            message.Files = new List<PlatformFileList>();
            // Files is replaced with a new list before reading, so a message without tag 1 fields
            // yields an empty list, never null.
            ICollection<PlatformFileList> files = message.Files;


            // Unknown tags are ignored, and a repeated tag 2 keeps the value read last.
            foreach(var field in reader)
            {
                switch(field.Tag)
                {
                    //Files
                    case 1:
                        {
                            var bytesRef = field.ToBytesRef();
                            files.Add(PlatformFileList_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
                        }                        
                        break;

                    //FileCount
                    case 2:
                        // Must match the writer's zigzag varint encoding. Zigzag maps 0, -1, 1 and
                        // -2 to 0, 1, 2 and 3, so a count of 1 is stored as 2 and would read back
                        // as 2 under plain varint. FileCount is kept apart from Files and is never
                        // checked against its length.
                        message.FileCount = field.ToInt32(ProtoFieldEncoding.VarintZigZag);
                        break;
                }
            }
        }

        public static FileList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer returns a new FileList before any range check, and that
            // FileList never gets the Files list that DeserializeFields_Static would set.
            if(buffer == null || buffer.Length <= 0) return new FileList();
            // For a nonempty buffer, start must point at an existing byte.
            if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // start + length may reach but not pass the buffer's end.
            if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            FileList message = new FileList();

            ProtoReader reader = new ProtoReader(buffer, start, length);            
            DeserializeFields_Static(message, reader);

            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }


        public FileList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public FileList Deserialize(byte[] buffer)
        {
            // A null buffer yields an empty FileList rather than an exception.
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
