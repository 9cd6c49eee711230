// Stand-in for the A* Pathfinding Project's RecastGraph (namespace Pathfinding).
using UnityEngine;

namespace Pathfinding
{
    public class RecastGraph : NavGraph
    {
        public Vector3 forcedBoundsSize;
    }
}
