/*
 * Action an ItemProperties sends to itself at Start; the getter casts the sender back to
 * ItemProperties.
 */
using Framework.Entities;

namespace Framework.ItemSystem
{
  public class ExposeItemProperties : CoreAction
  {
    public ExposeItemProperties( CoreBehaviour sender ) : base( sender ) { }

    public ItemProperties GetItemProperties()
    {
      return (ItemProperties) GetSender();
    }
  }
}
