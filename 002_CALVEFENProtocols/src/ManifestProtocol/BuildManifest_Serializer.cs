/*
 * Converts BuildManifest objects to and from a tagged binary field stream, writing with
 * ProtoWriter and reading with ProtoReader. Serialize_Static writes each property under a fixed
 * tag. It hands nested items to AssetManifestItem_Serializer and ContainerManifestItem_Serializer,
 * and the version and timestamp to the shared custom serializers. DeserializeFields_Static walks
 * the fields and dispatches on the same tags. Deserialize_Static checks the buffer range before
 * reading, and every public and interface overload calls one of these static methods. The tag
 * numbers form the wire contract, so the writer and the reader's switch must change together.
 */
namespace CALVEFEN.Protocols.ManifestProtocol {
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

public class BuildManifest_Serializer : IProtoSerializer<BuildManifest>, IProtoMetaProvider {
  /// <summary>
  /// Shared instance. The class holds no per-call state, so one object serves every caller and is
  /// what other serializers list in their ReferenceMetaProviders.
  /// </summary>
  public static readonly BuildManifest_Serializer Instance = new BuildManifest_Serializer();

  /// <summary>
  /// Fixed identifier exposed through MetaId, paired with MetaData_Static to describe this message
  /// type to IProtoMetaProvider consumers.
  /// </summary>
  public static readonly Guid MetaId_Static = new Guid("814449d7-8de6-3af2-9a2f-729389b2d0e6");
  /// <summary>
  /// Opaque descriptor that MetaData returns as is. It is a static shared array, so callers must
  /// not modify it.
  /// </summary>
  public static readonly byte[] MetaData_Static = new byte[]{0x08,0x02,0x12,0x2C,0x41,0x46,0x4D,0x2E,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x73,0x2E,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x2E,0x42,0x75,0x69,0x6C,0x64,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x1A,0x10,0xD7,0x49,0x44,0x81,0xE6,0x8D,0xF2,0x3A,0x9A,0x2F,0x72,0x93,0x89,0xB2,0xD0,0xE6,0x2A,0x15,0x08,0x02,0x12,0x0D,0x41,0x73,0x73,0x65,0x74,0x4C,0x69,0x73,0x74,0x50,0x61,0x74,0x68,0x18,0x9C,0xC0,0x24,0x2A,0x17,0x08,0x04,0x12,0x0F,0x4F,0x75,0x74,0x70,0x75,0x74,0x44,0x69,0x72,0x65,0x63,0x74,0x6F,0x72,0x79,0x18,0x9C,0xC0,0x24,0x2A,0x20,0x08,0x06,0x12,0x07,0x56,0x65,0x72,0x73,0x69,0x6F,0x6E,0x18,0x80,0x48,0x22,0x10,0x34,0xAE,0xFB,0xB1,0x4C,0x91,0xC6,0x3D,0xB2,0x88,0x37,0x3E,0x03,0x6E,0xF8,0x4D,0x2A,0x22,0x08,0x08,0x12,0x09,0x54,0x69,0x6D,0x65,0x73,0x74,0x61,0x6D,0x70,0x18,0x80,0x48,0x22,0x10,0xF5,0xFD,0x8B,0xC4,0x71,0xA2,0x4B,0x38,0xBF,0x13,0xBD,0x21,0xD9,0x31,0xC1,0xBF,0x2A,0x72,0x08,0x14,0x12,0x06,0x41,0x73,0x73,0x65,0x74,0x73,0x18,0xC0,0x42,0x22,0x10,0x3F,0xEE,0x36,0xD4,0x11,0xA4,0x81,0x3C,0xA1,0xE7,0x82,0x91,0x88,0x18,0xCE,0x77,0x2A,0x51,0x53,0x79,0x73,0x74,0x65,0x6D,0x2E,0x43,0x6F,0x6C,0x6C,0x65,0x63,0x74,0x69,0x6F,0x6E,0x73,0x2E,0x47,0x65,0x6E,0x65,0x72,0x69,0x63,0x2E,0x4C,0x69,0x73,0x74,0x3C,0x41,0x46,0x4D,0x2E,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x73,0x2E,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x2E,0x41,0x73,0x73,0x65,0x74,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x49,0x74,0x65,0x6D,0x3E,0x2A,0x7A,0x08,0x16,0x12,0x0A,0x43,0x6F,0x6E,0x74,0x61,0x69,0x6E,0x65,0x72,0x73,0x18,0xC0,0x42,0x22,0x10,0x35,0x0F,0xDA,0xC1,0x40,0x25,0x0F,0x39,0x91,0xC6,0x96,0xD9,0x66,0x53,0x28,0xD8,0x2A,0x55,0x53,0x79,0x73,0x74,0x65,0x6D,0x2E,0x43,0x6F,0x6C,0x6C,0x65,0x63,0x74,0x69,0x6F,0x6E,0x73,0x2E,0x47,0x65,0x6E,0x65,0x72,0x69,0x63,0x2E,0x4C,0x69,0x73,0x74,0x3C,0x41,0x46,0x4D,0x2E,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x73,0x2E,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x2E,0x43,0x6F,0x6E,0x74,0x61,0x69,0x6E,0x65,0x72,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x49,0x74,0x65,0x6D,0x3E,0x2A,0x44,0x08,0x28,0x12,0x16,0x54,0x6F,0x70,0x4C,0x65,0x76,0x65,0x6C,0x46,0x69,0x6C,0x65,0x43,0x6F,0x6E,0x74,0x61,0x69,0x6E,0x65,0x72,0x73,0x18,0xCC,0x83,0x12,0x2A,0x24,0x53,0x79,0x73,0x74,0x65,0x6D,0x2E,0x43,0x6F,0x6C,0x6C,0x65,0x63,0x74,0x69,0x6F,0x6E,0x73,0x2E,0x47,0x65,0x6E,0x65,0x72,0x69,0x63,0x2E,0x4C,0x69,0x73,0x74,0x3C,0x69,0x6E,0x74,0x3E};
  /// <summary>
  /// Providers for the types this message reaches, including ones reached only through nested
  /// items, such as ManifestItem_Serializer, which ContainerManifestItem_Serializer uses for its
  /// base fields.
  /// </summary>
  public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = new IProtoMetaProvider[]{AssetManifestItem_Serializer.Instance,ContainerManifestItem_Serializer.Instance,ManifestItem_Serializer.Instance,CALVEFEN_Protocols_ManifestProtocol_AssetManifestItemType_MetaData.Instance,CALVEFEN_Protocols_FileType_MetaData.Instance,ProtoVersionCustomSerializer.Instance,ProtoDateTimeSerializer.Instance};

