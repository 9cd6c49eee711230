// Stand-in for the A* Pathfinding Project's Path (namespace Pathfinding).
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    /// <summary>A computed path: its waypoints in world space (empty when nothing was found).</summary>
    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
    }
}
