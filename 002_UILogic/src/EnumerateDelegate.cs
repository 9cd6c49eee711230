using System;
using System.Collections.Generic;

/// <summary>
/// One delegate per value of the enum TEnum, given in the enum's value order; Action(value)
/// returns the one for that value (a value past the last delegate has none).
/// </summary>
public class EnumerateDelegate<TEnum, TDelegate> where TEnum : struct
{
    private Dictionary<TEnum, TDelegate> mDelegates = new Dictionary<TEnum, TDelegate>();

    public EnumerateDelegate(params TDelegate[] delegates)
    {
        Array values = Enum.GetValues(typeof(TEnum));
        for (int i = 0; i < values.Length && i < delegates.Length; i++)
        {
            mDelegates[(TEnum)values.GetValue(i)] = delegates[i];
        }
    }

    public TDelegate Action(TEnum value)
    {
        return mDelegates[value];
    }
}
