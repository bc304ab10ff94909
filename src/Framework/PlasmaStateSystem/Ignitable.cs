/*
 * Contract for objects that accept a Sparklike through a single Ignite call.
 */
namespace Framework.PlasmaStateSystem
{
    public interface Ignitable
    {
        void Ignite(Sparklike spark);
    }
}
