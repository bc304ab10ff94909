/*
 * Contract for numeric values adjusted by modifiers: add a modifier, remove one by instance or by
 * type and strength, list them, and read the base, current and modified values.
 */
using System.Collections.Generic;

namespace Framework.StatSystem
{
    public interface ModifiableVariable
    {
        void AddModifier(Modifierlike modifier);

        void RemoveModifier(Modifierlike modifier);

        void RemoveModifier<ModifierType>(float strength)
            where ModifierType : Modifierlike;

        List<Modifierlike> GetModifiers();

        float GetValue();

        float GetCurrentValue();

        float GetBaseValue();
    }
}
