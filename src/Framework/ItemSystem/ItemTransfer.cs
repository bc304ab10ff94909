/*
 * Action that carries one Itemlike; PickupItem and DropItem derive from it and add nothing.
 */
using Framework.Entities;

namespace Framework.ItemSystem
{
  public class ItemTransfer : CoreAction
  {
    private Itemlike item;

    public ItemTransfer( CoreBehaviour sender, Itemlike item ) : base( sender )
    {
      this.item = item;
    }

    public Itemlike GetItem()
    {
      return item;
    }
  }
}
