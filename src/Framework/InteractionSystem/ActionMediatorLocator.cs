/*
 * Locator for the ActionMediator, which falls back to NullActionMediator when no mediator was
 * provided.
 */
using Framework.Sharing;

namespace Framework.InteractionSystem
{
  public class ActionMediatorLocator : ServiceLocator<ActionMediator, NullActionMediator>
  {
  }
}
