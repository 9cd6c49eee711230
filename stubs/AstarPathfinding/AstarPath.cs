// Stand-in for the A* Pathfinding Project's AstarPath component: a plain stand-in that holds graphs and scans nothing.
using Pathfinding;
using UnityEngine;

/// <summary>
/// The scene's path-finding core. The one awake last is AstarPath.active.
/// </summary>
public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public AstarData astarData = new AstarData();

    public NavGraph[] graphs
    {
        get { return astarData.graphs; }
    }

    private void Awake()
    {
        active = this;
    }
}
