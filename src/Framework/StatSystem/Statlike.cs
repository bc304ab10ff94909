/*
 * A named ModifiableVariable that can be linked to a superstat.
 */
namespace Framework.StatSystem
{
    public interface Statlike : ModifiableVariable
    {
        string GetName();

        void SetSuperstat(Statlike stat);
    }
}
