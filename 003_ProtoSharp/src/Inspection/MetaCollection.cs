/*
 * Keeps a set of metadata entries keyed by meta id. Each entry holds either a parsed
 * ProtoMetaObject or its serialized bytes, and ProtoInspector produces the other form lazily the
 * first time it is asked for. Entries come in through the constructors and Add overloads. Every
 * Add overload ignores an id that is already present, so the first entry stored for an id wins.
 * Lookups, enumeration and traversal return parsed objects, while MetaDataCollection and
 * TraverseMetaData return id/byte pairs. The whole collection can be written to a file and read
 * back through ProtoInspector's collection serializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace ProtoSharp.Inspection {
    internal class MetaCollection : IProtoMetaRepository, ICollection<ProtoMetaObject> {
        /// <summary>
        /// Maps each meta id to its entry. Every Add checks this key first, so a stored entry is
        /// never replaced; only Remove or Clear takes it out.
        /// </summary>
        private Dictionary<Guid, InternalMetaObject> _metaObjects = new Dictionary<Guid, InternalMetaObject>();

        #region .ctor

        public MetaCollection() { }

        /// <summary>
        /// Add ignores a null metaInfo, which leaves the collection empty.
        /// </summary>
        public MetaCollection(ProtoMetaInfo metaInfo) {
            Add(metaInfo);
        }

        public MetaCollection(IEnumerable<ProtoMetaInfo> metaInfoList) {
            if (metaInfoList != null) {
                foreach (var metaInfo in metaInfoList) {
                    Add(metaInfo);
                }
            }
        }

        /// <summary>
        /// Walks this provider and every provider reachable through ReferenceMetaProviders, adding
        /// each one's id and bytes.
        /// </summary>
        public MetaCollection(IProtoMetaProvider metaData) {
            Add(metaData);
        }

        public MetaCollection(IEnumerable<IProtoMetaProvider> metaDataList) {
            if (metaDataList != null) {
                foreach (var metaData in metaDataList) {
                    Add(metaData);
                }
            }
        }

        #endregion

        #region Public methods

        #region MetaInfo
        public IEnumerable<ProtoMetaInfo> MetaDataCollection {
            get {
                // Built anew on each enumeration. An entry that holds only a parsed object is
                // serialized here on first access, and the bytes are then cached in the entry.
                return _metaObjects.Values.Select(imo => new ProtoMetaInfo(imo.MetaId, imo.MetaData));
            }
        }

        /// <summary>
        /// Returns null rather than an empty sequence when the id is absent. Otherwise it returns
        /// the root object followed by every message or enum its fields refer to.
        /// </summary>
        public IEnumerable<ProtoMetaObject> TraverseMetaObject(Guid metaId) {
            if (Contains(metaId)) {
                return Traverse(metaId)
                    .Select(imo => imo.MetaObject);
            }

            return null;
        }

        public IEnumerable<ProtoMetaInfo> TraverseMetaData(Guid metaId) {
            if (Contains(metaId)) {
                return Traverse(metaId)
                    .Select(imo => new ProtoMetaInfo(imo.MetaId, imo.MetaData));
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Serializes the whole collection into one buffer and writes it to a file that is created
        /// or overwritten. A null or blank name throws ArgumentNullException.
        /// </summary>
        public void SaveToFile(string fileName) {
            if (StringHelper.IsNullOrWhiteSpace(fileName)) {
                throw new ArgumentNullException("fileName");
            }

            using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None)) {
                var buffer = ProtoInspector.SerializeMetaCollection(this);
                fileStream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Reads the whole file into memory. A short read throws ProtoInvalidMetaDataException, and
        /// so does any failure while deserializing, which keeps the original exception as the inner
        /// one.
        /// </summary>
        public static MetaCollection LoadFromFile(string fileName) {
            if (StringHelper.IsNullOrWhiteSpace(fileName)) {
                throw new ArgumentNullException("fileName");
            }

            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                var buffer = new byte[fileStream.Length];
                if (fileStream.Read(buffer, 0, buffer.Length) != buffer.Length) {
                    throw new ProtoInvalidMetaDataException("Fail to load metadata file " + fileName);
                }
                try {
                    return ProtoInspector.DeserializeMetaCollection(buffer, 0, buffer.Length);
                } catch (Exception e) {
                    throw new ProtoInvalidMetaDataException("Fail to load metadata file " + fileName, e);
                }
            }
        }
        #endregion
        #region IProtoMetaRepository
        /// <summary>
        /// Returns null for an unknown id, and also for an entry added with null bytes. Reading
        /// MetaObject may deserialize stored bytes.
        /// </summary>
        public ProtoMetaObject FindMetaObject(Guid metaId) {
            InternalMetaObject imo;
            if (_metaObjects.TryGetValue(metaId, out imo)) {
                return imo.MetaObject;
            }

            return null;
        }
        #endregion
        #region MetaData

        /// <summary>
        /// Stores the parsed object directly. A null object or an id already present is ignored
        /// without error.
        /// </summary>
        public void Add(ProtoMetaObject metaObject) {
            if (metaObject != null && ! _metaObjects.ContainsKey(metaObject.MetaId)) {
                _metaObjects.Add(metaObject.MetaId, new InternalMetaObject(metaObject));
            }
        }

        public void Add(IProtoMetaProvider metaData) {
            Add(metaData, new HashSet<Guid>());
        }

        /// <summary>
        /// One visited set is shared by the whole recursive walk of a single public Add call, so
        /// each provider id is added and expanded at most once.
        /// </summary>
        private void Add(IProtoMetaProvider metaData, HashSet<Guid> visited) {
            if (metaData != null && visited.Add(metaData.MetaId)) {
                Add(metaData.MetaId, metaData.MetaData);

                if (metaData.ReferenceMetaProviders != null) {
                    // Recurses through nested providers. A provider id already visited in this
                    // call is not walked again, so a looping provider graph stops.
                    foreach (var imd in metaData.ReferenceMetaProviders) {
                        Add(imd, visited);
                    }
                }
            }
        }

        public void Add(ProtoMetaInfo metaInfo) {
            if (metaInfo != null) {
                Add(metaInfo.MetaId, metaInfo.MetaData);
            }
        }

        /// <summary>
        /// metaData may be null. The entry then has neither bytes nor object: lookups and
        /// enumeration give null for it, and traversal skips it.
        /// </summary>
        public void Add(Guid metaId, byte[] metaData) {
            if (! _metaObjects.ContainsKey(metaId)) {
                _metaObjects.Add(metaId, new InternalMetaObject(metaId, metaData));
            }
        }

        /// <summary>
        /// The range checks run only when metaData is non-null. A sub-range is copied into a new
        /// array: a 10-byte array with index 2 and length 5 stores a 5-byte copy of bytes 2 to 6.
        /// Index 0 with length 10 stores the caller's own array, so later changes to that array
        /// show through.
        /// </summary>
        public void Add(Guid metaId, byte[] metaData, int index, int length) {
            if (metaData != null) {
                if (index < 0 || index >= metaData.Length) {
                    throw new ArgumentOutOfRangeException("index", "The start index is out of range.");
                }
                if (length < 0 || index + length > metaData.Length) {
                    throw new ArgumentOutOfRangeException("length", "The length is out of range.");
                }
            }

            if (! _metaObjects.ContainsKey(metaId)) {
                byte[] buffer = metaData;
                if (metaData != null && (index != 0 || length != metaData.Length)) {
                    buffer = new byte[length];
                    Array.Copy(metaData, index, buffer, 0, length);
                }
                _metaObjects.Add(metaId, new InternalMetaObject(metaId, buffer));
            }
        }

        public void Clear() {
            _metaObjects.Clear();
        }

        public bool Contains(ProtoMetaObject metaObject) {
            if (metaObject == null) {
                return false;
            }

            return _metaObjects.ContainsKey(metaObject.MetaId);
        }

        public bool Contains(Guid metaId) {
            return _metaObjects.ContainsKey(metaId);
        }

        /// <summary>
        /// Builds a list of every entry's parsed object first, which deserializes any entries still
        /// held only as bytes. It then copies that list into array starting at arrayIndex.
        /// </summary>
        public void CopyTo(ProtoMetaObject[] array, int arrayIndex) {
            _metaObjects.Values
                .Select(imo => imo.MetaObject)
                .ToList()
                .CopyTo(array, arrayIndex);
        }

        public int Count {
            get { return _metaObjects.Count; }
        }

        public bool IsReadOnly {
            get { return false; }
        }

        public bool Remove(ProtoMetaObject metaObject) {
            if (metaObject == null) {
                return false;
            }

            return _metaObjects.Remove(metaObject.MetaId);
        }

        public bool Remove(Guid metaId) {
            return _metaObjects.Remove(metaId);
        }

        /// <summary>
        /// Yields the parsed object of each entry in dictionary order, deserializing lazily as the
        /// enumeration advances.
        /// </summary>
        public IEnumerator<ProtoMetaObject> GetEnumerator() {
            foreach (var metaObject in _metaObjects.Values.Select(imo => imo.MetaObject)) {
                yield return metaObject;
            }
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Depth-first and recursive with a visited set per enumeration. Each id is yielded at
        /// most once, and a cycle between messages is not walked again.
        /// </summary>
        private IEnumerable<InternalMetaObject> Traverse(Guid metaId) {
            foreach (var imo in Traverse(metaId, new HashSet<Guid>())) {
                yield return imo;
            }
        }

        /// <summary>
        /// An id is marked visited before the lookup, so an id missing from the collection is tried
        /// only once. For each message found, fields typed as Object or flagged as enum are
        /// followed through ReferenceMetaId, parent before children. Referenced ids that are not in
        /// the collection are skipped without error.
        /// </summary>
        private IEnumerable<InternalMetaObject> Traverse(Guid metaId, HashSet<Guid> visited) {
            InternalMetaObject imo;
            if (visited.Add(metaId) && _metaObjects.TryGetValue(metaId, out imo)) {
                var metaObject = imo.MetaObject;
                if (metaObject != null) {
                    yield return imo;

                    if (metaObject.MetaObjectType == ProtoMetaObjecType.Message) {
                        var message = metaObject as MetaMessage;
                        foreach (MetaField mf in message.Fields) {
                            if (mf.ProtoType == ProtoFieldType.Object || mf.IsEnum) {
                                foreach (var subImo in Traverse(mf.ReferenceMetaId, visited)) {
                                    yield return subImo;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds one entry, built from either a parsed object or bytes. The missing form is
        /// computed on demand and then kept, so once both properties have been read, both forms
        /// stay cached.
        /// </summary>
        private class InternalMetaObject {
            private Guid _metaId;
            private ProtoMetaObject _metaObject;
            private byte[] _metaData;

            public InternalMetaObject(ProtoMetaObject metaObject) {
                if (metaObject == null) {
                    throw new ArgumentNullException("metaObject");
                }
                _metaObject = metaObject;
                _metaId = metaObject.MetaId;
            }

            public InternalMetaObject(Guid metaId, byte[] metaData) {
                _metaData = metaData;
                _metaId = metaId;
            }

            public Guid MetaId {
                get { return _metaId; }
            }

            public ProtoMetaObject MetaObject {
                get {
                    if (_metaObject == null && _metaData != null) {
                        // The result is cached, so the bytes are parsed only on the first
                        // successful read.
                        _metaObject = ProtoInspector.DeserializeMetaObject(_metaData, 0, _metaData.Length);
                    }

                    return _metaObject;
                }
            }

            public byte[] MetaData {
                get {
                    if (_metaData == null && _metaObject != null) {
                        // Serialization is cached the same way, so later reads of MetaData return
                        // the same array.
                        _metaData = ProtoInspector.SerializeMetaObject(_metaObject);
                    }

                    return _metaData;
                }
            }

            /// <summary>
            /// Falls back to fixed text when the entry has no data. Reading MetaObject here can
            /// deserialize the stored bytes.
            /// </summary>
            public override string ToString() {
                var sb = new StringBuilder();

                if (MetaObject != null) {
                    sb.Append(MetaObject.Name);
                } else {
                    sb.Append("Unknown metadata.");
                }

                return sb.ToString();
            }
        }
    }
}
