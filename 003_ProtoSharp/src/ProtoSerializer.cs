using ProtoSharp.Inspection;
using System;

namespace ProtoSharp
{
    /// <summary>
    /// Per-type registry. Each closed generic type ProtoSerializer&lt;T&gt; has its own static
    /// _instance, so every message type is registered separately.
    /// </summary>
    public class ProtoSerializer<T>
    {
        private static IProtoSerializer<T> _instance;

        /// <summary>
        /// Specifies an instances with which serialize and deserialize message objects of the type T.
        /// </summary>
        /// <param name="instance"></param>
        public static void InitializeInstance(IProtoSerializer<T> instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            // The first registration is permanent, and a second call for the same T throws. The
            // check-then-set is not atomic, so concurrent initialization of the same T can race.
            if (ProtoSerializer<T>._instance != null)
            {
                throw new InvalidOperationException("Can't initialize serializer instance more than one time.");
            }

            ProtoSerializer<T>._instance = instance;
        }

        /// <summary>
        /// Get the initialized instance.
        /// </summary>
        public static IProtoSerializer<T> Instance
        {
            get
            {
                // Every static member below goes through this getter, so any use before
                // InitializeInstance throws InvalidOperationException.
                if (ProtoSerializer<T>._instance == null)
                {
                    throw new InvalidOperationException("The ProtoSerializer should be initialized before using.");
                }

                return ProtoSerializer<T>._instance;
            }
        }

        /// <summary>
        /// Gets the global, unique Id of the meta which is 
        /// classified by the type the value of the message 
        /// and the way provided to explain the message.
        /// </summary>
        public static Guid MetaId
        {
            get
            {
                return ProtoSerializer<T>.Instance.MetaId;
            }
        }

        /// <summary>
        /// Gets the binary data of the meta, which could be undeclared.
        /// </summary>
        public static byte[] MetaData
        {
            get
            {
                return ProtoSerializer<T>.Instance.MetaData;
            }
        }

        /// <summary>
        /// Gets the meta providers the serializer depends on, which are designated to inspect
        /// the meta bodies of this serializer.
        /// </summary>
        public static IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ProtoSerializer<T>.Instance.ReferenceMetaProviders;
            }
        }

        #region the bridge methods to export the basic serializing methods

        /// <summary>
        /// The object-typed bridges cast to the non-generic IProtoSerializer. This lets callers
        /// that hold only a Type or an object reach the serializer for T.
        /// </summary>
        public static byte[] SerializeObject(object message)
        {
            return ((IProtoSerializer)ProtoSerializer<T>.Instance).Serialize(message);
        }

        public static object DeserializeObject(byte[] buffer)
        {
            return ((IProtoSerializer)ProtoSerializer<T>.Instance).Deserialize(buffer);
        }

        public static object DeserializeObject(byte[] buffer, int start, int length)
        {
            return ((IProtoSerializer)ProtoSerializer<T>.Instance).Deserialize(buffer, start, length);
        }

        public static byte[] Serialize(T message)
        {
            return ProtoSerializer<T>.Instance.Serialize(message);
        }

        public static T Deserialize(byte[] buffer)
        {
            return ProtoSerializer<T>.Instance.Deserialize(buffer);
        }

        public static T Deserialize(byte[] buffer, int start, int length)
        {
            return ProtoSerializer<T>.Instance.Deserialize(buffer, start, length);
        }
        #endregion
    }
}
