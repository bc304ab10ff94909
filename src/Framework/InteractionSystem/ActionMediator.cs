using Framework.Sharing;

namespace Framework.InteractionSystem
{
  public class ActionMediator : Mediator<Actionlike, Interactable>
  {
    /// <summary>
    /// Delivers to subscribers of the action's exact runtime type. Returns true only if at least
    /// one receiver reports handling it.
    /// </summary>
    override public bool Broadcast( Actionlike action )
    {
      int receiversCount = 0;
      if ( messageMap.ContainsKey( action.GetType() ) )
      {
        for ( int i = 0; i < messageMap[action.GetType()].Count; i++ )
        { // If null is found (destroyed gameobject) remove it and go on with the next.
          if ( messageMap[action.GetType()][i] == null )
          { // <--- Handles the case where game object is destroyed.
            messageMap[action.GetType()].RemoveAt( i );
            i--;
            continue;
          }
          if ( messageMap[action.GetType()][i].Receive( action ) )
          { // <--- Normal mediator functionality.
            receiversCount++;
          }
        }
      }
      return receiversCount > 0;
    }
  }
}
