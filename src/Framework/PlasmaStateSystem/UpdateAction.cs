/*
 * Parameterless void callback delegate for per-update state actions.
 */
namespace Framework.PlasmaStateSystem
{
    public delegate void UpdateAction();
}
