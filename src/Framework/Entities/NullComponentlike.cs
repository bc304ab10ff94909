namespace Framework.Entities
{
    /// <summary>
    /// A null entity component that hands out copies of itself.
    /// </summary>
    public interface NullComponentlike
    {
        CoreBehaviour Clone();
    }
}
