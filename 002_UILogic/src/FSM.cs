using System.Collections.Generic;

/// <summary>
/// State machine over the values of T: SetState gives each value its state, setting Event moves
/// to that value's state (Exit of the old, Enter of the new) and UpdateState runs the current
/// state's Execute.
/// </summary>
public class FSM<T>
{
    private Dictionary<T, IState<T>> mStates = new Dictionary<T, IState<T>>();
    private IState<T> mCurrentState;
    private T mEvent;

    public IState<T> GetCurrentState
    {
        get { return mCurrentState; }
    }

    /// <summary>
    /// Setting the value already current, or one without a state, changes nothing.
    /// </summary>
    public T Event
    {
        get { return mEvent; }
        set
        {
            IState<T> next;
            if (!mStates.TryGetValue(value, out next) || (mCurrentState != null && EqualityComparer<T>.Default.Equals(mEvent, value)))
            {
                return;
            }
            if (mCurrentState != null)
            {
                mCurrentState.Exit(this);
            }
            mEvent = value;
            mCurrentState = next;
            mCurrentState.Enter(this);
        }
    }

    public void SetState(T key, IState<T> state)
    {
        mStates[key] = state;
    }

    public virtual void UpdateState()
    {
        if (mCurrentState != null)
        {
            mCurrentState.Execute(this);
        }
    }
}
