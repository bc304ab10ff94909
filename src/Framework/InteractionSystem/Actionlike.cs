namespace Framework.InteractionSystem
{
    /// <summary>
    /// A message between interactables; its runtime type picks the handlers and subscribers.
    /// </summary>
    public interface Actionlike
    {
    }
}
