// Stand-in for the engine's UI: UnityEngine.UI.Outline, the outline effect on a label.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Outline : UIBehaviour
    {
        private Color mEffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return mEffectColor; }
            set { mEffectColor = value; }
        }
    }
}
