namespace Effect
{
    /// <summary>
    /// Particle effects played by id through EffectSys.
    /// </summary>
    public enum ParticlePath : ushort
    {
        IMG_XX01_VFX_Alert_Golden_R_V02,
    }
}
