/*
 * Turns protobuf-style encoded buffers into readable text, either as a raw field dump or as a
 * schema-aware view. The raw path runs DecodeBuffer over IterateBuffer, which wraps ProtoReader
 * and reports tags, wire types, offsets and bytes with no meta-data. The schema-aware path starts
 * at Inspect: the IterateInspect overloads resolve MetaMessage, enum and custom-inspector meta
 * objects through an IProtoMetaRepository, walk the buffer recursively into base and nested
 * messages, and yield InspectedItem events that InspectCore renders as indented text. The meta
 * objects themselves are written to and read from the same wire format using the tag constants
 * declared first. Custom inspectors live in a static registry filled by RegisterCustomInspectors
 * and looked up by meta id when custom-serialized fields are formatted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ProtoSharp;
using ProtoSharp.Extensions;

namespace ProtoSharp.Inspection
{
    /// <summary>
    /// Static so that it can host the Inspect extension methods on IProtoSerializer; the only
    /// mutable state is the custom-inspector registry at the end of the class.
    /// </summary>
    public static class ProtoInspector {
        /// <summary>
        /// Tags of one serialized MetaField record. SerializeMetaField always writes tags 1 to 3,
        /// which DeserializeMetaField requires, and writes 4 and 5 only when they carry a value.
        /// </summary>
        private const int MetaFieldTagTag = 1;
        private const int MetaFieldTagName = 2;
        private const int MetaFieldTagFlags = 3;
        private const int MetaFieldTagFieldMetaId = 4;
        private const int MetaFieldTagCustomCollectionName = 5;

        /// <summary>
        /// Header tags shared by every serialized meta object. Type-specific tags start at 4, so
        /// within one record they never collide with these three.
        /// </summary>
        private const int MetaObjectTagType = 1;
        private const int MetaObjectTagName = 2;
        private const int MetaObjectTagMetaId = 3;

        /// <summary>
        /// Message, enum and custom-inspector records reuse tag 4. This is unambiguous because the
        /// header's type field decides which reader interprets the rest of the record.
        /// </summary>
        private const int MetaMessageTagBaseMetaId = 4;
        private const int MetaMessageTagFields = 5;

        private const int MetaEnumTagFlags = 4;
        private const int MetaEnumTagMembers = 5;
        /// <summary>
        /// Tags inside one nested enum-member record: a single value and any number of names.
        /// </summary>
        private const int MetaEnumMemberTagValue = 1;
        private const int MetaEnumMemberTagNames = 2;

        private const int MetaCustomInspectorTagCustomMetaData = 4;

        /// <summary>
        /// Tags of a serialized MetaCollection: each item is a nested record holding a meta id and
        /// the already-serialized meta object bytes.
        /// </summary>
        private const int MetaCollectionTagItems = 1;
        private const int MetaCollectionItemTagMetaId = 1;
        private const int MetaCollectionItemTagMetaObject = 2;

        /// <summary>
        /// A field with this tag holds the encoded base-class part of a message. IterateInspect
        /// handles it before it looks the tag up in the message's own field list.
        /// </summary>
        private const int BaseMessageTag = 127;

        /// <summary>
        /// Null or empty input gives an empty string. Otherwise every byte is formatted, so { 0x01,
        /// 0xAB } becomes "0x01, 0xAB".
        /// </summary>
        internal static string BytesToString(byte[] data) {
            if (data == null || data.Length == 0)
                return string.Empty;
            String result;
            BytesToString(data, 0, data.Length, out result);
            return result;
        }
        /// <summary>
        /// Formats count bytes beginning at start and returns count, or returns 0 when data is null
        /// or empty. The loop indexes data directly, so start + count must lie within the array.
        /// </summary>
        internal static int BytesToString(byte[] data, int start, int count, out string result) {
            if (data == null || data.Length == 0) {
                result = string.Empty;
                return 0;
            }

            var builder = new StringBuilder();
            for (int i = start; i < start + count; i++) {
                // The separator goes only between items, never before the first or after the last.
                if (i > start)
                    builder.Append(", ");
                // X2 gives two upper-case hex digits, so 10 prints as 0x0A.
                builder.AppendFormat("0x{0:X2}", data[i]);
            }
            result = builder.ToString();
            return count;
        }

        #region IterateBuffer

        /// <summary>
        /// A null buffer is passed on with length 0 instead of dereferencing it here.
        /// </summary>
        public static string DecodeBuffer(byte[] buffer) {
            return DecodeBuffer(buffer, 0, buffer == null ? 0 : buffer.Length);
        }
        /// <summary>
        /// Every line is prefixed with the offset twice, in hex and then in decimal, because
        /// "{0:X4}:{0}" reuses argument 0: offset 26 prints "001A:26". Length-delimited fields show
        /// where their length prefix sits and dump the payload as a hex block. Other wire types
        /// show the raw bytes plus ProtoDecodedField's typed rendering.
        /// </summary>
        public static string DecodeBuffer(byte[] buffer, int start, int length) {
            var builder = new StringBuilder();
            // Tracks the offset just past the last value so the closing "End" line marks where
            // decoding stopped. With no fields it stays at start.
            int lastValueOffset = start;
            foreach (var field in IterateBuffer(buffer, start, length)) {
                builder.AppendFormat("{0:X4}:{0} Tag {1} - {2}\n", field.Offset, field.Tag, field.WireType);
                if (field.WireType == ProtoWireType.LengthDelimited) {
                    builder.AppendFormat("{0:X4}:{0} \tLength: {1}\n", field.LengthOffset, field.Length);
                    builder.AppendFormat("{0:X4}:{0} \tValue: ", field.ValueOffset);
                    // WriteBytes ends its own lines. Indent 8 places the hex block 16 spaces in,
                    // since each indent level is two spaces.
                    WriteBytes(builder, 8, field.Value);
                } else {
                    builder.AppendFormat("{0:X4}:{0} \tValue: {1}\n", field.ValueOffset, BytesToString(field.Value));
                    builder.AppendFormat("{0:X4}:{0} \tTyped value: {1}\n", field.ValueOffset, field.ValueString ?? string.Empty);
                }
                // The value's end is its first byte's offset plus its raw length. This is what the
                // "End" line reports after the final field.
                lastValueOffset = field.ValueOffset + field.Value.Length;
            }
            builder.AppendFormat("{0:X4}:{0} End\n", lastValueOffset);
            return builder.ToString();
        }

        /// <summary>
        /// Copies each ProtoReader field into a ProtoDecodedField with absolute offsets. Because
        /// this is an iterator, nothing runs, including the Check call, until the caller's first
        /// MoveNext.
        /// </summary>
        public static IEnumerable<ProtoDecodedField> IterateBuffer(byte[] buffer, int start, int len) {
            ProtoBufferRef.Check(buffer, start, len, 1);

            var reader = new ProtoReader(buffer, start, len);
            foreach (var field in reader) {
                var decodedField = new ProtoDecodedField();
                decodedField.Offset = field.Offset;
                decodedField.Tag = field.Tag;
                decodedField.WireType = field.WireType;
                int length, lengthSize;
                // GetRawValue returns the value bytes and reports the payload length and the size
                // of its length prefix. LengthOffset is where that prefix begins, and ValueOffset
                // skips past it. For example, DataOffset 10 with a 1-byte prefix puts the value at
                // 11.
                decodedField.Value = field.GetRawValue(out length, out lengthSize);
                decodedField.Length = length;
                decodedField.LengthOffset = field.DataOffset;
                decodedField.ValueOffset = field.DataOffset + lengthSize;
                yield return decodedField;
            }
        }

        #endregion

        #region Enum/Enum2MetaField, MetaFieldToBuffer/BufferToMetaField

        /// <summary>
        /// Maps a C# keyword type name to its CSType flag. Matching is exact and case-sensitive, so
        /// "Int32", object type names and anything unlisted return MetaFieldFlag.Default.
        /// </summary>
        internal static MetaFieldFlag NonObjectTypeToFlag(string type) {
            switch (type) {
                case "byte":
                    return MetaFieldFlag.CSTypeByte;
                case "sbyte":
                    return MetaFieldFlag.CSTypeSByte;
                case "char":
                    return MetaFieldFlag.CSTypeChar;
                case "short":
                    return MetaFieldFlag.CSTypeShort;
                case "ushort":
                    return MetaFieldFlag.CSTypeUShort;
                case "int":
                    return MetaFieldFlag.CSTypeInt;
                case "uint":
                    return MetaFieldFlag.CSTypeUInt;
                case "long":
                    return MetaFieldFlag.CSTypeLong;
                case "ulong":
                    return MetaFieldFlag.CSTypeULong;
                case "float":
                    return MetaFieldFlag.CSTypeFloat;
                case "double":
                    return MetaFieldFlag.CSTypeDouble;
                case "decimal":
                    return MetaFieldFlag.CSTypeDecimal;
                case "bool":
                    return MetaFieldFlag.CSTypeBool;
                case "string":
                    return MetaFieldFlag.CSTypeString;
                case "byte[]":
                    return MetaFieldFlag.CSTypeBytes;
            }
            return MetaFieldFlag.Default;
        }

        /// <summary>
        /// Reverse of NonObjectTypeToFlag. It returns the keyword for the type bits in flag, or
        /// null when those bits match no listed type.
        /// </summary>
        private static string FlagToNonObjectType(MetaFieldFlag flag) {
            // CSTypeBytes doubles as the mask for the type bits, so every other flag bit is
            // dropped before the switch. This works only while each CSType value's bits fall
            // inside CSTypeBytes.
            flag &= MetaFieldFlag.CSTypeBytes;
            switch (flag) {
                case MetaFieldFlag.CSTypeByte:
                    return "byte";
                case MetaFieldFlag.CSTypeSByte:
                    return "sbyte";
                case MetaFieldFlag.CSTypeChar:
                    return "char";
                case MetaFieldFlag.CSTypeShort:
                    return "short";
                case MetaFieldFlag.CSTypeUShort:
                    return "ushort";
                case MetaFieldFlag.CSTypeInt:
                    return "int";
                case MetaFieldFlag.CSTypeUInt:
                    return "uint";
                case MetaFieldFlag.CSTypeLong:
                    return "long";
                case MetaFieldFlag.CSTypeULong:
                    return "ulong";
                case MetaFieldFlag.CSTypeFloat:
                    return "float";
                case MetaFieldFlag.CSTypeDouble:
                    return "double";
                case MetaFieldFlag.CSTypeDecimal:
                    return "decimal";
                case MetaFieldFlag.CSTypeBool:
                    return "bool";
                case MetaFieldFlag.CSTypeString:
                    return "string";
                case MetaFieldFlag.CSTypeBytes:
                    return "byte[]";
            }
            return null;
        }

        #endregion

        #region Serialize/DeserializeMeta...

        /// <summary>
        /// A null field yields the shared zero-length array. Tag, name (UTF-8) and flags are always
        /// written because DeserializeMetaField throws without them.
        /// </summary>
        private static byte[] SerializeMetaField(MetaField field) {
            if (field == null)
                return ProtoZeroLengthByteArray.Value;
            var writer = new ProtoWriter();
            writer.WriteInt32(MetaFieldTagTag, field.Tag);
            writer.WriteString(MetaFieldTagName, field.Name, ProtoFieldEncoding.Utf8);
            writer.WriteInt32(MetaFieldTagFlags, (Int32)field.Flags);
            // The reference id is omitted when empty, so a reader that never sees tag 4 keeps
            // Guid.Empty.
            if (field.ReferenceMetaId != Guid.Empty) {
                writer.WriteBytes(MetaFieldTagFieldMetaId, field.ReferenceMetaId.ToByteArray());
            }
            // Written with ProtoFieldEncoding.Default, the same encoding DeserializeMetaField
            // reads it with; only the name uses Utf8.
            if (field.CustomCollectionName != null) {
                writer.WriteString(MetaFieldTagCustomCollectionName, field.CustomCollectionName, ProtoFieldEncoding.Default);
            }
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Writes the header first and then the type-specific fields. The order matters:
        /// DeserializeMetaObject dispatches to a type-specific reader as soon as it reads the meta
        /// id, and only if the type and name have already been read.
        /// </summary>
        internal static byte[] SerializeMetaObject(ProtoMetaObject metaObject) {
            if (metaObject == null)
                return ProtoZeroLengthByteArray.Value;
            var writer = new ProtoWriter();

            writer.WriteInt32(MetaObjectTagType, (Int32)metaObject.MetaObjectType);
            writer.WriteString(MetaObjectTagName, metaObject.Name);
            writer.WriteBytes(MetaObjectTagMetaId, metaObject.MetaId.ToByteArray());
            // The object is cast with 'as' according to MetaObjectType. If the declared type and
            // the runtime class disagree, a null reaches the helper and dereferencing it throws.
            switch (metaObject.MetaObjectType) {
                case ProtoMetaObjecType.Message:
                    WriteMetaMessage(writer, metaObject as MetaMessage);
                    break;
                case ProtoMetaObjecType.Enum:
                    WriteMetaEnum(writer, metaObject as ProtoMetaEnum);
                    break;
                case ProtoMetaObjecType.CustomInspector:
                    WriteMetaCustomInspector(writer, metaObject as MetaCustomInspector);
                    break;
                default:
                    // MetaObjectType None, or any value outside the three handled kinds, cannot be
                    // serialized.
                    throw new InvalidOperationException("Unknown meta object type.");
            }
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// The base id is written only when set. Each field becomes its own nested record under
        /// repeated tag 5, in the order Fields yields them.
        /// </summary>
        private static void WriteMetaMessage(ProtoWriter writer, MetaMessage metaMessage) {
            if (metaMessage.BaseMetaId != Guid.Empty) {
                writer.WriteBytes(MetaMessageTagBaseMetaId, metaMessage.BaseMetaId.ToByteArray());
            }
            foreach (var field in metaMessage.Fields) {
                writer.WriteBytes(MetaMessageTagFields, SerializeMetaField(field));
            }
        }

        /// <summary>
        /// Flags are written before any member, which is the order ReadMetaEnum sees them in.
        /// </summary>
        private static void WriteMetaEnum(ProtoWriter writer, ProtoMetaEnum metaEnum) {
            writer.WriteInt32(MetaEnumTagFlags, (Int32)metaEnum.Flags);
            foreach (var item in metaEnum.NameValues) {
                var enumWriter = new ProtoWriter();
                if (metaEnum.IsValueSigned) {
                    // NameValues keys are ulong. For signed enums the key is reinterpreted as
                    // Int64 and zig-zag encoded, so -1, 1 and -2 become 1, 2 and 3 and small
                    // negatives stay short varints.
                    enumWriter.WriteUInt64(MetaEnumMemberTagValue, ProtoVarint.EncodeZigZag((Int64)item.Key));
                } else {
                    enumWriter.WriteUInt64(MetaEnumMemberTagValue, item.Key);
                }
                // All names that share one value go into a single member record, each under the
                // repeated names tag.
                foreach (var name in item.Value) {
                    enumWriter.WriteString(MetaEnumMemberTagNames, name);
                }
                writer.WriteBytes(MetaEnumTagMembers, enumWriter.ToBytesBuffer());
            }
        }

        /// <summary>
        /// The custom meta data is stored as opaque bytes. Only the registered
        /// IProtoCustomInspector interprets it, in FormatCustomInspectorValues.
        /// </summary>
        private static void WriteMetaCustomInspector(ProtoWriter writer, MetaCustomInspector metaInspector) {
            writer.WriteBytes(MetaCustomInspectorTagCustomMetaData, metaInspector.CustomMetaData);
        }

        /// <summary>
        /// Each item's MetaData is already a serialized meta object and is copied unchanged into
        /// the nested record next to its id. A null collection yields the shared zero-length array.
        /// </summary>
        internal static byte[] SerializeMetaCollection(MetaCollection metaCollection) {
            if (metaCollection == null)
                return ProtoZeroLengthByteArray.Value;
            var rootWriter = new ProtoWriter();
            foreach (var item in metaCollection.MetaDataCollection) {
                var writer = new ProtoWriter();
                writer.WriteBytes(MetaCollectionItemTagMetaId, item.MetaId.ToByteArray());
                writer.WriteBytes(MetaCollectionItemTagMetaObject, item.MetaData);
                rootWriter.WriteBytes(MetaCollectionTagItems, writer.ToBytesBuffer());
            }
            return rootWriter.ToBytesBuffer();
        }

        /// <summary>
        /// Unknown tags are skipped, and for a repeated tag the last occurrence wins. A null buffer
        /// returns null, but a record lacking tag, name or flags throws
        /// ProtoInvalidMetaDataException.
        /// </summary>
        private static MetaField DeserializeMetaField(byte[] buffer) {
            if (buffer == null)
                return null;
            bool hasTag = false;
            bool hasName = false;
            bool hasFlags = false;
            var result = new MetaField();
            foreach (var field in new ProtoReader(buffer)) {
                switch (field.Tag) {
                    case MetaFieldTagTag:
                        result.Tag = field.ToInt32();
                        hasTag = true;
                        break;
                    case MetaFieldTagName:
                        result.Name = field.ToString(ProtoFieldEncoding.Utf8);
                        hasName = true;
                        break;
                    case MetaFieldTagFlags:
                        result.Flags = (MetaFieldFlag)field.ToInt32();
                        hasFlags = true;
                        break;
                    case MetaFieldTagFieldMetaId:
                        // new Guid(byte[]) requires exactly 16 bytes and throws ArgumentException
                        // otherwise. Guid.ToByteArray on the writing side produces 16.
                        result.ReferenceMetaId = new Guid(field.ToBytes());
                        break;
                    case MetaFieldTagCustomCollectionName:
                        result.CustomCollectionName = field.ToString(ProtoFieldEncoding.Default);
                        break;
                }
            }
            if (!hasTag || !hasName || !hasFlags) {
                throw new ProtoInvalidMetaDataException("The meta-data doesn't contain one or more required fields.");
            }
            return result;
        }

        /// <summary>
        /// Reads the header fields and hands the same reader to the matching type-specific reader
        /// once type, name and meta id are all known. Those readers switch only on their own tags,
        /// so header tags they meet are ignored.
        /// </summary>
        internal static ProtoMetaObject DeserializeMetaObject(byte[] buffer, int start, int length) {
            // Unlike in IterateBuffer, this check runs at once because this method is not an
            // iterator.
            ProtoBufferRef.Check(buffer, start, length, 1);
            var metaObjectType = ProtoMetaObjecType.None;
            string name = null;
            Guid metaId = Guid.Empty;
            var reader = new ProtoReader(buffer, start, length);
            foreach (var field in reader) {
                switch (field.Tag) {
                    case MetaObjectTagType:
                        metaObjectType = (ProtoMetaObjecType)field.ToInt32();
                        break;
                    case MetaObjectTagName:
                        name = field.ToString(ProtoFieldEncoding.Default);
                        break;
                    case MetaObjectTagMetaId:
                        metaId = new Guid(field.ToBytes());
                        // Dispatch is tried only when the meta id tag arrives. If the id comes
                        // before the type or a non-empty name, no later header field retries it,
                        // and the method falls through to the final throw.
                        if (metaObjectType != ProtoMetaObjecType.None &&
                            !string.IsNullOrEmpty(name)) {

                            switch (metaObjectType) {
                                case ProtoMetaObjecType.Message:
                                    return ReadMetaMessage(reader, name, metaId);
                                case ProtoMetaObjecType.Enum:
                                    return ReadMetaEnum(reader, name, metaId);
                                case ProtoMetaObjecType.CustomInspector:
                                    return ReadMetaCustomInspector(reader, name, metaId);
                                default:
                                    throw new InvalidOperationException("Unknown meta object type.");
                            }
                        }
                        break;
                }
            }
            // Reached when the buffer ends without a successful dispatch, including an empty
            // record or one with an empty name.
            throw new InvalidOperationException("Unknown message object.");
        }

        /// <summary>
        /// The base id is optional. Each tag-5 record is decoded by DeserializeMetaField and added
        /// in wire order, and an incomplete field record makes the whole call throw.
        /// </summary>
        private static MetaMessage ReadMetaMessage(ProtoReader reader, string name, Guid metaId) {
            var result = new MetaMessage() { Name = name, MetaId = metaId };
            foreach (var field in reader) {
                switch (field.Tag) {
                    case MetaMessageTagBaseMetaId:
                        result.BaseMetaId = new Guid(field.ToBytes());
                        break;
                    case MetaMessageTagFields:
                        result.AddField(DeserializeMetaField(field.ToBytes()));
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Members are nested records. The value defaults to 0 until its tag is read, and a member
        /// lacking either a value or at least one name is dropped without error.
        /// </summary>
        private static ProtoMetaEnum ReadMetaEnum(ProtoReader reader, string name, Guid metaId) {
            var result = new ProtoMetaEnum() { Name = name, MetaId = metaId };
            foreach (var field in reader) {
                switch (field.Tag) {
                    case MetaEnumTagFlags:
                        result.Flags = (MetaEnumFlag)field.ToInt32();
                        break;
                    case MetaEnumTagMembers:
                        ulong value = 0;
                        bool hasValue = false;
                        var strings = new List<string>();
                        foreach (var memeber in new ProtoReader(field.ToBytes())) {
                            switch (memeber.Tag) {
                                case MetaEnumMemberTagValue:
                                    // IsValueSigned is read as each member is decoded, so whatever
                                    // it depends on must already be set; WriteMetaEnum writes the
                                    // flags before any member. Casting the decoded Int64 to UInt64
                                    // keeps its bits, so -1 is stored as UInt64.MaxValue, matching
                                    // the cast WriteMetaEnum made.
                                    if (result.IsValueSigned) {
                                        value = (UInt64)ProtoVarint.DecodeZigZag(memeber.ToUInt64());
                                    } else {
                                        value = memeber.ToUInt64();
                                    }
                                    hasValue = true;
                                    break;
                                case MetaEnumMemberTagNames:
                                    strings.Add(memeber.ToString(ProtoFieldEncoding.Default));
                                    break;
                            }
                        }
                        // Every name is registered against the same value, which is how aliases
                        // sharing one numeric value come back.
                        if (hasValue && strings.Count > 0) {
                            foreach (var n in strings) {
                                result.AddNameValue(n, value);
                            }
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Only the custom meta data tag is read, and if it repeats the last copy wins.
        /// </summary>
        private static MetaCustomInspector ReadMetaCustomInspector(ProtoReader reader, string name, Guid metaId) {
            var result = new MetaCustomInspector() { Name = name, MetaId = metaId };
            foreach (var field in reader) {
                switch (field.Tag) {
                    case MetaCustomInspectorTagCustomMetaData:
                        result.CustomMetaData = field.ToBytes();
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Each item record needs both a non-empty meta id and data. An item missing either is
        /// skipped, and top-level tags other than items are ignored.
        /// </summary>
        internal static MetaCollection DeserializeMetaCollection(byte[] buffer, int start, int length) {
            ProtoBufferRef.Check(buffer, start, length, 1);
            var result = new MetaCollection();
            foreach (var field in new ProtoReader(buffer, start, length)) {
                if (field.Tag == MetaCollectionTagItems) {
                    Guid metaId = Guid.Empty;
                    byte[] metaData = null;
                    foreach (var metaField in new ProtoReader(field.ToBytes())) {
                        switch (metaField.Tag) {
                            case MetaCollectionItemTagMetaId:
                                metaId = new Guid(metaField.ToBytes());
                                break;
                            case MetaCollectionItemTagMetaObject:
                                metaData = metaField.ToBytes();
                                break;
                        }
                    }
                    if (metaId != Guid.Empty && metaData != null) {
                        result.Add(metaId, metaData);
                    }
                }
            }
            return result;
        }

        #endregion

        #region Inspect

        /// <summary>
        /// Yields events for one message level. A null buffer or zero length produces a single
        /// InspectedEmptyMessage; otherwise it yields InspectedMessage, then events for each field
        /// (recursing into base and nested messages), then InspectedMessageEnd. The recursion nests
        /// matching start/end pairs, which InspectCore relies on for indentation.
        /// </summary>
        private static IEnumerable<InspectedItem> IterateInspect(byte[] buffer, int start, int length, IProtoMetaRepository repository, MetaMessage topMetaMessage, MetaMessage currentMetaMessage) {
            if (buffer != null && length > 0) {
                // Running per-tag counters for unpacked repeated fields. They are local to this
                // call, so a base or nested message numbers its own elements from 0.
                var repeatedTagIndexes = new Dictionary<int, int>();
                var buffers = new List<ProtoDecodedField>();
                yield return new InspectedMessage(currentMetaMessage);
                foreach (var field in IterateBuffer(buffer, start, length)) {
                    switch (field.Tag) {
                        case BaseMessageTag:
                            // A base part needs a BaseMetaId on the current message; without one
                            // the bytes are reported as an undefined base. If the id does not
                            // resolve to a MetaMessage in the repository, a BaseNotFound error is
                            // yielded instead.
                            if (currentMetaMessage.BaseMetaId != Guid.Empty) {
                                var baseMetaMessage = repository.FindMetaObject(currentMetaMessage.BaseMetaId) as MetaMessage;
                                if (baseMetaMessage != null) {
                                    // The base event is yielded before the recursion so
                                    // InspectCore can print the base name and let the nested block
                                    // continue on that line. The recursive call handles the base's
                                    // own tag 127, so chains of bases unfold.
                                    yield return new InspectedBaseMessage(baseMetaMessage, field);

                                    foreach (var item in IterateInspect(field.Value, 0, field.Value.Length, repository, topMetaMessage, baseMetaMessage)) {
                                        yield return item;
                                    }

                                } else {
                                    yield return new InspectedErrorBaseNotFound(currentMetaMessage.BaseMetaId, field);
                                }
                            } else {
                                yield return new InspectedErrorUndefinedBase(field);
                            }
                            break;
                        default: {
                                // The indexer gives null for a tag the message does not define.
                                // The continue then moves on to the next buffer field, since it
                                // applies to the enclosing foreach and not to the switch.
                                var metaField = currentMetaMessage[field.Tag];
                                if (metaField == null) {
                                    yield return new InspectedErrorUndefinedField(field);
                                    continue;
                                }
                                ProtoMetaObject refMetaObject = null;
                                // The reference is resolved by kind: custom-serialized objects to
                                // a MetaCustomInspector, other objects to a MetaMessage, enums to
                                // a ProtoMetaEnum. Because 'as' is used, a meta object of the
                                // wrong kind also leaves refMetaObject null.
                                if (metaField.ProtoType == ProtoFieldType.Object) {
                                    if (metaField.IsCustomSerializing) {
                                        refMetaObject = repository.FindMetaObject(metaField.ReferenceMetaId) as MetaCustomInspector;
                                    } else {
                                        refMetaObject = repository.FindMetaObject(metaField.ReferenceMetaId) as MetaMessage;
                                    }
                                } else if (metaField.IsEnum) {
                                    refMetaObject = repository.FindMetaObject(metaField.ReferenceMetaId) as ProtoMetaEnum;
                                }
                                // Unpacked repeated elements arrive as separate fields with the
                                // same tag and each gets the next index. Three tag-3 entries
                                // become #0, #1 and #2. Packed fields arrive as one payload and
                                // take the non-indexed branch.
                                if (metaField.IsRepeated && !metaField.IsPacked) {
                                    int index = -1;
                                    if (!repeatedTagIndexes.TryGetValue(field.Tag, out index)) {
                                        index = 0;
                                    } else {
                                        index++;
                                    }
                                    repeatedTagIndexes[field.Tag] = index;

                                    // An object or enum field whose reference could not be
                                    // resolved becomes a FieldNotFound error carrying the index,
                                    // and nothing is recursed into.
                                    if (metaField.ProtoType == ProtoFieldType.Object ||
                                        metaField.IsEnum) {
                                        if (refMetaObject == null) {
                                            yield return new InspectedErrorFieldNotFound(metaField, field, index, metaField.ReferenceMetaId);
                                            continue;
                                        }
                                    }
                                    yield return new InspectedField(metaField, field, index, refMetaObject);
                                } else {
                                    if (metaField.ProtoType == ProtoFieldType.Object ||
                                        metaField.IsEnum) {
                                        if (refMetaObject == null) {
                                            yield return new InspectedErrorFieldNotFound(metaField, field, metaField.ReferenceMetaId);
                                            continue;
                                        }
                                    }
                                    yield return new InspectedField(metaField, field, refMetaObject);
                                }

                                // Only ordinary nested messages are walked recursively with their
                                // own meta. Custom-serialized payloads stay opaque here and are
                                // formatted later by the custom inspector.
                                if (metaField.ProtoType == ProtoFieldType.Object &&
                                    !metaField.IsCustomSerializing &&
                                    refMetaObject != null) {
                                    foreach (var item in IterateInspect(field.Value, 0, field.Value.Length, repository, topMetaMessage, refMetaObject as MetaMessage)) {
                                        yield return item;
                                    }
                                }
                            }
                            break;
                    }
                }

                // Closes the InspectedMessage yielded at the start of this level.
                yield return new InspectedMessageEnd(currentMetaMessage);
            } else {
                yield return new InspectedEmptyMessage(currentMetaMessage);
            }
        }


        /// <summary>
        /// Entry point for the event stream. With no repository, or an id that does not resolve to
        /// a MetaMessage, it yields one MessageNotFound error carrying the raw span, and nothing
        /// else.
        /// </summary>
        private static IEnumerable<InspectedItem> IterateInspect(byte[] buffer, int start, int length, IProtoMetaRepository repository, Guid metaId) {
            if (repository != null) {
                var metaMessage = repository.FindMetaObject(metaId) as MetaMessage;
                if (metaMessage != null) {
                    foreach (var item in IterateInspect(buffer, start, length, repository, metaMessage, metaMessage)) {
                        yield return item;
                    }
                } else {
                    yield return new InspectedErrorMessageNotFound(metaId, buffer, start, length);
                }
            } else {
                yield return new InspectedErrorMessageNotFound(metaId, buffer, start, length);
            }
        }

        /// <summary>
        /// Renders the event stream as text. indent counts nesting levels and becomes two spaces
        /// each in Write. skipIndent is set after a label such as "child : Child = " is written
        /// without a newline, so the next Message or EmptyMessage event finishes that line instead
        /// of printing the message name on a new one.
        /// </summary>
        internal static string InspectCore(byte[] buffer, int start, int length, IProtoMetaRepository repository, Guid metaId) {
            var builder = new StringBuilder();
            int indent = 0;
            bool skipIndent = false;
            foreach (var item in IterateInspect(buffer, start, length, repository, metaId)) {
                switch (item.ItemType) {
                    case InspectedItemType.Error:
                        var error = item as InspectedError;
                        switch (error.ErrorType) {
                            case InspectedErrorType.UnexpectedBase:
                                // Error events other than FieldNotFound print a short label
                                // followed by the raw bytes as a hex block.
                                Write(builder, indent, "(base)<undefined> = ");
                                WriteBytes(builder, indent, error.DecodedField.Value);
                                break;
                            case InspectedErrorType.BaseNotFound:
                                Write(builder, indent, "(base)'{0}' = ", (error as InspectedErrorBaseNotFound).BaseId);
                                WriteBytes(builder, indent, error.DecodedField.Value);
                                break;
                            case InspectedErrorType.UndefinedField:
                                Write(builder, indent, "(field){0} = ", error.DecodedField.Tag);
                                WriteBytes(builder, indent, error.DecodedField.Value);
                                break;
                            case InspectedErrorType.FieldNotFound:
                                var notFoundField = error as InspectedErrorFieldNotFound;
                                // A field whose reference was not found still gets its usual
                                // header line. The value then shows the decoded field's string
                                // form, or "{}" when the payload is empty.
                                if (notFoundField.MetaField.IsRepeated) {
                                    WriteLine(builder, indent, "[{0}, repeated, {1}]", notFoundField.MetaField.Tag, notFoundField.MetaField.ProtoEncoding);
                                    WriteLine(builder, indent, "{0}[#{2}] : {1} = {3}", notFoundField.MetaField.Name, notFoundField.FieldMetaId, notFoundField.ArrayIndex, notFoundField.DecodedField.Value.Length == 0 ? "{}" : notFoundField.DecodedField.ValueString);
                                } else {
                                    WriteLine(builder, indent, "[{0}, {1}, {2}]", notFoundField.MetaField.Tag, notFoundField.MetaField.ProtoRule == ProtoFieldRule.Required ? "required" : "optional", notFoundField.MetaField.ProtoEncoding);
                                    WriteLine(builder, indent, "{0} : {1} = {2}", notFoundField.MetaField.Name, notFoundField.FieldMetaId, notFoundField.DecodedField.Value.Length == 0 ? "{}" : notFoundField.DecodedField.ValueString);
                                }
                                break;
                            case InspectedErrorType.MessageNotFound:
                                Write(builder, indent, "(message)'{0}' = ", (error as InspectedErrorMessageNotFound).MetaId);
                                WriteBytes(builder, indent, (error as InspectedErrorMessageNotFound).Buffer);
                                break;
                        }
                        break;
                    case InspectedItemType.Message:
                        // After a label the message name is not repeated, so the label line is
                        // only ended. For example, "child : Child = " followed by a Message event
                        // becomes that line, then "{" on its own line, and indent goes up one.
                        if (!skipIndent) {
                            WriteLine(builder, indent, (item as InspectedMessage).MetaMessage.Name);
                        } else {
                            WriteLine(builder, "");
                        }
                        WriteLine(builder, indent, "{");
                        skipIndent = false;
                        indent++;
                        break;
                    case InspectedItemType.MessageEnd:
                        // Paired with the increment above, so the closing brace lines up with its
                        // opening one.
                        indent--;
                        WriteLine(builder, indent, "}");
                        break;
                    case InspectedItemType.EmptyMessage:
                        // After a label, "{}" completes the label's line, giving "child : Child =
                        // {}". Otherwise the message name and "{}" each take their own line.
                        if (!skipIndent) {
                            WriteLine(builder, indent, (item as InspectedEmptyMessage).MetaMessage.Name);
                            WriteLine(builder, indent, "{}");
                        } else {
                            WriteLine(builder, "{}");
                        }
                        skipIndent = false;
                        break;
                    case InspectedItemType.Base:
                        // The base name is written without a newline and skipIndent is set. The
                        // recursion always starts with a Message or EmptyMessage event, which then
                        // finishes this line.
                        Write(builder, indent, "{0}", (item as InspectedBaseMessage).BaseMetaMessage.Name);
                        skipIndent = true;
                        break;
                    case InspectedItemType.Field:
                        var field = item as InspectedField;
                        // Every repeated field gets a header line "[tag, repeated, encoding]"
                        // before its value line.
                        if (field.MetaField.IsRepeated) {
                            WriteLine(builder, indent, "[{0}, repeated, {1}]", field.MetaField.Tag, field.MetaField.ProtoEncoding);

                            // A packed payload holds several items. FormatValue splits it and
                            // reports how many it read in count.
                            if (field.MetaField.IsPacked) {
                                int count = 0;
                                var value = FormatValue(field, out count);
                                if (field.MetaField.IsCustomCollection) {
                                    if (!field.MetaField.IsCustomSerializing) {
                                        // "{{{3}}}" yields a literal brace, the value, then a
                                        // closing brace. For name "ids", collection name "IdList",
                                        // count 3 and value "1, 2, 3", the output is "ids[3] :
                                        // IdList = {1, 2, 3}".
                                        WriteLine(builder, indent, "{0}[{2}] : {1} = {{{3}}}", field.MetaField.Name, field.MetaField.CustomCollectionName, count, value);
                                    } else {
                                        // Count() enumerates the lazy sequence and the foreach
                                        // enumerates it again, so the custom inspector runs over
                                        // the payload twice. count comes from the strings
                                        // produced, not from FormatValue.
                                        var values = FormatCustomInspectorValues(field);
                                        count = values.Count();
                                        WriteLine(builder, indent, "{0}[{2}] : {1} = ", field.MetaField.Name, field.MetaField.CustomCollectionName, count);
                                        int index = 0;
                                        WriteLine(builder, indent, "{");
                                        foreach (var item2 in values) {
                                            // Every item but the last gets a trailing comma, so
                                            // the block reads like an initializer list.
                                            if (index == count - 1) {
                                                WriteLine(builder, indent + 1, item2);
                                            } else {
                                                WriteLine(builder, indent + 1, "{0},", item2);
                                            }
                                            index++;
                                        }
                                        WriteLine(builder, indent, "}");
                                    }
                                } else if (field.MetaField.IsEnum) {
                                    // For enums the type shown is the enum meta object's name
                                    // followed by [].
                                    WriteLine(builder, indent, "{0}[{2}] : {1}[] = {{{3}}}", field.MetaField.Name, field.ReferenceMetaObject.Name, count, value);
                                } else if (field.MetaField.IsCustomSerializing) {
                                    var values = FormatCustomInspectorValues(field);
                                    count = values.Count();
                                    if (field.MetaField.IsCustomCollection) {
                                        WriteLine(builder, indent, "{0}[{2}] : {1} = ", field.MetaField.Name, field.MetaField.CustomCollectionName, count);
                                    } else {
                                        WriteLine(builder, indent, "{0}[{2}] : {1}[] = ", field.MetaField.Name, field.ReferenceMetaObject.Name, count);
                                    }
                                    int index = 0;
                                    WriteLine(builder, indent, "{");
                                    foreach (var item2 in values) {
                                        if (index == count - 1) {
                                            WriteLine(builder, indent + 1, item2);
                                        } else {
                                            WriteLine(builder, indent + 1, "{0},", item2);
                                        }
                                        index++;
                                    }
                                    WriteLine(builder, indent, "}");
                                } else {
                                    // Plain scalars use the C# keyword recovered from the field
                                    // flags as the element type.
                                    WriteLine(builder, indent, "{0}[{2}] : {1}[] = {{{3}}}", field.MetaField.Name, FlagToNonObjectType(field.MetaField.Flags), count, value);
                                }
                            } else {
                                // Unpacked repeated elements print one line each, tagged with
                                // their #index from IterateInspect.
                                switch (field.MetaField.ProtoType) {
                                    case ProtoFieldType.Object:
                                        if (field.MetaField.IsCustomSerializing) {
                                            if (field.MetaField.IsCustomCollection) {
                                                WriteLine(builder, indent, "{0}[#{2}] : {1} = {3}", field.MetaField.Name, field.MetaField.CustomCollectionName, field.ArrayIndex, FormatCustomInspectorValue(field));
                                            } else {
                                                WriteLine(builder, indent, "{0}[#{2}] : {1}[] = {3}", field.MetaField.Name, field.ReferenceMetaObject.Name, field.ArrayIndex, FormatCustomInspectorValue(field));
                                            }
                                        } else {
                                            // A nested message element only gets a label here.
                                            // skipIndent lets the Message event that follows from
                                            // the recursion open its brace block on the next line.
                                            if (field.MetaField.IsCustomCollection) {
                                                Write(builder, indent, "{0}[#{2}] : {1} = ", field.MetaField.Name, field.MetaField.CustomCollectionName, field.ArrayIndex);
                                            } else {
                                                Write(builder, indent, "{0}[#{2}] : {1}[] = ", field.MetaField.Name, field.ReferenceMetaObject.Name, field.ArrayIndex);
                                            }
                                            skipIndent = true;
                                        }
                                        break;
                                    default:
                                        if (field.MetaField.IsCustomCollection) {
                                            WriteLine(builder, indent, "{0}[#{2}] : {1} = {3}", field.MetaField.Name, field.MetaField.CustomCollectionName, field.ArrayIndex, FormatValue(field));
                                        } else if (field.MetaField.IsEnum) {
                                            WriteLine(builder, indent, "{0}[#{2}] : {1}[] = {3}", field.MetaField.Name, field.ReferenceMetaObject.Name, field.ArrayIndex, FormatValue(field));
                                        } else {
                                            WriteLine(builder, indent, "{0}[#{2}] : {1}[] = {3}", field.MetaField.Name, FlagToNonObjectType(field.MetaField.Flags), field.ArrayIndex, FormatValue(field));
                                        }
                                        break;
                                }
                            }

                        } else {
                            // Any rule other than Required is shown as "optional".
                            WriteLine(builder, indent, "[{0}, {1}, {2}]", field.MetaField.Tag, field.MetaField.ProtoRule == ProtoFieldRule.Required ? "required" : "optional", field.MetaField.ProtoEncoding);

                            switch (field.MetaField.ProtoType) {
                                case ProtoFieldType.Object:
                                    if (field.MetaField.IsCustomSerializing) {
                                        WriteLine(builder, indent, "{0} : {1} = {2}", field.MetaField.Name, field.ReferenceMetaObject.Name, FormatCustomInspectorValue(field));
                                    } else {
                                        // As with repeated elements, the label waits for the
                                        // nested message's events to supply the body.
                                        Write(builder, indent, "{0} : {1} = ", field.MetaField.Name, field.ReferenceMetaObject.Name);
                                        skipIndent = true;
                                    }
                                    break;
                                case ProtoFieldType.Bytes:
                                    // Byte fields print as a hex block via WriteBytes rather than
                                    // as a formatted value.
                                    Write(builder, indent, "{0} : {1} = ", field.MetaField.Name, FlagToNonObjectType(field.MetaField.Flags));
                                    WriteBytes(builder, indent, field.DecodedField.Value);
                                    break;
                                default:
                                    if (field.MetaField.IsEnum) {
                                        WriteLine(builder, indent, "{0} : {1} = {2}", field.MetaField.Name, field.ReferenceMetaObject.Name, FormatValue(field));
                                    } else {
                                        WriteLine(builder, indent, "{0} : {1} = {2}", field.MetaField.Name, FlagToNonObjectType(field.MetaField.Flags), FormatValue(field));
                                    }
                                    break;
                            }
                        }

                        break;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Any exception during rendering, including bad meta-data or a malformed buffer, becomes
        /// an "Inspection error: " line with the exception text, so this overload never throws.
        /// </summary>
        internal static string Inspect(byte[] buffer, int start, int length, IProtoMetaRepository repository, Guid metaId) {
            try {
                return InspectCore(buffer, start, length, repository, metaId);
            } catch (Exception ex) {
                return string.Format(CultureInfo.InvariantCulture, "Inspection error: {0}", ex.ToString());
            }
        }
        /// <summary>
        /// A null buffer returns an empty string without consulting the repository.
        /// </summary>
        internal static string Inspect(byte[] buffer, IProtoMetaRepository repository, Guid metaId) {
            if (buffer == null)
                return string.Empty;
            try {
                return InspectCore(buffer, 0, buffer.Length, repository, metaId);
            } catch (Exception ex) {
                return string.Format(CultureInfo.InvariantCulture, "Inspection error: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Builds meta-data from the serializer and resolves against it, or against the cache when
        /// one is given. In that case every meta item from the serializer is first added to the
        /// cache, so the cache gains entries on each call. Only a null serializer throws;
        /// everything else goes through the catching Inspect.
        /// </summary>
        public static string Inspect(this IProtoSerializer serializer, byte[] buffer, int start, int length, ProtoMetaCache cache = null) {
            if (serializer == null)
                throw new ArgumentNullException("serializer");
            var metaCollection = new MetaCollection(serializer);
            IProtoMetaRepository repository = metaCollection;
            if (cache != null) {
                repository = cache;
                foreach (var metaItem in metaCollection.MetaDataCollection) {
                    cache.Add(metaItem, false);
                }
            }
            return Inspect(buffer, start, length, repository, serializer.MetaId);
        }
        public static string Inspect(this IProtoSerializer serializer, byte[] buffer, ProtoMetaCache cache = null) {
            // A null buffer becomes length 0. When the serializer's message meta is found, that
            // yields the message name followed by "{}".
            return Inspect(serializer, buffer, 0, buffer == null ? 0 : buffer.Length, cache);
        }

        private static void ValidBufferSize(byte[] buffer, int start, int count, int expectedCount) {
            // Passes expectedCount straight through as Check's last argument.
            ProtoBufferRef.Check(buffer, start, count, expectedCount);
        }
        /// <summary>
        /// An empty or null buffer finishes the current line with "{}". Otherwise the line is ended
        /// and the bytes follow in a brace block, eight per line, one level deeper.
        /// </summary>
        private static void WriteBytes(StringBuilder builder, int indent, byte[] buffer) {
            if (buffer == null || buffer.Length == 0) {
                builder.Append("{}");
                builder.AppendLine();
                return;
            }
            builder.AppendLine();
            WriteLine(builder, indent, "{");
            foreach (var line in ConvertHexString(buffer)) {
                WriteLine(builder, indent + 1, line);
            }
            WriteLine(builder, indent, "}");
        }
        /// <summary>
        /// Each line holds up to bytesPerLine bytes. Every byte except the very last in data gets
        /// ", ", so full lines end with a trailing separator. For example, 10 bytes give a first
        /// line of eight entries ending in ", " and a second line of two.
        /// </summary>
        private static IEnumerable<string> ConvertHexString(byte[] data, int bytesPerLine = 8) {
            if (data != null) {
                for (int index = 0; index < data.Length; index += bytesPerLine) {
                    var builder = new StringBuilder();
                    for (int offset = 0; offset < bytesPerLine && index + offset < data.Length; offset++) {
                        if (index + offset < data.Length - 1) {
                            builder.AppendFormat("0x{0:X2}, ", data[index + offset]);
                        } else {
                            builder.AppendFormat("0x{0:X2}", data[index + offset]);
                        }
                    }
                    yield return builder.ToString();
                }
            }
        }

        /// <summary>
        /// Reads one integer at start using the field's encoding and returns the bytes consumed,
        /// with the matching enum names in result. Field types other than the four integer kinds
        /// keep the -5 sentinel, giving a null result and a negative size that ends the packed loop
        /// in FormatValue.
        /// </summary>
        private static int FormatSingleEnum(ProtoFieldType fieldType, ProtoFieldEncoding fieldEncoding, ProtoMetaEnum metaEnum, ProtoDecodedField decodedField, int start, out string result) {
            object value = null;
            int count = -5;
            switch (fieldType) {
                case ProtoFieldType.Int32:
                    int iv;
                    count = decodedField.AsInt32(fieldEncoding, out iv, start);
                    value = iv;
                    break;
                case ProtoFieldType.UInt32:
                    uint uv;
                    count = decodedField.AsUInt32(fieldEncoding, out uv, start);
                    value = uv;
                    break;
                case ProtoFieldType.Int64:
                    long lv;
                    count = decodedField.AsInt64(fieldEncoding, out lv, start);
                    value = lv;
                    break;
                case ProtoFieldType.UInt64:
                    ulong luv;
                    count = decodedField.AsUInt64(fieldEncoding, out luv, start);
                    value = luv;
                    break;
            }
            if (count > 0 && value != null) {
                ulong ev = 0;
                if (metaEnum.IsValueSigned) {
                    // Signed values pass through Convert.ToInt32, so an Int64 outside the Int32
                    // range throws OverflowException, which Inspect turns into its error text. A
                    // negative int is sign-extended by the cast, so -1 becomes UInt64.MaxValue,
                    // the same key ReadMetaEnum stores.
                    ev = (UInt64)Convert.ToInt32(value);
                } else {
                    ev = Convert.ToUInt64(value);
                }

                var builder = new StringBuilder();
                // Names come from the enum's lookup for that value: " | " joins combinable flag
                // parts, " || " joins aliases. A value with no names gives an empty string.
                foreach (var ename in metaEnum[ev]) {
                    if (builder.Length != 0) {
                        if (metaEnum.IsValueCombinable) {
                            builder.Append(" | ");
                        } else {
                            builder.Append(" || ");
                        }
                    }
                    builder.Append(ename);
                }
                result = builder.ToString();
            } else {
                result = null;
            }
            return count;
        }

        private static string FormatValue(InspectedField field) {
            int count;
            return FormatValue(field, out count);
        }
        /// <summary>
        /// Packed payloads are decoded item by item from offset 0, each read returning its size.
        /// For a varint payload 03 8E 02 this reads 3 (1 byte), then 270 (2 bytes), giving "3, 270"
        /// and count 2. Non-packed fields are read once at offset 0 and always report count 1.
        /// </summary>
        private static string FormatValue(InspectedField field, out int count) {
            if (field.MetaField.IsRepeated && field.MetaField.IsPacked) {
                var builder = new StringBuilder();
                string itemValue;
                int start = 0;
                int length = field.DecodedField.Value.Length;
                count = 0;
                while (length > 0) {
                    int size = 0;
                    if (field.MetaField.IsEnum) {
                        size = FormatSingleEnum(field.MetaField.ProtoType, field.MetaField.ProtoEncoding, field.ReferenceMetaObject as ProtoMetaEnum, field.DecodedField, start, out itemValue);
                    } else {
                        size = field.DecodedField.ToString(field.MetaField.ProtoType, field.MetaField.ProtoEncoding, start, out itemValue);
                    }
                    // Each item is appended before its size is checked, so a read that fails still
                    // adds a separator and whatever itemValue holds. Only items with a positive
                    // size are counted.
                    if (builder.Length != 0) {
                        builder.Append(", ");
                    }
                    builder.Append(itemValue);
                    if (size <= 0)
                        break;
                    start += size;
                    length -= size;
                    count++;
                }
                return builder.ToString();
            } else {
                string value;
                if (field.MetaField.IsEnum) {
                    FormatSingleEnum(field.MetaField.ProtoType, field.MetaField.ProtoEncoding, field.ReferenceMetaObject as ProtoMetaEnum, field.DecodedField, 0, out value);
                } else {
                    field.DecodedField.ToString(field.MetaField.ProtoType, field.MetaField.ProtoEncoding, 0, out value);
                }
                count = 1;
                return value;
            }
        }
        private static string FormatUnknownField(ProtoDecodedField field) {
            return BytesToString(field.Value);
        }

        /// <summary>
        /// Returns the custom inspector's first string, or null when it produced none.
        /// </summary>
        private static string FormatCustomInspectorValue(InspectedField field) {
            return FormatCustomInspectorValues(field).FirstOrDefault();
        }
        /// <summary>
        /// Finds the registered inspector for the reference meta id and feeds it the custom meta
        /// data plus the rest of the payload until it is used up. Each call returns the bytes it
        /// consumed; 0 stops after its string is yielded, and an exception stops without one. With
        /// no registered inspector a single "(custom)" is yielded.
        /// </summary>
        private static IEnumerable<string> FormatCustomInspectorValues(InspectedField field) {
            var inspector = field.ReferenceMetaObject as MetaCustomInspector;
            var metaId = inspector.MetaId;
            var customInspector = FindCustomInspector(metaId);
            if (customInspector != null) {
                int start = 0;
                int length = field.DecodedField.Value.Length;
                while (length > 0) {
                    int size = 0;
                    string result;
                    try {
                        size = customInspector.Inspect(
                            new ProtoBufferRef(inspector.CustomMetaData),
                            new ProtoBufferRef(field.DecodedField.Value, start, length),
                            out result);
                    } catch {
                        // C# does not allow yield return inside a try block that has a catch
                        // clause, so the result is captured here and yielded after the block.
                        break;
                    }
                    yield return result;
                    if (size == 0)
                        break;
                    length -= size;
                    start += size;
                }
            } else {
                yield return "(custom)";
            }
        }

        /// <summary>
        /// Indents two spaces per level. Without args the text is appended literally, which is why
        /// lone "{", "}" and "{}" can be passed; with args, literal braces must be doubled.
        /// </summary>
        private static void Write(StringBuilder builder, int indent, string text, params object[] args) {
            builder.Append(new string(' ', indent * 2));
            if (args.Length == 0) {
                builder.Append(text);
            } else {
                builder.AppendFormat(text, args);
            }
        }
        /// <summary>
        /// Used to end a line already begun by a label, so it adds no indentation.
        /// </summary>
        private static void WriteLine(StringBuilder builder, string text, params object[] args) {
            if (args.Length == 0) {
                builder.Append(text);
            } else {
                builder.AppendFormat(text, args);
            }
            builder.AppendLine();
        }
        private static void WriteLine(StringBuilder builder, int indent, string text, params object[] args) {
            Write(builder, indent, text, args);
            builder.AppendLine();
        }

        #endregion

        #region ProtoCustomInspector Support

        /// <summary>
        /// Process-wide registry shared by every inspection. The first inspector registered for a
        /// meta id is kept.
        /// </summary>
        private static Dictionary<Guid, IProtoCustomInspector> _customInspectors = new Dictionary<Guid, IProtoCustomInspector>();

        /// <summary>
        /// Collects custom-serializer information from the assembly, then registers each non-null
        /// inspector under its meta provider's id. Ids already present are skipped, so registering
        /// the same assembly again changes nothing.
        /// </summary>
        internal static void RegisterCustomInspectors(Assembly assembly) {
            var infoTable = new Dictionary<Type, CustomSerializerInfo>();
            CustomSerializerInfo.LoadCustomSerializers<CustomSerializerInfo>(
                assembly,
                infoTable,
                (mt, st) => new CustomSerializerInfo(mt, st)
            );
            foreach (var info in infoTable.Values) {
                var metaId = info.MetaProvider.MetaId;
                var inspector = info.CustomInspector;
                if (inspector != null &&
                    !_customInspectors.ContainsKey(metaId)) {
                    _customInspectors.Add(metaId, inspector);
                }
            }
        }

        /// <summary>
        /// Returns null when no inspector is registered, which FormatCustomInspectorValues renders
        /// as "(custom)".
        /// </summary>
        private static IProtoCustomInspector FindCustomInspector(Guid metaId) {
            IProtoCustomInspector result;
            if (_customInspectors.TryGetValue(metaId, out result)) {
                return result;
            }
            return null;
        }

        #endregion
    }
}
