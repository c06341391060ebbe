/*
 * Base for hand-written serializers of a single type T. Subclasses supply Serialize and the
 * span-based Deserialize, and the base maps the other typed overloads and the untyped
 * IProtoSerializer members onto them. The class is also its own meta provider: the metadata names
 * T, carries MetaId and any extra bytes from GetCustomMetaData, and is serialised once and then
 * kept. By default Inspect produces empty text and reports zero bytes consumed.
 */
using System;
using ProtoSharp.Inspection;

namespace ProtoSharp.Extensions
{
    /// <summary>
    /// 可自定义的序列化器
    /// </summary>
    public abstract class ProtoCustomSerializer<T> : IProtoSerializer<T>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider, ProtoSharp.Inspection.IProtoCustomInspector
    {
        /// <summary>
        /// Static per closed generic type, so each T has its own value. Subclasses can replace the
        /// instance-level MetaId.
        /// </summary>
        public static readonly Guid MetaId_Static = typeof(T).GUID;

        /// <summary>
        /// Filled on the first MetaData read and never reset.
        /// </summary>
        private byte[] _metaData;

        private static MetaCustomInspector CreateMetaCustomInspector(ProtoCustomSerializer<T> customSerializer, byte[] customMetaData)
        {
            return new MetaCustomInspector
            {
                Name = MessageHelper.ToMessageFullName(typeof(T)),

                MetaId = customSerializer.MetaId,

                CustomMetaData = customMetaData
            };
        }

        /// <summary>
        /// 是否是打包的，打包消息可能作为其他消息的字段序列化（一般为基本类型序列化器）
        /// </summary>
        public virtual bool IsPackable
        {
            get { return false; }
        }

        public T Deserialize(byte[] buffer)
        {
            // A null buffer is passed on with length 0, and the subclass overload decides what
            // that means.
            return Deserialize(buffer, 0, buffer == null ? 0 : buffer.Length);
        }

        public T Deserialize(byte[] buffer, int start, int length)
        {
            T value;
            // The count of bytes consumed is dropped, so callers needing it must use the out
            // overload.
            Deserialize(out value, buffer, start, length);
            return value;
        }

        public abstract int Deserialize(out T value, byte[] buffer, int start, int length);

        public abstract byte[] Serialize(T message);

        #region IProtoSerializer 成员

        /// <summary>
        /// The cast throws for an object that is not a T. For a value-type T, null cannot be
        /// unboxed and also throws.
        /// </summary>
        public byte[] Serialize(object message)
        {
            return Serialize((T)message);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer, 0, buffer == null ? 0 : buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize(buffer, start, length);
        }

        #endregion

        #region IProtoMetaProvider 成员

        public virtual Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get
            {
                // The first read builds the array, and later reads return that same array. Callers
                // therefore share it and must not modify it.
                if (_metaData == null)
                    _metaData = ProtoInspector.SerializeMetaObject(CreateMetaCustomInspector(this, GetCustomMetaData()));

                return _metaData;
            }
        }

        public virtual IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return null; }
        }

        #endregion

        #region IProtoCustomInspector 成员

        /// <summary>
        /// Returning 0 reports that no bytes were consumed.
        /// </summary>
        public virtual int Inspect(ProtoBufferRef metaData, ProtoBufferRef data, out string result)
        {
            result = string.Empty;
            return 0;
        }

        #endregion

        /// <summary>
        /// Null means no extra custom metadata.
        /// </summary>
        protected virtual byte[] GetCustomMetaData()
        {
            return null;
        }
    }
}
