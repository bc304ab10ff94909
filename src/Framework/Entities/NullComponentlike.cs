namespace Framework.Entities
{
    /// <summary>
    /// A stand-in entity component that hands out copies of itself.
    /// </summary>
    public interface NullComponentlike
    {
        CoreBehaviour Clone();
    }
}
