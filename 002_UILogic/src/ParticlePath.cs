namespace Effect
{
    /// <summary>
    /// Particle effects played by id through EffectSys (id 0 plays no effect, so ids start at 1).
    /// </summary>
    public enum ParticlePath : ushort
    {
        IMG_XX01_VFX_Alert_Golden_R_V02 = 1,
    }
}
