/*
 * Pairs a meta id with its serialized bytes, built either from an IProtoMetaProvider or from
 * explicit values; the Guid constructor checks the id but accepts any byte array, including null.
 */
using System;

namespace ProtoSharp.Inspection
{
    public class ProtoMetaInfo
    {
        private Guid _metaId;
        private byte[] _metaData;

        /// <summary>
        /// Takes the id and the data exactly as the provider reports them, without validating
        /// either.
        /// </summary>
        public ProtoMetaInfo(IProtoMetaProvider metaData)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }
            _metaId = metaData.MetaId;
            _metaData = metaData.MetaData;
        }

        public ProtoMetaInfo(Guid metaId, byte[] metaData)
        {
            if (metaId == Guid.Empty)
            {
                throw new ArgumentException("Invalid meta ID.", "metaId");
            }

            _metaId = metaId;
            _metaData = metaData;
        }

        public Guid MetaId
        {
            get { return _metaId; }
        }

        public byte[] MetaData
        {
            get { return _metaData; }
        }
    }
}
