/// <summary> 商店購買須使用協議介面 </summary>
public interface IStoreUseProtocal
{
    /// <summary>
    /// ClearProtocal undoes UseProtocal.
    /// </summary>
    void UseProtocal();
    void ClearProtocal();
}
