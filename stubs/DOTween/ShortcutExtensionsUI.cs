// Stand-in for DOTween's UI shortcuts (namespace DG.Tweening): colour and fade tweens of uGUI graphics.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensionsUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color start = Color.white;
            return new Tweener(target, duration, () => start = target.color,
                t => target.color = new Color(start.r + (endValue.r - start.r) * t, start.g + (endValue.g - start.g) * t,
                    start.b + (endValue.b - start.b) * t, start.a + (endValue.a - start.a) * t));
        }

        /// <summary>Tweens the alpha alone.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.color.a, t =>
            {
                Color c = target.color;
                c.a = start + (endValue - start) * t;
                target.color = c;
            });
        }

        /// <summary>
        /// The add-on blends several such tweens on one graphic by adding their changes; here each
        /// one runs the colour from where it stands to endValue, as DOColor does.
        /// </summary>
        public static Tweener DOBlendableColor(this Graphic target, Color endValue, float duration)
        {
            return DOColor(target, endValue, duration);
        }
    }
}
