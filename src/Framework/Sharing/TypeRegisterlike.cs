/*
 * Contract for a registry that stores instances and retrieves one by its concrete subtype.
 */
namespace Framework.Sharing
{
    public interface TypeRegisterlike<RegistreeType>
    {
        void Register(RegistreeType registree);

        ConcreteRegistreeType Get<ConcreteRegistreeType>()
            where ConcreteRegistreeType : RegistreeType;
    }
}
