/*
 * Keeps a list of items for a GameObject. Awake builds the starting items from names set in the
 * editor, using the item definitions service, and registers two handlers. PickupItem adds the
 * carried item; DropItem spawns the item's prefab at this object and removes the item. Start
 * announces the inventory with ExposeInventory.
 */
using Framework.Entities;
using Framework.Sharing;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Framework.InteractionSystem;

namespace Framework.ItemSystem
{
  public class Inventory : CoreBehaviour
  {
    public string[] editorItemsToAdd;
    private List<Itemlike> items;

    public Itemlike GetItem( string name )
    {
      // Returns the first item with that name, or null if there is none.
      return items.FirstOrDefault( i => i.GetName() == name );
    }

    protected override void InnerAwake()
    {
      items = new List<Itemlike>();
      for ( int i = 0; i < editorItemsToAdd.Length; i++ )
      {
        // An unknown name throws ArgumentException, which stops the rest of Awake, including the
        // handler registration.
        items.Add( ServiceLocator<ItemDefinitions, NullItemDefinitions>.Get().GetItemDefinition( editorItemsToAdd[i] ).CreateItemInstance( gameObject ) );
      }
      AddActionHandler<PickupItem>( AddItem );
      AddActionHandler<DropItem>( RemoveItem );
    }

    protected override void InnerStart()
    {
      SelfInteract( new ExposeInventory( this ) );
    }

    void AddItem( PickupItem action )
    {
      items.Add( action.GetItem() );
    }

    void RemoveItem( DropItem action )
    {
      // Items not held here are ignored.
      if ( items.Contains( action.GetItem() ) )
      {
        GameObject item = (GameObject) Object.Instantiate(
            Resources.Load( action.GetItem().GetName() ),
            transform.position, Quaternion.identity );
        // The spawned object is told its item, with this inventory as both sender and holder,
        // before the item leaves the list.
        DirectInteract( item, new SetupItemProperties( this, action.GetItem(), this ) );
        items.Remove( action.GetItem() );
      }
    }
  }
}
