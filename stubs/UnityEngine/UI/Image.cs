// Stand-in for the engine's UI: UnityEngine.UI.Image, a sprite on the screen.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private Sprite mSprite;

        private Sprite mOverrideSprite;

        private float mFillAmount = 1f;

        public Sprite sprite
        {
            get { return mSprite; }
            set { mSprite = value; }
        }

        /// <summary>Shown in place of sprite while set; reads sprite when not.</summary>
        public Sprite overrideSprite
        {
            get { return mOverrideSprite != null ? mOverrideSprite : mSprite; }
            set { mOverrideSprite = value; }
        }

        /// <summary>How much of a filled image shows, 0 to 1.</summary>
        public float fillAmount
        {
            get { return mFillAmount; }
            set { mFillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>Sizes the element to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            if (shown != null && rectTransform != null)
            {
                rectTransform.anchorMax = rectTransform.anchorMin;
                rectTransform.sizeDelta = new Vector2(shown.rect.width, shown.rect.height);
            }
        }
    }
}
