/*
 * Contract for a transition: its target state, an optional condition, and a check of whether it
 * passes.
 */
namespace Framework.PlasmaStateSystem
{
    public interface Transitionlike
    {
        Statelike GetState();

        TransitionCondition GetCondition();

        bool IsConditional();

        bool Passes();
    }
}
