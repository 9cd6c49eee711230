/*
 * Groups a main name, an asset name and an EndEvent callback in one object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TempData //暫存使用
{
    public string MainName;
    public string AstName;
    public EndEvent TempEvent;
    public TempData(string mName, string aName, EndEvent eEvent)
    {
        MainName = mName;
        AstName = aName;
        TempEvent = eEvent;
    }
}
