/*
 * Converts ContainerManifestItem objects to and from a tagged binary field stream. The build
 * manifest and platform file list serializers call it for their container entries. Besides its own
 * fields, each item carries the fields handled by ManifestItem_Serializer. Serialize_Static embeds
 * that serializer's output as a nested field under tag 127, and DeserializeFields_Static feeds the
 * nested payload back into the same object through
 * ManifestItem_Serializer.DeserializeFields_Static. The item type travels as a zigzag integer and
 * is narrowed back through sbyte, while the three integer lists travel as packed zigzag blocks.
 */
namespace CALVEFEN.Protocols.ManifestProtocol {
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

public class ContainerManifestItem_Serializer : IProtoSerializer<ContainerManifestItem>, IProtoMetaProvider {
  public static readonly ContainerManifestItem_Serializer Instance = new ContainerManifestItem_Serializer();

  public static readonly Guid MetaId_Static = new Guid("c1da0f35-2540-390f-91c6-96d9665328d8");
  public static readonly byte[] MetaData_Static = new byte[]{0x08,0x02,0x12,0x34,0x41,0x46,0x4D,0x2E,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x73,0x2E,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x2E,0x43,0x6F,0x6E,0x74,0x61,0x69,0x6E,0x65,0x72,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x49,0x74,0x65,0x6D,0x1A,0x10,0x35,0x0F,0xDA,0xC1,0x40,0x25,0x0F,0x39,0x91,0xC6,0x96,0xD9,0x66,0x53,0x28,0xD8,0x22,0x10,0xEA,0x1B,0x4E,0x33,0xA9,0x1A,0x88,0x3C,0xA6,0x78,0xAF,0x4F,0xF3,0x62,0x85,0x32,0x2A,0x22,0x08,0x02,0x12,0x08,0x49,0x74,0x65,0x6D,0x54,0x79,0x70,0x65,0x18,0x80,0x84,0x12,0x22,0x10,0x39,0x0E,0x73,0x8B,0xB7,0x98,0xA3,0x31,0x99,0x2D,0x40,0xC1,0x4A,0x25,0x0B,0xDA,0x2A,0x0D,0x08,0x04,0x12,0x05,0x47,0x72,0x6F,0x75,0x70,0x18,0x9C,0xC0,0x24,0x2A,0x14,0x08,0x06,0x12,0x0C,0x44,0x6F,0x77,0x6E,0x6C,0x6F,0x61,0x64,0x4C,0x69,0x6E,0x6B,0x18,0x9C,0xC0,0x24,0x2A,0x25,0x08,0x08,0x12,0x0C,0x4D,0x6F,0x64,0x69,0x66,0x69,0x65,0x64,0x54,0x69,0x6D,0x65,0x18,0x80,0x48,0x22,0x10,0xF5,0xFD,0x8B,0xC4,0x71,0xA2,0x4B,0x38,0xBF,0x13,0xBD,0x21,0xD9,0x31,0xC1,0xBF,0x2A,0x34,0x08,0x14,0x12,0x06,0x41,0x73,0x73,0x65,0x74,0x73,0x18,0xCC,0x83,0x12,0x2A,0x24,0x53,0x79,0x73,0x74,0x65,0x6D,0x2E,0x43,0x6F,0x6C,0x6C,0x65,0x63,0x74,0x69,0x6F,0x6E,0x73,0x2E,0x47,0x65,0x6E,0x65,0x72,0x69,0x63,0x2E,0x4C,0x69,0x73,0x74,0x3C,0x69,0x6E,0x74,0x3E,0x2A,0x3A,0x08,0x16,0x12,0x0C,0x44,0x65,0x70,0x65,0x6E,0x64,0x65,0x6E,0x63,0x69,0x65,0x73,0x18,0xCC,0x83,0x12,0x2A,0x24,0x53,0x79,0x73,0x74,0x65,0x6D,0x2E,0x43,0x6F,0x6C,0x6C,0x65,0x63,0x74,0x69,0x6F,0x6E,0x73,0x2E,0x47,0x65,0x6E,0x65,0x72,0x69,0x63,0x2E,0x4C,0x69,0x73,0x74,0x3C,0x69,0x6E,0x74,0x3E,0x2A,0x35,0x08,0x18,0x12,0x07,0x49,0x6D,0x70,0x61,0x63,0x74,0x73,0x18,0xCC,0x83,0x12,0x2A,0x24,0x53,0x79,0x73,0x74,0x65,0x6D,0x2E,0x43,0x6F,0x6C,0x6C,0x65,0x63,0x74,0x69,0x6F,0x6E,0x73,0x2E,0x47,0x65,0x6E,0x65,0x72,0x69,0x63,0x2E,0x4C,0x69,0x73,0x74,0x3C,0x69,0x6E,0x74,0x3E};
  /// <summary>
  /// Providers for the nested and custom-encoded types this item reaches: the base fields,
  /// FileType, and the date/time and version serializers.
  /// </summary>
  public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = new IProtoMetaProvider[]{ManifestItem_Serializer.Instance,CALVEFEN_Protocols_FileType_MetaData.Instance,ProtoDateTimeSerializer.Instance,ProtoVersionCustomSerializer.Instance};

