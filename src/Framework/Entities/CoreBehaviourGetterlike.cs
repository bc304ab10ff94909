/*
 * Contract for looking up an attached component by its CoreBehaviour subtype.
 */
namespace Framework.Entities
{
    public interface CoreBehaviourGetterlike
    {
        EntityComponentType GetEntityComponent<EntityComponentType>()
            where EntityComponentType : CoreBehaviour;
    }
}
