/*
 * Enumerates four key states: Pressed, Released, Up and Down.
 */
namespace Framework.ActorComponents
{
    public enum KeyState
    {
        Pressed,
        Released,
        Up,
        Down
    }
}
