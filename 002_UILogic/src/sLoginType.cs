/// <summary>
/// The role a login answer carries (1-71, 1-80 and the 1-72 create-role answer), read with
/// TPacket.GetBufToType in the order written here, little-endian; a string is a u16 byte count
/// then UTF-8, a DateTime an f64 OLE Automation date:
/// ManID u32, Account str, Name str, Sex u8, Arms u8, BornTime f64, Vip (Lv u8, Exp u32),
/// Money u32, GoldMoney u32, FakeMoney u32, Bonus u32, ActivityCoin u32, HonorCoin u32,
/// PKCoin u32, SoulStone u32, SkillPoint u32, Reputation u32, CampValue u32, ExpPool u32,
/// GrowItemValue u32, GuildID u16, GuildKind u8, GuildMoney u32, GuildWarValue u32, KillNum u16,
/// TotalCashAdd u8, FBBindId str.
/// The whole answers around it: LoginManager's Receive region.
/// </summary>
public struct sLoginType
{
    public uint ManID;
    public string Account;
    public string Name;
    public byte Sex;
    public byte Arms;
    public System.DateTime BornTime;
    public sLv1nExp4 Vip;
    public uint Money;
    public uint GoldMoney;
    public uint FakeMoney;
    public uint Bonus;
    public uint ActivityCoin;
    public uint HonorCoin;
    public uint PKCoin;
    public uint SoulStone;
    public uint SkillPoint;
    public uint Reputation;
    public uint CampValue;
    public uint ExpPool;
    public uint GrowItemValue;
    public ushort GuildID;
    public byte GuildKind;
    public uint GuildMoney;
    public uint GuildWarValue;
    public ushort KillNum;
    public byte TotalCashAdd;
    public string FBBindId;
}
