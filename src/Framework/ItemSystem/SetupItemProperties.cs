/*
 * Action sent to a freshly spawned item object so that its ItemProperties learns which item it
 * carries and who holds it.
 */
using Framework.Entities;

namespace Framework.ItemSystem
{
  public class SetupItemProperties : CoreAction
  {
    Itemlike item;
    CoreBehaviour holder;

    public SetupItemProperties( CoreBehaviour sender, Itemlike item, CoreBehaviour holder ) : base( sender )
    {
      this.item = item;
      this.holder = holder;
    }

    public Itemlike GetItem()
    {
      return item;
    }

    public CoreBehaviour GetHolder()
    {
      return holder;
    }
  }
}
