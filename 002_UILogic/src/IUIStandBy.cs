/// <summary>
/// UI待命確認介面
/// </summary>
public interface IUIStandBy 
{
    /// <summary>
    /// UI是否待命中
    /// </summary>
    bool StandBy { get; }
}
