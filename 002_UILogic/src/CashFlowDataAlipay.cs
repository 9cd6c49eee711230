/// <summary>
/// Alipay settings: each region gives its partner, key and seller.
/// </summary>
public abstract class CashFlowDataAlipay : CashFlowDataBase, IAlipayData
{
    public abstract string APPID { get; }

    public abstract string Key { get; }

    /// <summary>
    /// The project's name unless the region gives another.
    /// </summary>
    public virtual string ProjectName { get { return GConst.Project_Name; } }

    public abstract string Seller { get; }
}
