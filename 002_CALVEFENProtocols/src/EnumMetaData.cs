/*
 * Supplies ProtoSharp inspection metadata for three enums, with one IProtoMetaProvider class per
 * enum. Each class keeps a shared Instance plus static fields for its identifier, its encoded
 * metadata bytes and its referenced providers. Its interface properties just return those statics,
 * so every instance reports the same values. The serializer classes below put these Instance
 * singletons into their own ReferenceMetaProviders arrays.
 */
namespace CALVEFEN.Protocols
{
    using System;

    // Enum metadata
    public class CALVEFEN_Protocols_ManifestProtocol_AssetManifestItemType_MetaData : global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        ///  Namespace: CALVEFEN.Protocols
        ///            Protocol: ManifestProtocol
        ///      
        ///      Name:            AssetManifestItemType
        ///      FullName:        CALVEFEN.Protocols.ManifestProtocol.AssetManifestItemType
        /// </summary>
        public CALVEFEN_Protocols_ManifestProtocol_AssetManifestItemType_MetaData() { }

        /// <summary>
        /// Singleton that the serializers reference. The public constructor still allows other
        /// instances, and they behave identically because all state is static.
        /// </summary>
        public static readonly CALVEFEN_Protocols_ManifestProtocol_AssetManifestItemType_MetaData Instance = new CALVEFEN_Protocols_ManifestProtocol_AssetManifestItemType_MetaData();

        /// <summary>
        /// Parsed once during static initialization. A malformed string here would surface as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("f66581f7-ec6a-3204-b63f-afa31526c1f5");
        /// <summary>
        /// Opaque encoded metadata that MetaData hands out as is. Every call returns this same
        /// array object, so a write into it is seen by all later readers.
        /// </summary>
        public static readonly byte[] MetaData_Static = new byte[] {8, 4, 18, 52, 65, 70, 77, 46, 80, 114, 111, 116, 111, 99, 111, 108, 115, 46, 77, 97, 110, 105, 102, 101, 115, 116, 80, 114, 111, 116, 111, 99, 111, 108, 46, 65, 115, 115, 101, 116, 77, 97, 110, 105, 102, 101, 115, 116, 73, 116, 101, 109, 84, 121, 112, 101, 26, 16, 247, 129, 101, 246, 106, 236, 4, 50, 182, 63, 175, 163, 21, 38, 193, 245, 32, 2, 42, 16, 8, 0, 18, 12, 86, 105, 115, 105, 98, 108, 101, 65, 115, 115, 101, 116, 42, 18, 8, 2, 18, 14, 73, 110, 118, 105, 115, 105, 98, 108, 101, 65, 115, 115, 101, 116, 42, 19, 8, 4, 18, 15, 68, 101, 112, 101, 110, 100, 101, 110, 99, 121, 65, 115, 115, 101, 116};
        /// <summary>
        /// An enum references no other providers, so this is null rather than an empty array. Code
        /// that walks ReferenceMetaProviders must check for null.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }


        /// <summary>
        /// Returns the shared null field, not a fresh array.
        /// </summary>
        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    }

    // Enum metadata
    public class CALVEFEN_Protocols_FileType_MetaData : global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        ///  Namespace: CALVEFEN.Protocols
        ///                
        ///      Name:            FileType
        ///      FullName:        CALVEFEN.Protocols.FileType
        /// </summary>
        public CALVEFEN_Protocols_FileType_MetaData() { }

        /// <summary>
        /// Same singleton pattern as the item-type provider above.
        /// </summary>
        public static readonly CALVEFEN_Protocols_FileType_MetaData Instance = new CALVEFEN_Protocols_FileType_MetaData();

        /// <summary>
        /// Parsed during static initialization, like the other identifiers.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("8b730e39-98b7-31a3-992d-40c14a250bda");
        public static readonly byte[] MetaData_Static = new byte[] {8, 4, 18, 22, 65, 70, 77, 46, 80, 114, 111, 116, 111, 99, 111, 108, 115, 46, 70, 105, 108, 101, 84, 121, 112, 101, 26, 16, 57, 14, 115, 139, 183, 152, 163, 49, 153, 45, 64, 193, 74, 37, 11, 218, 32, 2, 42, 16, 8, 0, 18, 12, 78, 111, 116, 83, 112, 101, 99, 105, 102, 105, 101, 100, 42, 12, 8, 2, 18, 8, 77, 97, 110, 105, 102, 101, 115, 116, 42, 15, 8, 4, 18, 11, 65, 115, 115, 101, 116, 66, 117, 110, 100, 108, 101, 42, 9, 8, 6, 18, 5, 76, 101, 118, 101, 108};
        /// <summary>
        /// Null for the same reason as in the item-type provider.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }


        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    }

    // Enum metadata
    public class CALVEFEN_Protocols_Platform_MetaData : global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        ///  Namespace: CALVEFEN.Protocols
        ///                
        ///      Name:            Platform
        ///      FullName:        CALVEFEN.Protocols.Platform
        /// </summary>
        public CALVEFEN_Protocols_Platform_MetaData() { }

        /// <summary>
        /// Referenced by FileList_Serializer among its providers.
        /// </summary>
        public static readonly CALVEFEN_Protocols_Platform_MetaData Instance = new CALVEFEN_Protocols_Platform_MetaData();

        public static readonly Guid MetaId_Static = new Guid("9c2634e7-4919-36ff-a7a7-f6ccf2127b72");
        /// <summary>
        /// Another opaque blob, shared by every caller of MetaData.
        /// </summary>
        public static readonly byte[] MetaData_Static = new byte[] {8, 4, 18, 22, 65, 70, 77, 46, 80, 114, 111, 116, 111, 99, 111, 108, 115, 46, 80, 108, 97, 116, 102, 111, 114, 109, 26, 16, 231, 52, 38, 156, 25, 73, 255, 54, 167, 167, 246, 204, 242, 18, 123, 114, 32, 2, 42, 11, 8, 0, 18, 7, 85, 110, 107, 110, 111, 119, 110, 42, 11, 8, 2, 18, 7, 87, 105, 110, 100, 111, 119, 115, 42, 13, 8, 4, 18, 9, 87, 105, 110, 100, 111, 119, 115, 54, 52, 42, 7, 8, 10, 18, 3, 79, 83, 88, 42, 7, 8, 34, 18, 3, 105, 79, 83, 42, 11, 8, 66, 18, 7, 65, 110, 100, 114, 111, 105, 100};
        /// <summary>
        /// Also null, so a walker following references stops at each of these three enum providers.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }


        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    }
}
