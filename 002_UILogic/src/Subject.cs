/*
 * Keeps an ordered list of watchers for one payload type, and on each Notify calls OnStateChange
 * on every non-null entry by index.
 */
using System.Collections.Generic;

public class Subject<T> : ISubject<T>
{
    private List<IWatcher<T>> mWatchList;

    public Subject()
    {
        mWatchList = new List<IWatcher<T>>();
    }

    public void Register(IWatcher<T> watch)
    {
        // A watcher already in the list by reference is skipped, so registering twice still means
        // one call per Notify.
        if (mWatchList.Find( x => x == watch) != null)
            return;
        mWatchList.Add(watch);
    }

    public void UnRegister(IWatcher<T> watch)
    {
        mWatchList.Remove(watch);
    }

    public void Notify(T state)
    {
        if (mWatchList.Count > 0)
        {
            for (int i = 0; i < mWatchList.Count; i++)
            {
                if (mWatchList[i] != null)
                    mWatchList[i].OnStateChange(state);
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < mWatchList.Count; i++)
        {
            if (mWatchList[i] != null) mWatchList[i] = null;
        }
        mWatchList.Clear();
    }
}
