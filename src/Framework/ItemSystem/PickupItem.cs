/*
 * Transfer action that Inventory handles by adding the carried item.
 */
using Framework.Entities;

namespace Framework.ItemSystem
{
  public class PickupItem : ItemTransfer
  {
    public PickupItem( CoreBehaviour sender, Itemlike item ) : base( sender, item ) { }
  }
}
