// Stand-in for the A* Pathfinding Project's NavGraph (namespace Pathfinding).
namespace Pathfinding
{
    public abstract class NavGraph
    {
    }
}
