/*
 * Name, type and description for one kind of item. CreateItemInstance passes the definition to its
 * type id's factory, so the type decides which Item subclass gets built.
 */
using UnityEngine;

namespace Framework.ItemSystem
{
  public class ItemDefinition : ItemDefinitionlike
  {
    private string name;
    private ItemType.Id type;
    private string description;

    public ItemDefinition() { }
    public ItemDefinition( string name, ItemType.Id type, string description )
    {
      this.name = name;
      this.type = type;
      this.description = description;
    }

    public string GetName()
    {
      return name;
    }

    public ItemType.Id GetItemType()
    {
      return type;
    }

    public string GetDescription()
    {
      return description;
    }

    public Itemlike CreateItemInstance( GameObject owner )
    {
      return type.CreateItem( this, owner );
    }
  }
}
