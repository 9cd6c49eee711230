/// <summary>
/// Particle ids; ENCOUNTERFIGHTSCENE_EFFECT is the only member, implicitly 0.
/// </summary>
public enum ParticleId
{
    ENCOUNTERFIGHTSCENE_EFFECT,
}
