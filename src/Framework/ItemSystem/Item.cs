/*
 * Concrete item instance that copies its name, type and description from a definition and
 * remembers its owning GameObject. It also implements ItemDefinitionlike, but its
 * CreateItemInstance always throws MethodAccessException. New instances therefore have to come
 * from an ItemDefinition.
 */
using Framework.Entities;
using UnityEngine;

namespace Framework.ItemSystem
{
  public class Item : ItemDefinitionlike, Itemlike
  {
    private string name;
    private ItemType.Id type;
    private string description;
    private GameObject owner;

    public Item() { }
    public Item( ItemDefinitionlike definition, GameObject owner )
    {
      name = definition.GetName();
      type = definition.GetItemType();
      description = definition.GetDescription();
      this.owner = owner;
    }

    public string GetName()
    { // <--- Interface from Itemlike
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

    /// <summary>
    /// Copies the three definition fields again; the owner is left unchanged.
    /// </summary>
    public void SetDefinition( ItemDefinitionlike definition )
    {
      name = definition.GetName();
      type = definition.GetItemType();
      description = definition.GetDescription();
    }

    public GameObject GetOwner()
    {
      return owner;
    }

    public void SetOwner( GameObject owner )
    {
      this.owner = owner;
    }

    /// <summary>
    /// Empty hooks that subclasses may override.
    /// </summary>
    public virtual void LeaveInventory()
    {
    }

    public virtual void EnterInventory()
    {
    }

    public Itemlike CreateItemInstance( GameObject owner )
    {
      throw new System.MethodAccessException( "Attempt to call CreateItemInstance from a concrete item type not permitted" );
    }
  }
}
