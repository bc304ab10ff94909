/*
 * Transfer action that Inventory handles by spawning the item and removing it.
 */
using Framework.Entities;

namespace Framework.ItemSystem
{
  public class DropItem : ItemTransfer
  {
    public DropItem( CoreBehaviour sender, Itemlike item ) : base( sender, item ) { }
  }
}
