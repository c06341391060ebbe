/*
 * Declares the manifest message types as plain classes with public fields, where ProtoField
 * attributes assign each field's wire tag. AssetManifestItem and ContainerManifestItem extend
 * ManifestItem with extra fields. BuildManifest and ClientManifest group lists of both item kinds.
 * FileList and PlatformFileList group container items by Platform.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace CALVEFEN.Protocols.ManifestProtocol
{
    /// <summary>
    /// Base record shared by asset and container items. Its tags 1 to 7 are encoded by
    /// ManifestItem_Serializer.
    /// </summary>
    [ProtoMessage()]
    public class ManifestItem
    {
        [ProtoField(1)]
        public int Id;

        [ProtoField(2)]
        public string Name;

        [ProtoField(3)]
        public ProtoVersion Version;

        [ProtoField(4)]
        public string FilePath;

        [ProtoField(5)]
        public DateTime Timestamp;

        [ProtoField(6)]
        public long Size;

        [ProtoField(7)]
        public byte[] HashValue;
    }

    /// <summary>
    /// Reuses tag 1 from its base. Its serializer nests the inherited fields in a separate tag-127
    /// block, so tags only need to be unique within each class.
    /// </summary>
    [ProtoMessage()]
    public class AssetManifestItem : ManifestItem
    {
        [ProtoField(1)]
        public AssetManifestItemType ItemType;

        /// <summary>
        /// Starts as an empty list so new objects never hold null. AssetManifestItem_Serializer
        /// replaces it with a fresh list before reading.
        /// </summary>
        [ProtoField(10)]
        public List<int> Dependencies = new List<int>();
    }

    /// <summary>
    /// Also declares tags 1 to 4 that overlap ManifestItem's. Each class's own attributes decide
    /// what its fields are numbered.
    /// </summary>
    [ProtoMessage()]
    public class ContainerManifestItem : ManifestItem
    {
        [ProtoField(1)]
        public FileType ItemType;

        [ProtoField(2)]
        public string Group;

        [ProtoField(3)]
        public string DownloadLink;

        [ProtoField(4)]
        public DateTime ModifiedTime;

        [ProtoField(10)]
        public List<int> Assets = new List<int>();

        [ProtoField(11)]
        public List<int> Dependencies = new List<int>();

        [ProtoField(12)]
        public List<int> Impacts = new List<int>();
    }

    /// <summary>
    /// Holds both item kinds in separate lists, plus a list of integers under tag 20.
    /// </summary>
    [ProtoMessage()]
    public class BuildManifest
    {
        [ProtoField(1)]
        public string AssetListPath;

        [ProtoField(2)]
        public string OutputDirectory;

        [ProtoField(3)]
        public ProtoVersion Version;

        [ProtoField(4)]
        public DateTime Timestamp;

        [ProtoField(10)]
        public List<AssetManifestItem> Assets = new List<AssetManifestItem>();

        [ProtoField(11)]
        public List<ContainerManifestItem> Containers = new List<ContainerManifestItem>();

        [ProtoField(20)]
        public List<int> TopLevelFileContainers = new List<int>();
    }

    [ProtoMessage()]
    public class ClientManifest
    {
        [ProtoField(1)]
        public string Name;

        [ProtoField(2)]
        public ProtoVersion Version;

        [ProtoField(3)]
        public DateTime Timestamp;

        [ProtoField(10)]
        public List<AssetManifestItem> Assets = new List<AssetManifestItem>();

        [ProtoField(11)]
        public List<ContainerManifestItem> Containers = new List<ContainerManifestItem>();
    }

    [ProtoMessage()]
    public class FileList
    {
        [ProtoField(1)]
        public List<PlatformFileList> Files = new List<PlatformFileList>();

        /// <summary>
        /// Stored as its own field; nothing here derives it from the contents of Files.
        /// </summary>
        [ProtoField(2)]
        public int FileCount;
    }

    [ProtoMessage()]
    public class PlatformFileList
    {
        [ProtoField(1)]
        public Platform Platform;

        [ProtoField(2)]
        public List<ContainerManifestItem> Files = new List<ContainerManifestItem>();
    }
}
