/*
 * Contract for hierarchical states that can test substate relations, find a handler for a spark,
 * list their leaf states, set initial substates and run updates.
 */
namespace Framework.PlasmaStateSystem
{
    public interface Statelike : Transitionable
    {
        string GetName();

        bool IsSubstate(Statelike superstate);

        Statelike GetHandler(Sparklike spark);

        Statelike[] GetLeafStates();

        void SetInitialStates(params Statelike[] initialStates);

        void InvokeUpdate();
    }
}