  public Guid MetaId {
    get { return MetaId_Static; }
  }

  public byte[] MetaData {
    get { return MetaData_Static; }
  }

  public IProtoMetaProvider[] ReferenceMetaProviders {
    get { return ReferenceMetaProviders_Static; }
  }

  public static byte[] Serialize_Static(ContainerManifestItem message) {
    if (message == null) {
      return ProtoZeroLengthByteArray.Value;
    }

    var writer = new ProtoWriter();

    // The base fields are written first but under the highest tag, 127. The reader dispatches by
    // tag, so their position in the stream does not matter, and the payload is a complete field
    // stream of its own.
    writer.WriteBytes(127, ManifestItem_Serializer.Serialize_Static(message));
    // The unchecked block keeps the enum-to-int cast from throwing in a checked build. Because the
    // reader narrows through sbyte, only values in -128..127 come back unchanged.
    unchecked {
      writer.WriteInt32(1, (int)message.ItemType, ProtoFieldEncoding.VarintZigZag);
    }
    {
      writer.WriteString(2, message.Group, ProtoFieldEncoding.Utf8);
    }
    {
      writer.WriteString(3, message.DownloadLink, ProtoFieldEncoding.Utf8);
    }
    {
      writer.WriteBytes(4, ProtoDateTimeSerializer.Instance.Serialize(message.ModifiedTime));
    }
    {
      // Each list goes out as one packed block per tag (10 Assets, 11 Dependencies, 12 Impacts),
      // and order within each list is kept.
      writer.WritePackedInt32s(10, message.Assets, ProtoFieldEncoding.VarintZigZag);
    }
    {
      writer.WritePackedInt32s(11, message.Dependencies, ProtoFieldEncoding.VarintZigZag);
    }
    {
      writer.WritePackedInt32s(12, message.Impacts, ProtoFieldEncoding.VarintZigZag);
    }

    return writer.ToBytesBuffer();
  }

  /// <summary>
  /// Untyped entry point. A wrong type throws InvalidCastException, and null yields the zero-length
  /// result.
  /// </summary>
  public static byte[] SerializeObject_Static(object message) {
    return Serialize_Static((ContainerManifestItem)message);
  }

  public byte[] Serialize(ContainerManifestItem message) {
    return Serialize_Static(message);
  }

  byte[] IProtoSerializer.Serialize(object message) {
    return Serialize_Static((ContainerManifestItem)message);
  }

