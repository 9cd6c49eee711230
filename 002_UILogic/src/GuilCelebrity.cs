public struct GuilCelebrity
{
    /// <summary>
    /// ManID is the holder of the title given by SubKind.
    /// </summary>
    public ushort SubKind; //稱號編號
    public byte Rank;      //職稱
    public uint ManID;     //角色ID
}
