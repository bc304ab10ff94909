/*
 * Hands out item type ids. Each id pairs a sequential number with a factory delegate that builds
 * the Item subclass for that type. ItemDefinition.CreateItemInstance calls CreateItem on its id.
 */
using UnityEngine;
using Testing.ItemSystem;

namespace Framework.ItemSystem
{
  public static class ItemType
  {
    public static readonly Id Example;
    private static int id = 0;

    public delegate Itemlike CreateItemHandler( ItemDefinitionlike definition, GameObject owner );
    /// <summary>
    /// Static field initializers run before the static constructor body, so TestType is allocated 0
    /// and Example, assigned in the constructor, gets 1.
    /// </summary>
    public static readonly Id TestType = Allocate( ( definition, owner ) => { return new TestItem( definition, owner ); } );

    static ItemType()
    {
      Example = Allocate( ( definition, owner ) => { return new Item( definition, owner ); } );
    }

    private static Id Allocate( CreateItemHandler handler )
    {
      return new Id( id++, handler );
    }

    public struct Id
    {
      private int value;
      private CreateItemHandler createItemHandler;

      internal Id( int value, CreateItemHandler handler )
      {
        this.value = value;
        this.createItemHandler = handler;
      }

      public Itemlike CreateItem( ItemDefinitionlike definition, GameObject owner )
      {
        return createItemHandler( definition, owner );
      }

      public override string ToString()
      {
        // Prints only the number, e.g. "1" for Example.
        return string.Empty + value;
      }
    }
  }
}