  /// <summary>
  /// The three lists are replaced with fresh empty ones, so absent tags leave empty lists and any
  /// earlier contents are dropped. Base fields from tag 127 are applied to this same object
  /// whenever that tag appears in the stream.
  /// </summary>
  internal static void DeserializeFields_Static(ContainerManifestItem message, ProtoReader reader) {
    message.Assets = new List<System.Int32>();
    ICollection<System.Int32> field10 = message.Assets;
    message.Dependencies = new List<System.Int32>();
    ICollection<System.Int32> field11 = message.Dependencies;
    message.Impacts = new List<System.Int32>();
    ICollection<System.Int32> field12 = message.Impacts;

    foreach (ProtoFieldReader field in reader) {
      switch (field.Tag) {
        case 1: {
          // The zigzag value is read as an int, cut to its low byte as a signed value, then cast
          // to FileType. Outside a checked context, 300 becomes 44, while -1 stays -1.
          message.ItemType = (FileType)(sbyte)(field.ToInt32(ProtoFieldEncoding.VarintZigZag));
          break;
        }
        case 2: {
          message.Group = field.ToString(ProtoFieldEncoding.Utf8);
          break;
        }
        case 3: {
          message.DownloadLink = field.ToString(ProtoFieldEncoding.Utf8);
          break;
        }
        case 4: {
          var bufRef = field.ToBytesRef();
          message.ModifiedTime = ProtoDateTimeSerializer.Instance.Deserialize(bufRef.Buffer, bufRef.Start, bufRef.Length);
          break;
        }
        case 10: {
          // Values are appended, so several packed chunks for tag 10 join in stream order. The
          // same holds for tags 11 and 12 below.
          foreach (var item in field.ToPackedInt32s(ProtoFieldEncoding.VarintZigZag)) {
            var value = unchecked(item);
            field10.Add(value);
          }
          break;
        }
        case 11: {
          foreach (var item in field.ToPackedInt32s(ProtoFieldEncoding.VarintZigZag)) {
            var value = unchecked(item);
            field11.Add(value);
          }
          break;
        }
        case 12: {
          foreach (var item in field.ToPackedInt32s(ProtoFieldEncoding.VarintZigZag)) {
            var value = unchecked(item);
            field12.Add(value);
          }
          break;
        }
        // The nested payload gets its own reader over the slice and writes the base fields
        // straight into this message. An empty payload is skipped, which leaves those fields as
        // the constructor set them.
        case 127: {
          var bufRef = field.ToBytesRef();
          if (bufRef.Length > 0) {
            var subReader = new ProtoReader(bufRef.Buffer, bufRef.Start, bufRef.Length);
            ManifestItem_Serializer.DeserializeFields_Static(message, subReader);
          }
          break;
        }
      }
    }
  }

  /// <summary>
  /// A null or empty buffer returns a default item without reading fields. Otherwise start must
  /// index an existing byte and the slice must fit: with a 10-byte buffer, start 2 and length 9
  /// throw for length.
  /// </summary>
  public static ContainerManifestItem Deserialize_Static(byte[] buffer, int start, int length) {
    if (buffer == null || buffer.Length == 0) {
      return new ContainerManifestItem();
    }
    if (start < 0 || start >= buffer.Length) {
      throw new ArgumentOutOfRangeException("start");
    }
    if (length < 0 || start + length > buffer.Length) {
      throw new ArgumentOutOfRangeException("length");
    }

    var message = new ContainerManifestItem();
    var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

    return message;
  }

  public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
    return Deserialize_Static(buffer, start, length);
  }

  public ContainerManifestItem Deserialize(byte[] buffer, int start, int length) {
    return Deserialize_Static(buffer, start, length);
  }

  /// <summary>
  /// Routes a null buffer to the null branch so it yields a default item rather than failing on
  /// buffer.Length.
  /// </summary>
  public ContainerManifestItem Deserialize(byte[] buffer) {
    if (buffer == null) {
      return Deserialize_Static(null, 0, 0);
    }
    return Deserialize_Static(buffer, 0, buffer.Length);
  }

  object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
    return Deserialize_Static(buffer, start, length);
  }

  object IProtoSerializer.Deserialize(byte[] buffer) {
    if (buffer == null) {
      return Deserialize_Static(null, 0, 0);
    }
    return Deserialize_Static(buffer, 0, buffer.Length);
  }
}
}
