// Stand-in for the engine's UI: UnityEngine.UI.RawImage, a texture on the screen.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        private Texture mTexture;

        private Rect mUVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return mTexture; }
            set { mTexture = value; }
        }

        /// <summary>The part of the texture shown, in 0..1 texture coordinates.</summary>
        public Rect uvRect
        {
            get { return mUVRect; }
            set { mUVRect = value; }
        }
    }
}
