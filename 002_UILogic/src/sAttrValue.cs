/// <summary>
/// Design-table record; StructReader.ReadsAttrValue fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sAttrValue
{
    /// <summary>
    /// These fields have the same names and widths as sBattleAtrr's, which lists them by name and
    /// adds Relation.
    /// </summary>
    public ushort ID;
    /// <summary>
    /// Attack, MagicAtk, Hp and Defense are the only uint fields. The rest fit in a ushort or a
    /// byte.
    /// </summary>
    public uint Attack;
    public uint MagicAtk;
    public ushort Heal;
    public uint Hp;
    public uint Defense;
    public ushort Speed;
    public ushort Hit;
    public ushort Dodge;
    public byte AtkBack;
    public byte Guard;
    public ushort GuardValue;
    public ushort IncDamage;
    public ushort DecDamage;
    public ushort BuffHit;
    public ushort BuffDodge;
    public ushort BreakValue;
    public ushort BreakAdd;
    public ushort ArmorValue;
    public ushort ArmorDec;
    public ushort SpAdd;
    public ushort InitAction;
    /// <summary>
    /// A byte, so 0 to 255, like AtkBack and Guard.
    /// </summary>
    public byte UniteRate;
}
