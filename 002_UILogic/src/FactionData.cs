public struct FactionData
{
    /// <summary>
    /// The faction ID is ushort, while member and leader IDs are uint.
    /// </summary>
    public ushort ID;//幫派ID
    public uint LeaderID;//幫主ID
    public string Name;//幫派名稱
    public byte Camp;//國號
    public int Level;//幫派等級
    public int Num;//幫派人數
    public uint Money;//資金
    /// <summary>
    /// Kept separate from Money.
    /// </summary>
    public uint MoneyKeep;//未領取的薪餉金
    public string Bulletin;//布告欄
    public byte ActBoxdNum;//箱子數
    public byte ActRankdNum;//排行榜資料數
    public byte PunchCardToday;//今天打卡次數
    public byte PunchCardYesterday;//昨天打卡次數
    /// <summary>
    /// Money compared against LevelUpMoney decides whether the level-up target is met.
    /// </summary>
    public uint LevelUpMoney;//升級所需的資金
    /// <summary>
    /// Each Now/Max byte pair holds a current count and its cap, each in the range 0 to 255.
    /// </summary>
    public byte DeputyLeaderNumNow;//現在副幫主數
    public byte DeputyLeaderNumMax;//最大副幫主數
    public byte ArmyAdviserNumNow;//現在軍師數
    public byte ArmyAdviserNumMax;//最大軍師數
    public byte ManCountNow;//現在幾位將領
    public byte ManCountMax;//上限幾位將領
    public byte State;//審核方式
    /// <summary>
    /// Index into AddMemberLevelLimitAy for the level threshold currently chosen.
    /// </summary>
    public byte AddMemberLevelLimitIdx;//目前設定層
    public ushort[] AddMemberLevelLimitAy;//門檻等級
    /// <summary>
    /// Two-dimensional byte tables. This struct fixes neither dimension.
    /// </summary>
    public byte[,] PurviewLimitedNowAy;//現在權限
    public byte[,] PurviewLimitOperableAy;//可編輯的權限
}
