/// <summary>
/// 980x settings: the item ID formats of its MyCard and Alipay packs.
/// </summary>
public abstract class CashFlowData980x : CashFlowDataBase
{
    public abstract string MyCardItmeIdFormat { get; }

    public abstract string AlipayItmeIdFormat { get; }
}
