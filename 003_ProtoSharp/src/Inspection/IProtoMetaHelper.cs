/*
 * Contracts for publishing meta data under a Guid, looking meta objects up by that Guid, and an
 * enumeration of sync modes.
 */
using System;

namespace ProtoSharp.Inspection {
    public interface IProtoMetaProvider {
        System.Guid MetaId { get; }
        byte[] MetaData { get; }
        IProtoMetaProvider[] ReferenceMetaProviders { get; }
    }

    public interface IProtoMetaRepository {
        ProtoMetaObject FindMetaObject(System.Guid metaId);
    }

    public enum ProtoMetaSyncMode {
        MarkAndReturnDelta,
        MarkAndReturnFull,
        ReturnDelta,
        ReturnFull,
        /// <summary>
        /// Default is an alias of MarkAndReturnDelta, the first value, 0.
        /// </summary>
        Default = MarkAndReturnDelta,
    }
}
