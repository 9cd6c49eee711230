public static partial class GConst
{
    /// <summary>
    /// UI particle effects played by id. No line of the code or its data names SkillEnhance's id
    /// (UI033_OfficeTalent's learn effect); 0 is EffectSys.Play's "no effect", so none plays.
    /// </summary>
    public enum EParticle_UI : ushort
    {
        SkillEnhance,
    }
}
