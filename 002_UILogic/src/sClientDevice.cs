/// <summary>
/// Design-table record; StructReader.ReadsClientDevice fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sClientDevice
{
    public ushort SceneIndex;
    public ushort NpcID;
    public byte Version;
    public byte Nation;
    public byte Open;
    public uint EventID;
    public ushort SceneID;
    public sPosition InitPos;
    public sPosition EndingPos;
    public ushort FaceDirection;
    public byte MapShowMode;
    public uint NameID;
    public uint TitleID;
    public ushort ScalePercent;
    public byte IdlePlay;
    public byte ResetMode;
    public byte ResetTime;
    public byte isTrigger;
    public byte DefaultAppear;
}
