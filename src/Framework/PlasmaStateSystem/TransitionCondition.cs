/*
 * Parameterless predicate delegate returning a bool, used to guard transitions.
 */
namespace Framework.PlasmaStateSystem
{
    public delegate bool TransitionCondition();
}
