/// <summary>
/// Friday settings. The project holds no add-point endpoint or check code for it.
/// </summary>
public abstract class CashFlowDataFriday : CashFlowDataBase, IFridayData
{
    public virtual string CheckCode { get { return string.Empty; } }

    public virtual string AddUrl { get { return string.Empty; } }
}
