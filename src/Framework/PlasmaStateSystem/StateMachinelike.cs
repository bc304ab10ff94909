namespace Framework.PlasmaStateSystem
{
    /// <summary>
    /// A machine of states that queues sparks and is ticked by its owner.
    /// </summary>
    public interface StateMachinelike : Statable, Ignitable, Updatable
    {
    }
}
