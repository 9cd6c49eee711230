/// <summary>
/// Particle effect table: the effect ids the code names.
/// </summary>
public static class ParticleEffectCsvData
{
    public enum EffectId
    {
        E_24 = 24,
    }
}
