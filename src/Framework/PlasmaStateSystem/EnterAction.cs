/*
 * Parameterless void callback delegate for state-enter actions.
 */
namespace Framework.PlasmaStateSystem
{
    public delegate void EnterAction();
}
