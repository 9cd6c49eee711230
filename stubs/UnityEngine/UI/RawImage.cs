// Stand-in for the engine's UI: UnityEngine.UI.RawImage, a texture on the screen.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        private Texture mTexture;

        public Texture texture
        {
            get { return mTexture; }
            set { mTexture = value; }
        }
    }
}
