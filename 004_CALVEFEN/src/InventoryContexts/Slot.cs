/*
 * Three inventory slots numbered implicitly: Shoulders 0, Bracers 1, Boots 2.
 */
namespace InventoryContexts
{
  public enum Slot
  {
    Shoulders,
    Bracers,
    Boots
  }
}
