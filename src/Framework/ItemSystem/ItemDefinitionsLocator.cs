/*
 * Locator for ItemDefinitions; it shares the static slot of ServiceLocator with the same type
 * arguments.
 */
using Framework.Sharing;

namespace Framework.ItemSystem
{
  public class ItemDefinitionsLocator : ServiceLocator<ItemDefinitions, NullItemDefinitions>
  {
  }
}
