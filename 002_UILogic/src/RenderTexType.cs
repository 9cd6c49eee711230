public static class RenderTexType
{
    /// <summary>The place the pet screen shows its pet in (PetSys.LoadUIPetModel with 0).</summary>
    public const int HitWarNode = 0;
}
