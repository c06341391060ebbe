/*
 * Root of all inspection items; ItemType tells consumers which subclass to cast to.
 */
namespace ProtoSharp.Inspection
{
    internal abstract class InspectedItem
    {
        public abstract InspectedItemType ItemType { get; }
    }
}
