/// <summary>
/// 狀態類別
/// </summary>
public interface IState<T>
{
    /// <summary>
    /// A state is entered once, executed repeatedly, then exited by the FSM.
    /// </summary>
    void Enter(FSM<T> e);
    void Execute(FSM<T> e);
    void Exit(FSM<T> e);
}
