public static partial class GConst
{
    /// <summary>
    /// UI particle effects played by id.
    /// </summary>
    public enum EParticle_UI : ushort
    {
        SkillEnhance,
    }
}
