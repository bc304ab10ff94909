/*
 * Contract for objects that can report the Interactable that sent them.
 */
namespace Framework.InteractionSystem
{
    public interface Receivable
    {
        Interactable GetSender();
    }
}
