/*
 * Action whose GetAttributes casts the sender back to Attributes; the cast throws if the sender is
 * another type.
 */
using Framework.Entities;

namespace Framework.StatSystem
{
  public class ExposeAttributes : CoreAction
  {
    public ExposeAttributes( CoreBehaviour sender ) : base( sender )
    {
    }

    public Attributes GetAttributes()
    {
      return (Attributes)GetSender();
    }
  }
}
