/*
 * Builds a vertical InfiniteScrollSys list in a 300-high view, with one 300x100 row as its
 * template, and expands it to ten rows. The tests check that SetVerticalBottom moves the content
 * to its end and sets IsVerticalBottom, and that ResetPage brings it back to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.EngineUI
{
    /// <summary>
    /// A vertical recycling list (InfiniteScrollSys) of 100-high rows in a 300-high view, as the
    /// notice screen scrolls it: the agree button needs the list read to the bottom.
    /// </summary>
    [Collection("EngineLoop")]
    public class InfiniteScrollTests
    {
        /// <summary>
        /// The list's unit type: its Unit is its own GameObject and UpdateUnit does nothing, so the
        /// rows carry no data.
        /// </summary>
        private class Row : MonoBehaviour, IUnitSetup
        {
            public GameObject Unit
            {
                get { return gameObject; }
            }

            public void UpdateUnit(int Count)
            {
            }
        }

        private readonly InfiniteScrollSys mList;
        private readonly RectTransform mContent;

        public InfiniteScrollTests()
        {
            GameObject view = new GameObject("Scroll");
            view.AddComponent<ScrollRect>().horizontal = false;
            ((RectTransform)view.transform).sizeDelta = new Vector2(300f, 300f);

            GameObject content = new GameObject("Content");
            // The content stays inactive until its row and InfiniteController are attached, then
            // is activated with both in place.
            content.SetActive(false);
            mContent = content.AddComponent<RectTransform>();
            mContent.SetParent(view.transform, false);
            // With a top-centre pivot and anchors, anchoredPosition.y grows as the content moves
            // up, which the bottom test measures.
            mContent.anchorMin = mContent.anchorMax = mContent.pivot = new Vector2(0.5f, 1f);
            mContent.sizeDelta = new Vector2(300f, 0f);
            RectTransform row = new GameObject("Row").AddComponent<RectTransform>();
            row.sizeDelta = new Vector2(300f, 100f);
            row.gameObject.AddComponent<Row>();
            row.SetParent(mContent, false);
            content.AddComponent<InfiniteController>();
            content.SetActive(true);

            mList = content.GetComponent<InfiniteScrollSys>();
            // Init runs before CommonExpand(10), which gives the list its ten rows.
            mList.Init();
            mList.CommonExpand(10);
        }

        [Fact]
        public void ListScrolledToTheBottomCountsAsRead()
        {
            Assert.False(mList.IsVerticalBottom);

            mList.SetVerticalBottom();

            // 10 rows of 100 in a 300-high view: the content moves up by the 700 hidden below.
            Assert.Equal(700f, mContent.anchoredPosition.y, 3);
            Assert.True(mList.IsVerticalBottom);
        }

        [Fact]
        public void ResetPageReturnsToTheTop()
        {
            mList.SetVerticalBottom();

            mList.ResetPage();

            Assert.False(mList.IsVerticalBottom);
            // In a ScrollRect, a verticalNormalizedPosition of 1 is the top.
            Assert.Equal(1f, mList.ScrollRect.verticalNormalizedPosition, 3);
        }
    }
}
