using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.EngineUI
{
    /// <summary>
    /// A strip of grid cells in a 300-wide view: 100-wide cells 10 apart on 500-wide content with
    /// five children; more than three shown cells scroll.
    /// </summary>
    [Collection("EngineLoop")]
    public class CentreScrollTests
    {
        private readonly ScrollRect mScroll;
        private readonly RectTransform mContent;
        private readonly CentreScroll mCentre;

        public CentreScrollTests()
        {
            GameObject view = new GameObject("Scroll");
            mScroll = view.AddComponent<ScrollRect>();
            ((RectTransform)view.transform).sizeDelta = new Vector2(300f, 100f);

            GameObject strip = new GameObject("Content");
            mContent = strip.AddComponent<RectTransform>();
            mContent.SetParent(view.transform, false);
            mContent.sizeDelta = new Vector2(500f, 100f);
            GridLayoutGroup grid = strip.AddComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(100f, 100f);
            grid.spacing = new Vector2(10f, 0f);
            for (int i = 0; i < 5; i++)
            {
                new GameObject("Cell" + i).AddComponent<RectTransform>().SetParent(mContent, false);
            }
            mScroll.content = mContent;

            mCentre = strip.AddComponent<CentreScroll>();
            mCentre.mScrollRect = mScroll;
            typeof(CentreScroll).GetField("mUnscrollableLimit", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mCentre, 3);
        }

        /// <summary>Left edge of the content in the view's space.</summary>
        private float ContentLeft()
        {
            return mContent.localPosition.x + mContent.rect.xMin;
        }

        [Fact]
        public void FewCellsSitCentredAndDoNotScroll()
        {
            mCentre.Initialize(2);

            // Two 100-wide cells in a 300-wide view leave 50 on each side.
            Assert.False(mScroll.horizontal);
            Assert.Equal(-100f, ContentLeft(), 3);
            Assert.Equal(-0.25f, mScroll.horizontalNormalizedPosition, 3);
        }

        [Fact]
        public void DragPastTheLastShownCellIsClamped()
        {
            mCentre.Initialize(4);
            Assert.True(mScroll.horizontal);
            Assert.Equal(-150f, ContentLeft(), 3);

            mScroll.GetComponent<ScrollController>().OnBeginDrag(new PointerEventData(null));
            mScroll.horizontalNormalizedPosition = 1f;
            EngineLoop.RunFrame(0.02f);

            // The fourth cell ends flush with the right edge: (400 + 30 - 300) / 200.
            Assert.Equal(0.65f, mScroll.horizontalNormalizedPosition, 3);
        }
    }
}
