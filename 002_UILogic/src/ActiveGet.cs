/*
 * Holds an update id and its callback; Clear resets both to empty.
 */
using UnityEngine;

public class ActiveGet
{
    public ushort UpdateId;
    public ActiveUpdateCallback CallBack;

    public ActiveGet()
    {
    }

    public void Clear()
    {
        UpdateId = 0;
        CallBack = null;
    }
}
