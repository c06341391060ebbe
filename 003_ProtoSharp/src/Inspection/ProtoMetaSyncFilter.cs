/*
 * Flattens an IProtoMetaProvider and everything reachable through its ReferenceMetaProviders into
 * a list of ProtoMetaInfo, listing each provider before its references. _synced persists across
 * calls and records the ids already handed out, so the delta modes skip those ids along with their
 * references. _visiting lasts for one call and only cuts reference cycles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProtoSharp.Inspection
{
    public class ProtoMetaSyncFilter
    {
        private HashSet<Guid> _synced = new HashSet<Guid>();

        private HashSet<Guid> _visiting = new HashSet<Guid>();

        public IEnumerable<ProtoMetaInfo> Sync(IProtoMetaProvider metaData,
            ProtoMetaSyncMode mode = ProtoMetaSyncMode.MarkAndReturnDelta)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // Stays null when nothing is collected, for example when the root is already in
            // _synced under a delta mode, so Sync can return null instead of an empty list.
            List<ProtoMetaInfo> result = null;
            _visiting.Clear();
            switch (mode)
            {
                case ProtoMetaSyncMode.MarkAndReturnDelta:
                    Collect(metaData, true, true, ref result);
                    break;
                case ProtoMetaSyncMode.ReturnDelta:
                    Collect(metaData, false, true, ref result);
                    break;
                case ProtoMetaSyncMode.MarkAndReturnFull:
                    Collect(metaData, true, false, ref result);
                    break;
                case ProtoMetaSyncMode.ReturnFull:
                    Collect(metaData, false, false, ref result);
                    break;
                default:
                    throw new ArgumentException(
                        String.Format("Unknown mode {0}", mode), "mode");
            }
            return result;
        }

        private void Collect(IProtoMetaProvider metaData, bool mark, bool delta, 
            ref List<ProtoMetaInfo> result)
        {
            // Skip null items.
            if (metaData == null)
            {
                return;
            }

            // Skip synced meta.
            if (delta && _synced.Contains(metaData.MetaId))
            {
                return;
            }

            // Skip nodes already on the current reference path.
            if (!_visiting.Add(metaData.MetaId))
            {
                return;
            }

            if (result == null)
            {
                result = new List<ProtoMetaInfo>();
            }

            result.Add(new ProtoMetaInfo(metaData));

            // Marking before recursing means that in MarkAndReturnDelta a provider met again later
            // in the same call is skipped by the delta check.
            if (mark)
            {
                _synced.Add(metaData.MetaId);
            }

            if (metaData.ReferenceMetaProviders != null)
            {
                foreach (IProtoMetaProvider item in metaData.ReferenceMetaProviders)
                {
                    Collect(item, mark, delta, ref result);
                }
            }

            _visiting.Remove(metaData.MetaId);
        }

        public bool Mark(Guid metaId)
        {
            return _synced.Add(metaId);
        }

        public void Clear()
        {
            _synced.Clear();
        }
    }
}
