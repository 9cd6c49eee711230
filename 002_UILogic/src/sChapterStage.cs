/// <summary>
/// Design-table record; StructReader.ReadsChapterStage fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sChapterStage : GetAllTextID
{
    public uint ID;
    public uint StageName;
    public EChapterBaselType Type;
    public EChapterBaseKind Kind;
    public byte Power;
    public ushort BattleNumber;
    public ushort StageIcon;
    public ushort PrizedID;
    public ushort Level;
    public ushort Challenge;
    public byte ChallengeTime;
    public ESpecialStintKind SpecialStintKind;
    public byte SpecialStintValue;
    public ushort StageOpenFlag;
    public ushort PassFlag;
    public ushort TwoStarFlag;
    /// <summary>
    /// TwoStarName and ThreeStarName are uint text IDs, while the star flags beside them are
    /// ushort.
    /// </summary>
    public uint TwoStarName;
    public ushort ThreeStarFlag;
    public uint ThreeStarName;
    public byte OsVerion;

    /// <summary>
    /// Builds a new three-element array on every call, ordered StageName, TwoStarName,
    /// ThreeStarName. Zero IDs are kept, not dropped.
    /// </summary>
    public uint[] GetAllTextID()
    {
        return new uint[] { StageName, TwoStarName, ThreeStarName };
    }
}
