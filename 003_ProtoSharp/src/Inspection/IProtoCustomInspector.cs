/*
 * Contract for inspecting a data buffer against its meta data buffer.
 */
namespace ProtoSharp.Inspection {
    public interface IProtoCustomInspector {
        int Inspect(ProtoBufferRef metaData, ProtoBufferRef data, out string result);
    }
}
