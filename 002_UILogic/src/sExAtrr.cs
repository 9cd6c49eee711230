/// <summary>
/// Has the same names as sBattleAtrr minus Relation and UniteRate. Attack, Defense, Hp and MagicAtk
/// are signed ints here, so they can hold negative amounts.
/// </summary>
public struct sExAtrr
{
    public ushort ArmorDec;
    public ushort ArmorValue;
    public byte AtkBack;
    public int Attack;
    public ushort BreakAdd;
    public ushort BreakValue;
    public ushort BuffDodge;
    public ushort BuffHit;
    public ushort DecDamage;
    public int Defense;
    public ushort Dodge;
    public byte Guard;
    public ushort GuardValue;
    public ushort Heal;
    public ushort Hit;
    public int Hp;
    public ushort IncDamage;
    public ushort InitAction;
    public int MagicAtk;
    public ushort SpAdd;
    public ushort Speed;
}
