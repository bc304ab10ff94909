/*
 * Fallback definitions registry. GetItemDefinition hides the base method rather than overriding
 * it, so this version runs only when called through a NullItemDefinitions reference.
 */
namespace Framework.ItemSystem
{
  public class NullItemDefinitions : ItemDefinitions
  {
    new public ItemDefinitionlike GetItemDefinition( string name )
    {
      throw new System.ArgumentException( "An item definition with name: " + name + " does not exist." );
    }
  }
}
