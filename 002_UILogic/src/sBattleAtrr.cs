/// <summary>
/// Holds sAttrValue's fields except ID, with the same names and widths, listed by name, plus
/// Relation. Attack, MagicAtk, Hp and Defense are uint, and the rest are ushort or byte.
/// </summary>
public struct sBattleAtrr
{
    public ushort ArmorDec;
    public ushort ArmorValue;
    public byte AtkBack;
    public uint Attack;
    public ushort BreakAdd;
    public ushort BreakValue;
    public ushort BuffDodge;
    public ushort BuffHit;
    public ushort DecDamage;
    public uint Defense;
    public ushort Dodge;
    public byte Guard;
    public ushort GuardValue;
    public ushort Heal;
    public ushort Hit;
    public uint Hp;
    public ushort IncDamage;
    public ushort InitAction;
    public uint MagicAtk;
    public ushort SpAdd;
    public ushort Speed;
    public byte Relation;
    public byte UniteRate;
}
