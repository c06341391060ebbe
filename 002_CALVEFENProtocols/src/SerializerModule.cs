/*
 * Sets up ProtoSharp serialization for the protocol's message types. Initialize passes each
 * message type's serializer singleton to ProtoSerializer<T>.InitializeInstance. It then confirms
 * that the two standalone serializers used for version and timestamp fields exist, throwing
 * ArgumentNullException if either is null. Reading the Instance fields here also runs each
 * serializer class's static initialization.
 */
using System;
using ProtoSharp;
using CALVEFEN.Protocols;
using CALVEFEN.Protocols.ManifestProtocol;

namespace CALVEFEN.Protocols
{
    /// <summary>
    /// Holds no state, so calling Initialize again just repeats the same bindings and checks.
    /// </summary>
    public class SerializerModule : IProtoSerializerModule
    {
        /// <summary>
        /// Binds one singleton per message type. ProtoVersion gets ProtoVersion_Serializer, even
        /// though ClientManifest writes its Version field through ProtoVersionCustomSerializer, so
        /// these are two separate paths. The null checks run after every binding. A missing custom
        /// serializer therefore fails here, not at the first message that holds a version or
        /// timestamp.
        /// </summary>
        public void Initialize()
        {
            //CALVEFEN.Protocols.ManifestProtocol.ManifestItem Type Serializer Instance
            ProtoSerializer<CALVEFEN.Protocols.ManifestProtocol.ManifestItem>.InitializeInstance(CALVEFEN.Protocols.ManifestProtocol.ManifestItem_Serializer.Instance);

            //CALVEFEN.Protocols.ProtoVersion Type Serializer Instance
            ProtoSerializer<CALVEFEN.Protocols.ProtoVersion>.InitializeInstance(ProtoVersion_Serializer.Instance);

            //CALVEFEN.Protocols.ManifestProtocol.AssetManifestItem Type Serializer Instance
            ProtoSerializer<CALVEFEN.Protocols.ManifestProtocol.AssetManifestItem>.InitializeInstance(CALVEFEN.Protocols.ManifestProtocol.AssetManifestItem_Serializer.Instance);

            //CALVEFEN.Protocols.ManifestProtocol.ContainerManifestItem Type Serializer Instance
            ProtoSerializer<CALVEFEN.Protocols.ManifestProtocol.ContainerManifestItem>.InitializeInstance(CALVEFEN.Protocols.ManifestProtocol.ContainerManifestItem_Serializer.Instance);            

            //CALVEFEN.Protocols.ManifestProtocol.BuildManifest Type Serializer Instance
            ProtoSerializer<CALVEFEN.Protocols.ManifestProtocol.BuildManifest>.InitializeInstance(CALVEFEN.Protocols.ManifestProtocol.BuildManifest_Serializer.Instance);

            //CALVEFEN.Protocols.ManifestProtocol.PlatformFileList Type Serializer Instance
            ProtoSerializer<CALVEFEN.Protocols.ManifestProtocol.PlatformFileList>.InitializeInstance(CALVEFEN.Protocols.ManifestProtocol.PlatformFileList_Serializer.Instance);

            //CALVEFEN.Protocols.ManifestProtocol.ClientManifest Type Serializer Instance
            ProtoSerializer<CALVEFEN.Protocols.ManifestProtocol.ClientManifest>.InitializeInstance(CALVEFEN.Protocols.ManifestProtocol.ClientManifest_Serializer.Instance);

            //CALVEFEN.Protocols.ManifestProtocol.FileList Type Serializer Instance
            ProtoSerializer<CALVEFEN.Protocols.ManifestProtocol.FileList>.InitializeInstance(CALVEFEN.Protocols.ManifestProtocol.FileList_Serializer.Instance);

            //CALVEFEN.Protocols.ProtoVersionCustomSerializer Instance
            if(ProtoVersionCustomSerializer.Instance == null) throw new ArgumentNullException("CALVEFEN.Protocols.ProtoVersionCustomSerializer.Instance");

            //ProtoSharp.Extensions.ProtoDateTimeSerializer Instance
            if(ProtoSharp.Extensions.ProtoDateTimeSerializer.Instance == null) throw new ArgumentNullException("ProtoSharp.Extensions.ProtoDateTimeSerializer.Instance");
        }
    }
}
