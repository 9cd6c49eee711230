// Stand-in for the Unity engine: LayerMask and the named layers (the project's own names take the free slots 8..31 as they are first asked for).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value { get; set; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int i = s_Names.IndexOf(layerName);
            if (i < 0 && s_Names.Count < 32)
            {
                s_Names.Add(layerName);
                i = s_Names.Count - 1;
            }
            return i;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { value = intVal };
        }
    }
}
