/// <summary>
/// Pairs a ushort effect ID with an EModelBone.
/// </summary>
public struct sModelEffect
{
    public EModelBone Bone;
    public ushort ID;
}
