/// <summary>
/// Wraps one DateTime, which is DateTime.MinValue by default.
/// </summary>
public struct sCountTime
{
    public System.DateTime countTime;
}
