// Stand-in for the A* Pathfinding Project's scan Progress (namespace Pathfinding).
namespace Pathfinding
{
    public struct Progress
    {
    }
}
