// Stand-in for the A* Pathfinding Project's AstarData (namespace Pathfinding): a plain stand-in that reads no serialized graphs.
namespace Pathfinding
{
    /// <summary>
    /// Holds the graphs. The add-on's serialized graph format is not read: DeserializeGraphs
    /// leaves one empty recast graph (zero bounds) in place of whatever the bytes held.
    /// </summary>
    public class AstarData
    {
        public NavGraph[] graphs = new NavGraph[0];

        public void DeserializeGraphs(byte[] bytes)
        {
            graphs = new NavGraph[] { new RecastGraph() };
        }
    }
}
