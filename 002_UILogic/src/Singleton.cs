using System;

/// <summary>
/// Plain singleton base: the instance is made on first use and Init runs once on it.
/// DestroyInst calls OnDestroyInst and drops the instance, so the next use makes a new one.
/// </summary>
public class Singleton<T> where T : class
{
    private static T mInst;

    public static T Inst
    {
        get
        {
            if (mInst == null)
            {
                mInst = (T)Activator.CreateInstance(typeof(T), true);
                Singleton<T> inst = mInst as Singleton<T>;
                if (inst != null)
                {
                    inst.Init();
                }
            }
            return mInst;
        }
    }

    public static T Instance
    {
        get { return Inst; }
    }

    public static T GetInstance()
    {
        return Inst;
    }

    /// <summary>
    /// True once the instance has been made and not destroyed; reading it never makes one.
    /// </summary>
    public static bool IsExist
    {
        get { return mInst != null; }
    }

    public static void DestroyInst()
    {
        Singleton<T> inst = mInst as Singleton<T>;
        mInst = null;
        if (inst != null)
        {
            inst.OnDestroyInst();
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnDestroyInst()
    {
    }
}
