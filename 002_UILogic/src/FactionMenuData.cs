/// <summary>
/// One row of the faction list.
/// </summary>
public struct FactionMenuData
{
    public ushort ID;//幫派ID
    public string Name;//幫派名稱
    public int Level;//幫派等級
    public byte Country;//幫派國家
    public int Num;//幫派人數
    public int NumMax;//幫派上限
    public string LeaderName;//幫主
    /// <summary>
    /// Compared with NumMax for capacity. Limit is the join threshold.
    /// </summary>
    public ushort Limit;//門檻
    public byte State;//審核方式
    public bool IsJoin;//是否申請過
}
