// Stand-in for the engine's UI: UnityEngine.UI.VertexHelper, the vertices a graphic's mesh is built from.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        /// <summary>
        /// Lacking Unity's AddVert, this stub's lists stay empty, so any index throws.
        /// </summary>
        private readonly List<UIVertex> mVertices = new List<UIVertex>();

        private readonly List<int> mIndices = new List<int>();

        public int currentVertCount
        {
            get { return mVertices.Count; }
        }

        public int currentIndexCount
        {
            get { return mIndices.Count; }
        }

        public void Clear()
        {
            mVertices.Clear();
            mIndices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = mVertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            mVertices[i] = vertex;
        }
    }
}
