/// <summary> 產生實體的工廠介面 </summary>
public interface IFactory<T>
{
    /// <summary>
    /// Each call returns an instance of T.
    /// </summary>
    T GetInstance();
}
