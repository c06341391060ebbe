/*
 * Declares the integer values of the three enums that the metadata providers describe. FileType
 * and Platform are stored as sbyte, so any added value must fit in -128 to 127, while
 * AssetManifestItemType is an int.
 */
namespace CALVEFEN.Protocols
{
    // values for CALVEFEN.Protocols.FileType
    public enum FileType : sbyte
    {
        NotSpecified = 0,
        Manifest = 1,
        AssetBundle = 2,
        Level = 3
    }

    // values for CALVEFEN.Protocols.Platform
    public enum Platform : sbyte
    {
        Unknown = 0,
        Windows = 1,
        Windows64 = 2,
        OSX = 5,
        iOS = 17,
        Android = 33
    }

    // values for CALVEFEN.Protocols.ManifestProtocol.AssetManifestItemType
    namespace ManifestProtocol
    {
        public enum AssetManifestItemType : int
        {
            VisibleAsset = 0,
            InvisibleAsset = 1,
            DependencyAsset = 2
        }
    }
}
