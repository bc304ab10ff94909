/*
 * Contract for objects holding a set of states: set initial states, read them back, and test
 * membership.
 */
namespace Framework.PlasmaStateSystem
{
    public interface Statable
    {
        void SetInitialState(params Statelike[] state);

        Statelike[] GetState();

        bool HasState(Statelike state);
    }
}
