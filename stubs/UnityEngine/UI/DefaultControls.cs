// Stand-in for the engine's UI: UnityEngine.UI.DefaultControls, which makes UI objects from code.
namespace UnityEngine.UI
{
    public static class DefaultControls
    {
        /// <summary>The sprites new controls may use; an Image needs none.</summary>
        public struct Resources
        {
        }

        /// <summary>A new object "Image" with a 100x100 RectTransform and an Image.</summary>
        public static GameObject CreateImage(Resources resources)
        {
            GameObject go = new GameObject("Image");
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(100f, 100f);
            go.AddComponent<Image>();
            return go;
        }
    }
}
