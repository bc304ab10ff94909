/*
 * Contract for objects that register transitions keyed by spark type, optionally guarded by a
 * TransitionCondition, and apply a spark to get the resulting states. It also has hooks that run
 * on enter and exit.
 */
namespace Framework.PlasmaStateSystem
{
    public interface Transitionable
    {
        void SetTransition<SparkType>(Statelike targetState)
            where SparkType : Sparklike;

        void SetTransition<SparkType>(Statelike targetState, TransitionCondition condition)
            where SparkType : Sparklike;

        Statelike[] Transition(Sparklike spark);

        void InvokeEnter();

        void InvokeExit();
    }
}
