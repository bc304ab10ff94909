/*
 * Tests the Stat modifier system, with each test starting from a fresh Stat with base value 1
 * built in Setup. The tests check that a superstat's modifiers carry through one and two levels of
 * superstat. They also check adding modifiers, removing them by instance or by type and strength,
 * and how shift and scale modifiers combine in GetValue. The test values show that a shift adds
 * its strength and a scale adds the base times strength minus one.
 */
using Framework.StatSystem;
using Testing.Root;
using UnityEngine;

namespace Testing.StatSystem
{
    public class StatTests : Tests
    {
        private Stat stat;

        public void Setup()
        {
            stat = new Stat(baseValue: 1);
        }

        public void Shutdown()
        {
            stat = null;
        }

        public void SetSuperstatTest()
        {
            Stat superstat = new Stat(baseValue: 1);
            superstat.AddModifier(new ScaleModifier(2));
            stat.SetSuperstat(superstat);

            // The superstat's modifier counts toward this stat's list even though the stat has no
            // modifier of its own.
            Assert(stat.GetModifiers().Count, 1, "Modifier count = 1");
            // ScaleModifier(2) on base 1 gives 1 + 1 × (2 − 1) = 2; exact float equality holds
            // because the result is exactly representable.
            Assert(stat.GetValue(), 2f, "Value = 2");
        }

        public void SetSuperstatTest_SuperSuper()
        {
            Stat superstat = new Stat(baseValue: 1);
            superstat.AddModifier(new ScaleModifier(2));

            Stat superSuperstat = new Stat(baseValue: 1);
            superSuperstat.AddModifier(new ShiftModifier(1));

            superSuperstat.SetSuperstat(superstat);

            // Links the chain stat → superSuperstat → superstat, with the upper pair already
            // joined above.
            stat.SetSuperstat(superSuperstat);

            Assert(stat.GetModifiers().Count, 2, "Modifier count = 2");
            // Modifiers chain through both superstat levels: 1 + 1 × (2 − 1) + 1 = 3, two
            // modifiers in total.
            Assert(stat.GetValue(), 3f, "Value = 3");
        }

        public void AddModifierTest()
        {
            stat.AddModifier(new ShiftModifier(1));

            // A shift adds its strength: 1 + 1 = 2.
            Assert(stat.GetValue(), 2f, "Value = 2");
            Assert(stat.GetModifiers().Count, 1, "Modifier count = 1");
        }

        public void RemoveModifierTest()
        {
            ShiftModifier shiftModifier = new ShiftModifier(1);
            stat.AddModifier(shiftModifier);
            Assert(stat.GetModifiers().Count, 1, "Modifier count = 1");
            stat.RemoveModifier(shiftModifier);

            // Removal by instance brings the value back to the base of 1.
            Assert(stat.GetValue(), 1f, "Value = 1");
            Assert(stat.GetModifiers().Count, 0, "Modifier count = 0");
        }

        public void RemoveModifierTest_TypeAndStrength()
        {
            ShiftModifier shiftModifier = new ShiftModifier(1);
            ScaleModifier scaleModifier = new ScaleModifier(1);

            stat.AddModifier(shiftModifier);
            stat.AddModifier(scaleModifier);

            Assert(stat.GetModifiers().Count, 2, "Modifier count = 2");

            // Removes the ShiftModifier of strength 1 by type and strength and leaves the scale
            // modifier.
            stat.RemoveModifier<ShiftModifier>(1);

            // The remaining ScaleModifier(1) adds 1 × (1 − 1) = 0, so the value stays at the base
            // of 1.
            Assert(stat.GetValue(), 1f, "Value = 1");
            Assert(stat.GetModifiers().Count, 1, "Modifier count = 1");
        }

        public void GetValueTest_ShiftScale()
        {
            ShiftModifier shiftModifier = new ShiftModifier(1);
            ScaleModifier scaleModifier = new ScaleModifier(3);

            stat.AddModifier(shiftModifier);
            stat.AddModifier(scaleModifier);

            // The shift adds 1 and the scale adds the base times 2: 1 + 1 + 1 × (3 − 1) = 4.
            Assert(stat.GetValue(), 4f, "Value = 4");
        }

        public void GetValueTest_ScaleScale()
        {
            ScaleModifier scaleModifier_A = new ScaleModifier(1.5f);
            ScaleModifier scaleModifier_B = new ScaleModifier(3);

            stat.AddModifier(scaleModifier_A);
            stat.AddModifier(scaleModifier_B);

            // Scales add rather than multiply: 1 + 1 × 0.5 + 1 × 2 = 3.5, not 1 × 1.5 × 3 = 4.5.
            Assert(stat.GetValue(), 3.5f, "Value = 3.5");
        }

        public void GetValueTest_ShiftShift()
        {
            ShiftModifier shiftModifier_A = new ShiftModifier(1);
            ShiftModifier shiftModifier_B = new ShiftModifier(-1);

            stat.AddModifier(shiftModifier_A);
            stat.AddModifier(shiftModifier_B);

            // Opposite shifts cancel: 1 + 1 − 1 = 1.
            Assert(stat.GetValue(), 1f, "Value = 1");
        }

        private void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
