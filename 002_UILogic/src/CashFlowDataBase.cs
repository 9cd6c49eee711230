/// <summary>
/// Settings of one payment channel for one region. The account and server fields are the
/// logged-in player's; each region's class gives its game type and channel keys.
/// </summary>
public abstract class CashFlowDataBase
{
    public abstract string GameType { get; }

    public string Account { get { return Singleton<GPlayerData>.Inst.Role.Account; } }

    public int DB_ID { get { return Singleton<GPlayerData>.Inst.DBID; } }

    public int GS_ID { get { return Singleton<GPlayerData>.Inst.GSID; } }

    public uint ManID { get { return Singleton<GPlayerData>.Inst.ManID; } }

    /// <summary>
    /// The channel's signing key; no region in the project supplies one.
    /// </summary>
    public virtual string HashKey { get { return string.Empty; } }
}
