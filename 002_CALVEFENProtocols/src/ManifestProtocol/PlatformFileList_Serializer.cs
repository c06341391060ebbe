/*
 * Converts PlatformFileList objects to and from a tagged binary field stream. A platform value
 * goes under tag 1 and each container entry under tag 2, with the entries themselves encoded by
 * ContainerManifestItem_Serializer. Serialize_Static and DeserializeFields_Static share these tag
 * numbers. The public and interface overloads call these static methods after their null and range
 * handling.
 */
namespace CALVEFEN.Protocols.ManifestProtocol {
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

public class PlatformFileList_Serializer : IProtoSerializer<PlatformFileList>, IProtoMetaProvider {
  public static readonly PlatformFileList_Serializer Instance = new PlatformFileList_Serializer();

  public static readonly Guid MetaId_Static = new Guid("8c32d60b-0bca-3f0a-88a2-a9da3160d402");
  public static readonly byte[] MetaData_Static = new byte[]{0x08,0x02,0x12,0x2F,0x41,0x46,0x4D,0x2E,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x73,0x2E,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x2E,0x50,0x6C,0x61,0x74,0x66,0x6F,0x72,0x6D,0x46,0x69,0x6C,0x65,0x4C,0x69,0x73,0x74,0x1A,0x10,0x0B,0xD6,0x32,0x8C,0xCA,0x0B,0x0A,0x3F,0x88,0xA2,0xA9,0xDA,0x31,0x60,0xD4,0x02,0x2A,0x22,0x08,0x02,0x12,0x08,0x50,0x6C,0x61,0x74,0x66,0x6F,0x72,0x6D,0x18,0x80,0x84,0x12,0x22,0x10,0xE7,0x34,0x26,0x9C,0x19,0x49,0xFF,0x36,0xA7,0xA7,0xF6,0xCC,0xF2,0x12,0x7B,0x72,0x2A,0x75,0x08,0x04,0x12,0x05,0x46,0x69,0x6C,0x65,0x73,0x18,0xC0,0x42,0x22,0x10,0x35,0x0F,0xDA,0xC1,0x40,0x25,0x0F,0x39,0x91,0xC6,0x96,0xD9,0x66,0x53,0x28,0xD8,0x2A,0x55,0x53,0x79,0x73,0x74,0x65,0x6D,0x2E,0x43,0x6F,0x6C,0x6C,0x65,0x63,0x74,0x69,0x6F,0x6E,0x73,0x2E,0x47,0x65,0x6E,0x65,0x72,0x69,0x63,0x2E,0x4C,0x69,0x73,0x74,0x3C,0x41,0x46,0x4D,0x2E,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x73,0x2E,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x50,0x72,0x6F,0x74,0x6F,0x63,0x6F,0x6C,0x2E,0x43,0x6F,0x6E,0x74,0x61,0x69,0x6E,0x65,0x72,0x4D,0x61,0x6E,0x69,0x66,0x65,0x73,0x74,0x49,0x74,0x65,0x6D,0x3E};
  /// <summary>
  /// Lists the container item serializer along with the providers reached through it, such as
  /// FileType and ManifestItem, so metadata consumers can follow nested types.
  /// </summary>
  public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = new IProtoMetaProvider[]{ContainerManifestItem_Serializer.Instance,ManifestItem_Serializer.Instance,CALVEFEN_Protocols_Platform_MetaData.Instance,CALVEFEN_Protocols_FileType_MetaData.Instance,ProtoDateTimeSerializer.Instance,ProtoVersionCustomSerializer.Instance};

  public Guid MetaId {
    get { return MetaId_Static; }
  }

  public byte[] MetaData {
    get { return MetaData_Static; }
  }

  public IProtoMetaProvider[] ReferenceMetaProviders {
    get { return ReferenceMetaProviders_Static; }
  }

  public static byte[] Serialize_Static(PlatformFileList message) {
    if (message == null) {
      return ProtoZeroLengthByteArray.Value;
    }

    var writer = new ProtoWriter();

    // The platform enum is widened to int and zigzag-encoded. The reader narrows it back through
    // sbyte, so only values in -128..127 round-trip exactly.
    unchecked {
      writer.WriteInt32(1, (int)message.Platform, ProtoFieldEncoding.VarintZigZag);
    }
    // Each non-null file becomes its own tag-2 field. Null entries are dropped, so the decoded
    // list can be shorter and later entries shift down.
    if (message.Files != null) {
      foreach (var item in message.Files) {
        if (item == null) { continue; }
        writer.WriteBytes(2, ContainerManifestItem_Serializer.Serialize_Static(item));
      }
    }

    return writer.ToBytesBuffer();
  }

  /// <summary>
  /// Untyped entry point. A wrong type throws InvalidCastException, and null yields the zero-length
  /// result.
  /// </summary>
  public static byte[] SerializeObject_Static(object message) {
    return Serialize_Static((PlatformFileList)message);
  }

  public byte[] Serialize(PlatformFileList message) {
    return Serialize_Static(message);
  }

  byte[] IProtoSerializer.Serialize(object message) {
    return Serialize_Static((PlatformFileList)message);
  }

  /// <summary>
  /// Files is replaced with a new empty list, so a stream without tag 2 gives an empty list, not
  /// null. If tag 1 is absent, Platform keeps the constructor's value, and tags with no case are
  /// ignored.
  /// </summary>
  internal static void DeserializeFields_Static(PlatformFileList message, ProtoReader reader) {
    message.Files = new List<Protocols.ManifestProtocol.ContainerManifestItem>();
    ICollection<Protocols.ManifestProtocol.ContainerManifestItem> field2 = message.Files;

    foreach (ProtoFieldReader field in reader) {
      switch (field.Tag) {
        case 1: {
          // Narrowing through sbyte keeps the low byte as a signed value. Outside a checked
          // context, 200 becomes -56 before the cast to Platform.
          message.Platform = (Platform)(sbyte)(field.ToInt32(ProtoFieldEncoding.VarintZigZag));
          break;
        }
        case 2: {
          var bufRef = field.ToBytesRef();
          // Each tag-2 occurrence is decoded into a new item and appended, so entry order follows
          // stream order.
          field2.Add(ContainerManifestItem_Serializer.Deserialize_Static(bufRef.Buffer, bufRef.Start, bufRef.Length));
          break;
        }
      }
    }
  }

  /// <summary>
  /// A null or empty buffer returns a default list without reading fields. Otherwise start must
  /// index an existing byte and start + length must not pass the buffer's end, or
  /// ArgumentOutOfRangeException is thrown.
  /// </summary>
  public static PlatformFileList Deserialize_Static(byte[] buffer, int start, int length) {
    if (buffer == null || buffer.Length == 0) {
      return new PlatformFileList();
    }
    if (start < 0 || start >= buffer.Length) {
      throw new ArgumentOutOfRangeException("start");
    }
    if (length < 0 || start + length > buffer.Length) {
      throw new ArgumentOutOfRangeException("length");
    }

    var message = new PlatformFileList();
    var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

    return message;
  }

  public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
    return Deserialize_Static(buffer, start, length);
  }

  public PlatformFileList Deserialize(byte[] buffer, int start, int length) {
    return Deserialize_Static(buffer, start, length);
  }

  /// <summary>
  /// Routes a null buffer to the null branch, giving a default PlatformFileList instead of a
  /// failure on buffer.Length.
  /// </summary>
  public PlatformFileList Deserialize(byte[] buffer) {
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