  public Guid MetaId {
    get { return MetaId_Static; }
  }

  public byte[] MetaData {
    get { return MetaData_Static; }
  }

  public IProtoMetaProvider[] ReferenceMetaProviders {
    get { return ReferenceMetaProviders_Static; }
  }

  /// <summary>
  /// A null message yields ProtoZeroLengthByteArray.Value and no fields. Deserialize_Static turns
  /// an empty buffer into a new default BuildManifest, so null comes back as a default object, not
  /// as null.
  /// </summary>
  public static byte[] Serialize_Static(BuildManifest message) {
    if (message == null) {
      return ProtoZeroLengthByteArray.Value;
    }

    var writer = new ProtoWriter();

    {
      // Tags 1 to 4 are written with no null check here. The version and timestamp are first
      // turned into bytes by their custom serializers and travel as byte fields under tags 3 and
      // 4.
      writer.WriteString(1, message.AssetListPath, ProtoFieldEncoding.Utf8);
    }
    {
      writer.WriteString(2, message.OutputDirectory, ProtoFieldEncoding.Utf8);
    }
    {
      writer.WriteBytes(3, ProtoVersionCustomSerializer.Instance.Serialize(message.Version));
    }
    {
      writer.WriteBytes(4, ProtoDateTimeSerializer.Instance.Serialize(message.Timestamp));
    }
    // Each element becomes its own tag-10 field rather than one packed block, and the reader
    // appends one item per occurrence. Null elements are skipped, so [a, null, b] comes back as
    // two items and every position after the null moves down by one.
    if (message.Assets != null) {
      foreach (var item in message.Assets) {
        if (item == null) { continue; }
        writer.WriteBytes(10, AssetManifestItem_Serializer.Serialize_Static(item));
      }
    }
    // Same repeated-field scheme under tag 11 for containers, with null entries dropped the same
    // way.
    if (message.Containers != null) {
      foreach (var item in message.Containers) {
        if (item == null) { continue; }
        writer.WriteBytes(11, ContainerManifestItem_Serializer.Serialize_Static(item));
      }
    }
    {
      // Zigzag encoding keeps small negatives short: 0 becomes 0, -1 becomes 1 and 1 becomes 2,
      // all in one packed tag-20 block.
      writer.WritePackedInt32s(20, message.TopLevelFileContainers, ProtoFieldEncoding.VarintZigZag);
    }

    return writer.ToBytesBuffer();
  }

  /// <summary>
  /// Untyped entry point. A non-BuildManifest argument throws InvalidCastException at the cast,
  /// while null passes through and gets the zero-length result.
  /// </summary>
  public static byte[] SerializeObject_Static(object message) {
    return Serialize_Static((BuildManifest)message);
  }

  public byte[] Serialize(BuildManifest message) {
    return Serialize_Static(message);
  }

