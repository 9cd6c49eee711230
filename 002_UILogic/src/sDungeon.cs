/// <summary>
/// Design-table record; StructReader.ReadsDungeon fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sDungeon : GetAllTextID
{
    public uint ID;
    public ushort Dymflag;
    public EDungeonKind Kind;
    public byte WarriorKind;
    public uint Name;
    public uint Contents;
    public uint WarriorName;
    public ushort ModelID;
    public ushort SceneID;
    /// <summary>
    /// PosX and PosY are the only signed fields, so these positions can be negative.
    /// </summary>
    public int PosX;
    public int PosY;
    public ushort PassPrize;
    public ushort AppraisalPrize;
    public ushort AppraisalPrizeFlag;
    public ushort FixedPrize;
    public ushort Level;
    /// <summary>
    /// LimitTimes is a byte, so 0 to 255, while LimitTimesIndex is a ushort.
    /// </summary>
    public byte LimitTimes;
    public ushort LimitTimesIndex;
    public byte PassTime;
    public ESpecialStintKind SpecialStintKind;
    public byte SpecialStintValue;
    public ushort OpenFlag;
    public ushort PassStarFlag;
    public ushort TwoStarFlag;
    public uint TwoStarName;
    public ushort ThreeStarFlag;
    public uint ThreeStarName;
    public byte OsVerion;

    /// <summary>
    /// Returns a new five-element array in the order Name, Contents, WarriorName, TwoStarName,
    /// ThreeStarName. Zero IDs stay in it.
    /// </summary>
    public uint[] GetAllTextID()
    {
        return new uint[] { Name, Contents, WarriorName, TwoStarName, ThreeStarName };
    }
}
