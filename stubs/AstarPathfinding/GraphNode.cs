// Stand-in for the A* Pathfinding Project's GraphNode (namespace Pathfinding).
namespace Pathfinding
{
    public abstract class GraphNode
    {
    }
}
