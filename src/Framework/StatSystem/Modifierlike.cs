/*
 * Contract for modifiers that report a strength and compute a value from a ModifiableVariable.
 */
namespace Framework.StatSystem
{
    public interface Modifierlike
    {
        float GetStrength();

        float Apply(ModifiableVariable variable);
    }
}
