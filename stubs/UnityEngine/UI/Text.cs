// Stand-in for the engine's UI: UnityEngine.UI.Text, a label.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds the string and its settings. There is no font to measure glyphs with, so the
    /// preferred size counts a wide (CJK) character as fontSize and any other as half of it, and a
    /// line as fontSize * lineSpacing; rich text tags take no room.
    /// </summary>
    public class Text : MaskableGraphic
    {
        private static readonly Regex mRichTag = new Regex(@"</?(b|i|size|color|material)(=[^>]*)?>|<quad[^>]*>");

        private string mText = string.Empty;

        private int mFontSize = 14;

        private float mLineSpacing = 1f;

        private TextAnchor mAlignment = TextAnchor.UpperLeft;

        public virtual string text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return mFontSize; }
            set { mFontSize = value; }
        }

        public float lineSpacing
        {
            get { return mLineSpacing; }
            set { mLineSpacing = value; }
        }

        public TextAnchor alignment
        {
            get { return mAlignment; }
            set { mAlignment = value; }
        }

        /// <summary>Width of the longest line, unwrapped.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in Shown().Split('\n'))
                {
                    widest = Mathf.Max(widest, Width(line));
                }
                return widest;
            }
        }

        /// <summary>Height of the lines, wrapped at the element's width.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float limit = rectTransform != null ? rectTransform.rect.width : 0f;
                int lines = 0;
                foreach (string line in Shown().Split('\n'))
                {
                    float width = Width(line);
                    lines += (limit > 0f && width > limit) ? Mathf.CeilToInt(width / limit) : 1;
                }
                return lines * mFontSize * mLineSpacing;
            }
        }

        private string Shown()
        {
            return mRichTag.Replace(text ?? string.Empty, string.Empty);
        }

        private float Width(string line)
        {
            float width = 0f;
            foreach (char c in line)
            {
                width += c >= 0x1100 ? mFontSize : mFontSize * 0.5f;
            }
            return width;
        }
    }
}
