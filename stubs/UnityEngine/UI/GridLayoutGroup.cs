// Stand-in for the engine's UI: UnityEngine.UI.GridLayoutGroup, the settings of a grid of children.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Holds the grid's cell size and spacing; nothing is laid out here.</summary>
    public class GridLayoutGroup : UIBehaviour
    {
        private Vector2 mCellSize = new Vector2(100f, 100f);

        private Vector2 mSpacing = Vector2.zero;

        public Vector2 cellSize
        {
            get { return mCellSize; }
            set { mCellSize = value; }
        }

        public Vector2 spacing
        {
            get { return mSpacing; }
            set { mSpacing = value; }
        }
    }
}
