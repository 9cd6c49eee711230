/// <summary>
/// Copies of this struct share one EffectAy list, which stays null by default.
/// </summary>
public struct sDefInfo
{
    public uint DefHp;
    public ushort DefSp;
    public byte CID;
    public ECatchKind CatchKind;
    public EDefType DefType;
    public uint Dmg;
    public int DmgNum;
    public System.Collections.Generic.List<EffectInfo> EffectAy;
    public uint Heal;
    public int HealNum;
    public EHurtType HurtType;
    public byte WID;
}
