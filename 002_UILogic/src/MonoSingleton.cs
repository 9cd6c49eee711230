using UnityEngine;

/// <summary>
/// Component singleton: on first use it makes a GameObject named after T, adds T to it and calls
/// Init. Destroying the object calls OnDestroyInst and drops the instance.
/// </summary>
public class MonoSingleton<T> : MonoBehaviourEx where T : MonoBehaviour
{
    private static T mInst;

    public static T Inst
    {
        get
        {
            if (mInst == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                mInst = go.AddComponent<T>();
                MonoSingleton<T> inst = mInst as MonoSingleton<T>;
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

    /// <summary>
    /// The name the singleton's object goes by.
    /// </summary>
    public virtual string ResName
    {
        get { return typeof(T).Name; }
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnDestroyInst()
    {
    }

    private void OnDestroy()
    {
        if (ReferenceEquals(mInst, this))
        {
            OnDestroyInst();
            mInst = null;
        }
    }
}
