/// <summary>
/// MyCard settings. The project holds no live MyCard endpoints or check code, so the channel
/// runs in sandbox mode.
/// </summary>
public abstract class CashFlowDataMyCard : CashFlowDataBase, IMyCardData
{
    public virtual string CheckCode { get { return string.Empty; } }

    public virtual string MyCardAddUrl { get { return string.Empty; } }

    public virtual string MyCardAuthUrl { get { return string.Empty; } }

    public virtual bool SandBoxMode { get { return true; } }
}
