/*
 * Mediator handed out when none was provided; its broadcasts reach nobody and always return false.
 */
using System;

namespace Framework.InteractionSystem
{
  public class NullActionMediator : ActionMediator
  {
    public override bool Broadcast( Actionlike action )
    {
      Console.WriteLine( "A broadcast was attempted on a NullActionMediator." );
      return false;
    }
  }
}
