/*
 * Action an Inventory sends to itself at Start; GetInventory casts the sender back to Inventory.
 */
using Framework.Entities;

namespace Framework.ItemSystem
{
  public class ExposeInventory : CoreAction
  {
    public ExposeInventory( CoreBehaviour sender ) : base( sender ) { }

    public Inventory GetInventory()
    {
      return (Inventory) GetSender();
    }
  }
}
