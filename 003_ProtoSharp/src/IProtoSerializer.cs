/*
 * Contracts for turning a message object into bytes and back, plus a typed generic form; every
 * serializer also supplies meta information through IProtoMetaProvider.
 */
using ProtoSharp.Inspection;

namespace ProtoSharp {
    public interface IProtoSerializer : IProtoMetaProvider {
        byte[] Serialize(object message);
        object Deserialize(byte[] buffer);
        object Deserialize(byte[] buffer, int start, int length);
    }

    // Static-type Generic Wrapper over IProtoSerializer
    public interface IProtoSerializer<T> : IProtoSerializer, IProtoMetaProvider {
        byte[] Serialize(T message);
        /// <summary>
        /// The new modifier hides the object-returning base overloads, so typed callers get T
        /// without a cast.
        /// </summary>
        new T Deserialize(byte[] buffer);
        new T Deserialize(byte[] buffer, int start, int length);
    }

    public interface IProtoSerializerModule {
        void Initialize();
    }
}
