using UnityEngine;

/// <summary>
/// A scene NPC as the navigation and targeting code sees it: its growth data, whether it is
/// shown, and where it stands.
/// </summary>
public class NpcDataEx
{
    public sClientGrow GrowData;
    public bool Visible;
    public Vector3 Position;
}
