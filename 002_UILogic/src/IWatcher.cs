/// <summary>
/// 監看者
/// </summary>
/// <typeparam name="T">監看項目系統類別</typeparam>
public interface IWatcher<T>
{
    /// <summary>
    /// Called by ISubject.Notify with the new state.
    /// </summary>
    void OnStateChange(T state);
}
