/*
 * A leaderboard title entry whose Click takes a GameObject, a ushort and a bool.
 */
using UnityEngine;

public struct sLeaderTitle
{
    public System.Action<GameObject, ushort, bool> Click;
    public string Name;
    public ELeaderTitleKind TitleKind;
    public ushort Value1;
    public bool Value2;
}
