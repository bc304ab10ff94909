/*
 * Contract for behaviours that export their state as a DataCollection and restore it from one.
 */
namespace Framework.DataHandling
{
    public interface ISavableBehaviour
    {
        DataCollection SaveData();

        void LoadData(DataCollection data);
    }
}
