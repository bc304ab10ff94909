/*
 * Keeps an actor's stats in a dictionary keyed by stat id and lets modifiers and timed effects
 * change their values. Attributes builds the starter stats and registers its action handlers in
 * Awake, exposes itself in Start, and ticks every held StatEffect each frame. A Stat computes its
 * value on demand: it starts from its base and passes the running value through its superstat's
 * modifiers and then its own. StatEffect adds a group of StatModifiers to the stats when applied.
 * If it has a timer, it takes the same modifier instances back off when the timer runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Framework.Entities;
using Framework.InteractionSystem;
using Framework.StatSystem;
using Assets.Framework.Classes.Experiments;

namespace Framework.StatSystem
{
    [AddComponentMenu("Scripts/Framework/Actor Components/Base/Attributes")]
    public class Attributes : CoreBehaviour
    {
        /// <summary>
        /// Filled in InnerAwake; GetStat and both action handlers read it, so they need Awake to
        /// have run first.
        /// </summary>
        public Dictionary<StatType.Id, Statlike> stats;

        /// <summary>
        /// Effects added through ApplyStatEffect; each one is ticked once per frame in InnerUpdate.
        /// </summary>
        public List<StatEffect> statEffects;

        public Attributes ()
        {
        }

        /// <summary>
        /// Returns the stored stat, or for an unknown id a fresh Stat with base 1 that is not put
        /// into the dictionary.
        /// </summary>
        public Statlike GetStat (StatType.Id id)
        {
            if (!stats.ContainsKey (id)) {
                return new Stat (1f);
            }

            return stats [id];
        }

        /// <summary>
        /// Same lookup, but an unknown id gets a fresh, unstored Stat whose base is the given
        /// value.
        /// </summary>
        public Statlike GetStat (StatType.Id id, float defaultValue)
        {
            if (!stats.ContainsKey (id)) {
                return new Stat (defaultValue);
            }

            return stats [id];
        }

        /// <summary>
        /// Tries id, then fallbackId, then builds an unstored Stat from defaultValue; e.g. with
        /// only WalkSpeed stored, asking for JumpHeight with fallback WalkSpeed returns the stored
        /// WalkSpeed stat itself.
        /// </summary>
        public Statlike GetStat (StatType.Id id, StatType.Id fallbackId, float defaultValue)
        {
            if (!stats.ContainsKey (id)) {
                if (!stats.ContainsKey (fallbackId))
                    return new Stat (defaultValue);

                return stats [fallbackId];
            }

            return stats [id];
        }

        /// <summary>
        /// Stats are created here, before InnerStart exposes this component, so anything receiving
        /// ExposeAttributes sees the starter set. Dictionary.Add throws on a repeated key, so each
        /// starter id must be distinct.
        /// </summary>
        protected override void InnerAwake ()
        {
            // Instantiate core starter stats
            stats = new Dictionary<StatType.Id, Statlike> ();
            stats.Add (StatType.Example, new Stat ("Example", 5f));
            stats.Add (StatType.WalkSpeed, new Stat ("Walk Speed", 1f));
            stats.Add (StatType.JumpHeight, new Stat ("Jump Height", 1f));
            stats.Add (StatType.MaxJumpCount, new Stat ("Jump Count", 1f));

            statEffects = new List<StatEffect> ();

            AddActionHandler<SendModifier> (ApplyModifier);
            AddActionHandler<ApplyStatEffect> (AddStatEffect);
        }

        protected override void InnerStart ()
        {
            // Expose all attributes to others through an action
            SelfInteract (new ExposeAttributes (this));
        }

        protected override void InnerUpdate ()
        {
            // Update all statuses
            for (int i = 0; i < statEffects.Count; i++) {
                statEffects [i].Update ();
            }
        }

        /// <summary>
        /// The id must already be a key in stats, since the indexer throws KeyNotFoundException
        /// otherwise; unlike GetStat, there is no fallback here.
        /// </summary>
        private void ApplyModifier (SendModifier action)
        {
            stats [action.GetStatId ()].AddModifier (action.GetModifier ());
        }

        /// <summary>
        /// Keeps the effect for per-frame ticking, then applies it so its modifiers land on the
        /// matching stats and its timer, if any, starts counting.
        /// </summary>
        private void AddStatEffect (ApplyStatEffect action)
        {
            statEffects.Add (action.GetStatEffect ());
            action.GetStatEffect ().Apply (this);
        }
    }

    /// <summary>
    /// Clone returns a shallow MemberwiseClone, so a clone shares the same stats dictionary and
    /// effect list objects as its source.
    /// </summary>
    public class NullAttributes : Attributes, NullComponentlike
    {
        public NullAttributes () : base ()
        {
        }

        public CoreBehaviour Clone ()
        {
            return (CoreBehaviour)MemberwiseClone ();
        }
    }
    /// <summary>
    /// A Statlike with a fixed value (1 by default) that ignores superstats and modifiers; every
    /// value getter returns that same number.
    /// </summary>
    [Obsolete ("Not currently required")]
    public class NullStat : ModifiableVariable, Statlike
    {
        float value;

        public NullStat ()
        {
            value = 1f;
        }

        public NullStat (float value)
        {
            this.value = value;
        }

        public string GetName ()
        {
            return "Null";
        }

        public void SetSuperstat (Statlike superstat)
        {
            //Manual superstats not allowed for the moment
        }

        public void AddModifier (Modifierlike modifier)
        {
            //Manual modifiers not allowed for the moment
        }

        public void RemoveModifier (Modifierlike modifier)
        {
            //Manual modifiers not allowed for the moment
        }

        public void RemoveModifier<ModifierType> (float strength) where ModifierType : Modifierlike
        {

        }

        public List<Modifierlike> GetModifiers ()
        {
            return new List<Modifierlike> ();
        }

        public float GetValue ()
        {
            return value;
        }

        public float GetCurrentValue ()
        {
            return value;
        }

        public float GetBaseValue ()
        {
            return value;
        }

        public static implicit operator float (NullStat self)
        {
            return self.GetValue ();
        }
    }

    /// <summary>
    /// Scales the base value but applies the change additively by adding base*factor - base to the
    /// running value. E.g. base 2, running 3, factor 1.5 gives 3 + (3 - 2) = 4, so two 1.5 scales
    /// on base 2 give 2, 3, 4, not 4.5.
    /// </summary>
    public class ScaleModifier : Modifierlike
    {

        public float factor;

        public ScaleModifier (float factor)
        {
            this.factor = factor;
        }

        public float GetStrength ()
        {
            return factor;
        }

        public float Apply (ModifiableVariable stat)
        {
            return stat.GetCurrentValue () + (stat.GetBaseValue () * factor - stat.GetBaseValue ());
        }
    }

    /// <summary>
    /// Adds a fixed amount to the running value; GetStrength returns that amount, which
    /// RemoveModifier&lt;ShiftModifier&gt;(strength) matches on.
    /// </summary>
    public class ShiftModifier : Modifierlike
    {

        float ammount;

        public ShiftModifier (float ammount)
        {
            this.ammount = ammount;
        }

        public float GetStrength ()
        {
            return ammount;
        }

        public float Apply (ModifiableVariable stat)
        {
            return stat.GetCurrentValue () + ammount;
        }
    }

    [Serializable]
    public class Stat : ModifiableVariable, Statlike
    {

        string name;

        //The base value is the default, unmodified value of the stat. This is the value from which modifications begin
        float baseValue;
        //The actual current value of the stat as of the last level-up or as affected by any modifiers
        float currentValue;

        //Modifiers directly local to this stat that will affect only this stat
        List<Modifierlike> modifiers;
        //A reference to this stat's enclosing stat (ie. JavaScript.func.Stuff, where JavaScript is the superstat of func
        Statlike superstat;

        /// <summary>
        /// name stays null with this constructor, and currentValue stays 0 until the first GetValue
        /// call.
        /// </summary>
        public Stat (float baseValue)
        {
            this.baseValue = baseValue;
            this.modifiers = new List<Modifierlike> ();
        }

        public Stat (string name, float value) : this(value)
        {
            this.name = name;
        }

        public string GetName ()
        {
            return name;
        }

        public void SetSuperstat (Statlike superstat)
        {
            // Compares references only against this stat itself.
            if (superstat == this) {
                throw new System.ArgumentException ("Superstat is the same as stat it was passed into, will cause an infinite loop!");
            }
            this.superstat = superstat;

        }

        public void AddModifier (Modifierlike modifier)
        {
            modifiers.Add (modifier);
        }

        /// <summary>
        /// ScaleModifier and ShiftModifier do not override Equals, so List.Remove matches the very
        /// instance that was added; this is why StatEffect keeps its modifier objects to remove
        /// them later.
        /// </summary>
        public void RemoveModifier (Modifierlike modifier)
        {
            modifiers.Remove (modifier);
        }

        /// <summary>
        /// Removes at most one modifier: the first whose runtime type is exactly ModifierType
        /// (subclasses do not match) and whose strength equals the given float exactly.
        /// </summary>
        public void RemoveModifier<ModifierType> (float strength) where ModifierType : Modifierlike
        {
            for (int i = 0; i < modifiers.Count; i++) {
                if (modifiers [i].GetType () == typeof(ModifierType) && modifiers [i].GetStrength () == strength) {
                    modifiers.RemoveAt (i);
                    break;
                }
            }
        }

        /// <summary>
        /// Builds a new list on each call, so callers can't change the stored list through it; when
        /// the superstat is a Stat, its part includes that superstat's own superstat modifiers in
        /// turn.
        /// </summary>
        public List<Modifierlike> GetModifiers ()
        {
            List<Modifierlike> returnList = new List<Modifierlike> ();          //Create a new list of modifierlikes

            if (superstat != null) {                                        //If the superstat is valid
                returnList.AddRange (superstat.GetModifiers ());                    //Add all modifireslikes from the superstats
            }

            returnList.AddRange (modifiers);                                    //Add all local modifierslikes

            return returnList;                                                  //Return the composite
        }

        public float GetBaseValue ()
        {
            return baseValue;
        }

        public float GetCurrentValue ()
        {
            return currentValue;
        }

        //Iterates through all the modifiers for this stat and returns the fully modified current value for the stat
        public float GetValue ()
        {
            currentValue = baseValue;                                                   //Make sure to reset the value back to base incase modifiers change

            if (superstat != null) {
                // Each Apply reads this stat's GetCurrentValue, so every modifier sees the result
                // of the ones before it; superstat.GetModifiers is rebuilt on every pass of this
                // loop.
                for (int i = 0; i < superstat.GetModifiers ().Count; i++) {
                    currentValue = superstat.GetModifiers () [i].Apply (this);                  //Process all super-stat modifiers

                }
            }

            // E.g. base 2 with a local ShiftModifier(1) then ScaleModifier(2) runs 2, then 3, then
            // 3 + (4 - 2) = 5.
            for (int i = 0; i < modifiers.Count; i++) {
                currentValue = modifiers [i].Apply (this);                          //Process all local modifiers

            }

            return currentValue;                                                        //Return the fully modified current value
        }

        /// <summary>
        /// Reading a Stat as a number runs GetValue, so it recomputes and overwrites currentValue.
        /// </summary>
        public static implicit operator float (Stat self)
        {
            return self.GetValue ();
        }

        /// <summary>
        /// The cast truncates toward zero: 2.9 gives 2 and -1.5 gives -1.
        /// </summary>
        public static implicit operator int (Stat self)
        {
            return (int)self.GetValue ();
        }
    }

    /// <summary>
    /// timerOn is true only from Apply until the timer runs out, and only for effects built with a
    /// time.
    /// </summary>
    [Serializable]
    public class StatEffect : StatEffectlike
    {
        public bool timerOn;

        StatModifiers statModifiers;
        Utility.UnityTimer effectTimer;
        Attributes attributes;

        public StatEffect (StatModifiers statModifiers)
        {
            timerOn = false;
            this.statModifiers = statModifiers;
        }

        /// <summary>
        /// The timer starts incomplete at 0 and only counts while timerOn is set.
        /// </summary>
        public StatEffect (StatModifiers statModifiers, float time) : this(statModifiers)
        {
            effectTimer = new Utility.UnityTimer (time, false);
        }

        /// <summary>
        /// Wraps one id/modifier pair through the two-argument Add of StatModifiers, which is what
        /// makes the nested collection initializer compile.
        /// </summary>
        public StatEffect (StatType.Id id, Modifierlike modifier, float time) : this(new StatModifiers { { id, modifier } }, time)
        {
        }

        /// <summary>
        /// Seconds left on the timer, e.g. time 5 after 2 counted seconds gives 3; untimed effects
        /// report 0, and after expiry the reset timer reports the full time again.
        /// </summary>
        public float TimeRemaining ()
        {
            if (effectTimer != null) {
                return effectTimer.GetEnd () - effectTimer.GetCurrent ();
            }

            return 0f;
        }

        /// <summary>
        /// Remembers the Attributes for the private Remove used at expiry. Each modifier goes
        /// through GetStat, so an id not stored on the target lands on a new Stat that is not kept.
        /// </summary>
        public void Apply (Attributes attributes)
        {
            this.attributes = attributes;

            if (effectTimer != null) {
                timerOn = true;
            }

            // Apply all modifiers
            for (int i = 0; i < statModifiers.Count; i++) {
                attributes.GetStat (statModifiers [i].id).AddModifier (statModifiers [i].modifier);
            }
        }

        /// <summary>
        /// Takes the same modifier instances off the given Attributes; this is the only way
        /// modifiers come off an untimed effect.
        /// </summary>
        public void Remove (Attributes attributes)
        {
            // Remove all modifiers
            for (int i = 0; i < statModifiers.Count; i++) {
                attributes.GetStat (statModifiers [i].id).RemoveModifier (statModifiers [i].modifier);
            }
        }

        /// <summary>
        /// Called by Attributes.InnerUpdate each frame. On expiry the modifiers come off and the
        /// timer is reset, while timerOn stays false, so the effect is idle until Apply runs again.
        /// </summary>
        public void Update ()
        {
            if (effectTimer != null && timerOn) {
                effectTimer.Advance ();

                if (effectTimer.IsComplete ()) {
                    timerOn = false;
                    Remove ();
                    effectTimer.Reset ();

                }
            }
        }

        /// <summary>
        /// Uses the attributes stored by Apply; that is always set before expiry, since timerOn is
        /// only turned on in Apply.
        /// </summary>
        void Remove ()
        {

            // Remove all modifiers
            for (int i = 0; i < statModifiers.Count; i++) {
                attributes.GetStat (statModifiers [i].id).RemoveModifier (statModifiers [i].modifier);
            }
        }


    }

    /// <summary>
    /// The type of modifier and its type of modification on a stat
    /// </summary>
    public class StatModifier
    {
        public StatType.Id id;
        public Modifierlike modifier;

        public StatModifier (StatType.Id id, Modifierlike modifier)
        {
            this.id = id;
            this.modifier = modifier;
        }
    }

    /// <summary>
    /// A group of stat modifiers
    /// </summary>
    public class StatModifiers : List<StatModifier>
    {
        public StatModifiers () : base ()
        {
        }

        /// <summary>
        /// The two-argument Add lets StatModifiers be filled with collection initializer pairs such
        /// as { { id, modifier } }.
        /// </summary>
        public void Add (StatType.Id id, Modifierlike modifier)
        {
            Add (new StatModifier (id, modifier));
        }
    }
}
