/*
 * Contract for objects that write their state into an ObjectDataMap, returning a map, and read it
 * back.
 */
namespace Framework.GuardianSaveSystem
{
    public interface Savable
    {
        ObjectDataMap Save(ObjectDataMap data);

        void Load(ObjectDataMap data);
    }
}
