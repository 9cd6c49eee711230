/// <summary> 通知系統介面 </summary>
/// <typeparam name="T">監看項目系統類別</typeparam>
public interface ISubject<T>
{
    /// <summary>
    /// Notify passes the state to every registered watcher.
    /// </summary>
    void Register(IWatcher<T> watch);
    void UnRegister(IWatcher<T> watch);
    void Notify(T state);
}
