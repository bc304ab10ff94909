/*
 * Contract for timed effects that are applied to Attributes, removed from them and updated over
 * time.
 */
namespace Framework.StatSystem
{
    public interface StatEffectlike
    {
        float TimeRemaining();

        void Apply(Attributes attributes);

        void Remove(Attributes attributes);

        void Update();
    }
}