  byte[] IProtoSerializer.Serialize(object message) {
    return Serialize_Static((BuildManifest)message);
  }

  /// <summary>
  /// Fills a message the caller supplies. The three lists are replaced with fresh empty ones first,
  /// so fields absent from the stream leave empty lists rather than null, and any items the message
  /// already held are discarded.
  /// </summary>
  internal static void DeserializeFields_Static(BuildManifest message, ProtoReader reader) {
    message.Assets = new List<Protocols.ManifestProtocol.AssetManifestItem>();
    ICollection<Protocols.ManifestProtocol.AssetManifestItem> field10 = message.Assets;
    message.Containers = new List<Protocols.ManifestProtocol.ContainerManifestItem>();
    ICollection<Protocols.ManifestProtocol.ContainerManifestItem> field11 = message.Containers;
    message.TopLevelFileContainers = new List<System.Int32>();
    ICollection<System.Int32> field20 = message.TopLevelFileContainers;

    // Fields are handled in stream order, and a tag with no case is ignored. If a scalar tag
    // appears twice, the last value wins because each case simply assigns.
    foreach (ProtoFieldReader field in reader) {
      switch (field.Tag) {
        case 1: {
          message.AssetListPath = field.ToString(ProtoFieldEncoding.Utf8);
          break;
        }
        case 2: {
          message.OutputDirectory = field.ToString(ProtoFieldEncoding.Utf8);
          break;
        }
        case 3: {
          // The payload is handed on as buffer, start and length, so the nested serializer reads
          // from the same array the outer reader uses.
          var bufRef = field.ToBytesRef();
          message.Version = ProtoVersionCustomSerializer.Instance.Deserialize(bufRef.Buffer, bufRef.Start, bufRef.Length);
          break;
        }
        case 4: {
          var bufRef = field.ToBytesRef();
          message.Timestamp = ProtoDateTimeSerializer.Instance.Deserialize(bufRef.Buffer, bufRef.Start, bufRef.Length);
          break;
        }
        case 10: {
          var bufRef = field.ToBytesRef();
          field10.Add(AssetManifestItem_Serializer.Deserialize_Static(bufRef.Buffer, bufRef.Start, bufRef.Length));
          break;
        }
        case 11: {
          var bufRef = field.ToBytesRef();
          field11.Add(ContainerManifestItem_Serializer.Deserialize_Static(bufRef.Buffer, bufRef.Start, bufRef.Length));
          break;
        }
        case 20: {
          // Values are appended, not assigned, so if tag 20 arrives in several packed chunks their
          // values join in order. unchecked on an int passes the value through unchanged.
          foreach (var item in field.ToPackedInt32s(ProtoFieldEncoding.VarintZigZag)) {
            var value = unchecked(item);
            field20.Add(value);
          }
          break;
        }
      }
    }
  }

  /// <summary>
  /// A null or empty buffer returns before the range checks and skips DeserializeFields_Static, so
  /// the lists hold whatever the BuildManifest constructor sets.
  /// </summary>
  public static BuildManifest Deserialize_Static(byte[] buffer, int start, int length) {
    if (buffer == null || buffer.Length == 0) {
      return new BuildManifest();
    }
    // For a non-empty buffer, start must point at an existing byte: with a 10-byte buffer, start
    // 10 throws even when length is 0.
    if (start < 0 || start >= buffer.Length) {
      throw new ArgumentOutOfRangeException("start");
    }
    // The slice must end inside the buffer. With a 10-byte buffer, start 4 and length 7 give 11 >
    // 10 and throw, while start 4 and length 0 pass and yield a message with only empty lists.
    if (length < 0 || start + length > buffer.Length) {
      throw new ArgumentOutOfRangeException("length");
    }

    var message = new BuildManifest();
    var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

    return message;
  }

  public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
    return Deserialize_Static(buffer, start, length);
  }

  public BuildManifest Deserialize(byte[] buffer, int start, int length) {
    return Deserialize_Static(buffer, start, length);
  }

  /// <summary>
  /// A null buffer goes through the null branch of Deserialize_Static and produces a default
  /// message, not a NullReferenceException on buffer.Length.
  /// </summary>
  public BuildManifest Deserialize(byte[] buffer) {
    if (buffer == null) {
      return Deserialize_Static(null, 0, 0);
    }
    return Deserialize_Static(buffer, 0, buffer.Length);
  }

  object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
    return Deserialize_Static(buffer, start, length);
  }

  /// <summary>
  /// Same null handling as the typed overload, with the result returned as object for
  /// IProtoSerializer callers.
  /// </summary>
  object IProtoSerializer.Deserialize(byte[] buffer) {
    if (buffer == null) {
      return Deserialize_Static(null, 0, 0);
    }
    return Deserialize_Static(buffer, 0, buffer.Length);
  }
}
}
