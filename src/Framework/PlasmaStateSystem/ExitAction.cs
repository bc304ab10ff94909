/*
 * Parameterless void callback delegate for state-exit actions.
 */
namespace Framework.PlasmaStateSystem
{
    public delegate void ExitAction();
}
