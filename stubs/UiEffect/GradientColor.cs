// Stand-in for the UiEffect add-on's GradientColor (namespace UiEffect): a uGUI effect that shades a graphic from top to bottom colour.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UiEffect
{
    /// <summary>
    /// Holds the two gradient colours; nothing is drawn here, so they only change what a renderer
    /// would show.
    /// </summary>
    public class GradientColor : UIBehaviour
    {
        public Color colorTop = Color.white;
        public Color colorBottom = Color.black;
    }
}
