/*
 * Keeps serialized meta blobs keyed by Guid in a MetaCollection and exposes them for adding,
 * traversal, inspection and saving to a file. Every call forwards to the single _metaCollection,
 * which both constructors make non-null, so a cache built by CreateFromFile behaves like one built
 * empty and filled through Add. Inspect hands the cache itself to ProtoInspector together with the
 * meta id and the message bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProtoSharp.Inspection
{
    public class ProtoMetaCache : IProtoMetaRepository
    {
        private MetaCollection _metaCollection;

        public ProtoMetaCache()
        {
            _metaCollection = new MetaCollection();
        }

        private ProtoMetaCache(MetaCollection metaCollection)
        {
            if (metaCollection == null)
            {
                throw new ArgumentNullException("metaCollection");
            }
            _metaCollection = metaCollection;
        }

        public bool Add(ProtoMetaInfo metaDataInfo, bool forceUpdate = false)
        {
            return Add(metaDataInfo.MetaId, metaDataInfo.MetaData, forceUpdate);
        }

        /// <summary>
        /// An id that is already present keeps its old bytes and false is returned, unless
        /// forceUpdate is set; then the old entry is removed before the new bytes are added, and
        /// true is returned.
        /// </summary>
        public bool Add(Guid metaId, byte[] metaData, bool forceUpdate = false)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            if (_metaCollection.Contains(metaId))
            {
                if (!forceUpdate)
                {
                    return false;
                }
                _metaCollection.Remove(metaId);
            }

            _metaCollection.Add(metaId, metaData);
            return true;
        }

        public IEnumerable<ProtoMetaInfo> Sync(Guid metaId)
        {
            return _metaCollection.TraverseMetaData(metaId);
        }

        public void Clear()
        {
            _metaCollection.Clear();
        }

        public String Inspect(Guid metaId, byte[] message)
        {
            return ProtoInspector.Inspect(message, this, metaId);
        }

        public String Inspect(Guid metaId, byte[] message, int start, int length)
        {
            return ProtoInspector.Inspect(message, start, length, this, metaId);
        }

        public void SaveToFile(string fileName)
        {
            _metaCollection.SaveToFile(fileName);
        }

        public static ProtoMetaCache CreateFromFile(String fileName)
        {
            MetaCollection cols = MetaCollection.LoadFromFile(fileName);
            // A null result from LoadFromFile yields an empty cache instead of a failure.
            return cols == null ? new ProtoMetaCache() : new ProtoMetaCache(cols);
        }

        public ProtoMetaObject FindMetaObject(Guid metaId)
        {
            return _metaCollection.FindMetaObject(metaId);
        }
    }
}
