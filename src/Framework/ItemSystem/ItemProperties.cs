/*
 * Component on an item's GameObject that stays empty until a SetupItemProperties action supplies
 * its item and holder. It then copies the item's name into the inspector field. At Start it
 * announces itself with ExposeItemProperties; before setup, GetItem and GetHolder return null.
 */
using Framework.Entities;
using UnityEngine;

namespace Framework.ItemSystem
{
  public class ItemProperties : CoreBehaviour
  {
    public string itemEditorDetails;
    private Itemlike item;
    private CoreBehaviour holder;

    public Itemlike GetItem()
    {
      return item;
    }

    public CoreBehaviour GetHolder()
    {
      return holder;
    }

    protected override void InnerAwake()
    {
      AddActionHandler<SetupItemProperties>( SetProperties );
    }

    protected override void InnerStart()
    {
      SelfInteract( new ExposeItemProperties( this ) );
    }

    void SetProperties( SetupItemProperties action )
    {
      item = action.GetItem();
      itemEditorDetails = item.GetName();
      holder = action.GetHolder();
    }
  }
}
