/*
 * Base action that records its sending Interactable; ToString returns the concrete subclass's
 * name.
 */
namespace Framework.InteractionSystem
{
  public abstract class Action : Actionlike, Receivable
  {
    private Interactable sender;

    protected Action( Interactable sender )
    {
      this.sender = sender;
    }

    public Interactable GetSender()
    {
      return sender;
    }

    public override string ToString()
    {
      return GetType().Name;
    }
  }
}
