/*
 * Item subclass that adds nothing beyond the base constructor.
 */
using UnityEngine;

namespace Framework.ItemSystem
{
  public class ExampleItem : Item
  {
    public ExampleItem( ItemDefinitionlike definition, GameObject owner ) : base( definition, owner ) { }
  }
}
