/*
 * Registry of item definitions keyed by name. Adding a duplicate name throws ArgumentException
 * from the dictionary. Looking up an unknown name throws ArgumentException instead of returning
 * null.
 */
using System.Collections.Generic;

namespace Framework.ItemSystem
{
  public class ItemDefinitions
  {
    private Dictionary<string, ItemDefinitionlike> itemDefinitions = new Dictionary<string, ItemDefinitionlike>();

    public void AddItemDefinition( ItemDefinitionlike itemDefinition )
    {
      itemDefinitions.Add( itemDefinition.GetName(), itemDefinition );
    }

    public ItemDefinitionlike GetItemDefinition( string name )
    {
      if ( itemDefinitions.ContainsKey( name ) )
      {
        return itemDefinitions[name];
      }
      throw new System.ArgumentException( "An item definition with name: " + name + " does not exist." );
    }
  }
}
