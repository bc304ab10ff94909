namespace Framework.PlasmaStateSystem
{
    /// <summary>
    /// An event for a state machine; its runtime type picks the transition.
    /// </summary>
    public interface Sparklike
    {
    }
}
