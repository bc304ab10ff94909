/*
 * Contract for objects with a single parameterless Update method.
 */
namespace Framework.PlasmaStateSystem
{
    public interface Updatable
    {
        void Update();
    }
}
