/*
 * Checks that InfiniteScrollSys scrolls to a row as a tween that advances only with EngineLoop
 * frames. A scroll view with one 100-high row template is built by hand and a move to row 20 is
 * started. The content's anchored y is then sampled after the first frame and again after the
 * tween should have ended.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Libraries
{
    /// <summary>
    /// The game's tweens run on engine frames through the DOTween stand-in: InfiniteScrollSys moves
    /// its content to a row with DOAnchorPos, 0.1 s a row.
    /// </summary>
    public class TweenFramesTests
    {
        /// <summary>
        /// Row template that does nothing on update and returns its own GameObject as the unit.
        /// </summary>
        private class Row : MonoBehaviour, IUnitSetup
        {
            public void UpdateUnit(int Count)
            {
            }

            public GameObject Unit
            {
                get { return gameObject; }
            }
        }

        [Fact]
        public void ScrollMovesToTheRowOverFramesAndStopsThere()
        {
            GameObject view = new GameObject("Scroll");
            ScrollRect scroll = view.AddComponent<ScrollRect>();
            scroll.horizontal = false;
            scroll.vertical = true;
            scroll.movementType = ScrollRect.MovementType.Unrestricted;
            GameObject content = new GameObject("Content");
            RectTransform contentRect = content.AddComponent<RectTransform>();
            contentRect.SetParent(view.transform, false);
            GameObject row = new GameObject("Row");
            RectTransform rowRect = row.AddComponent<RectTransform>();
            // The 100 height is the distance per row, so row 20 lies at y = 2000.
            rowRect.sizeDelta = new Vector2(300f, 100f);
            rowRect.SetParent(contentRect, false);
            row.AddComponent<Row>();
            content.AddComponent<InfiniteController>();
            InfiniteScrollSys list = content.AddComponent<InfiniteScrollSys>();

            // 20 rows of 100: 2 s to y = 2000.
            list.MoveToSomeOneForOneUnitByDoTween(20);
            // Starting the tween moves nothing until a frame runs.
            Assert.Equal(0f, contentRect.anchoredPosition.y);

            EngineLoop.RunFrame(0.1f);
            // After 0.1 s of a 2 s tween the content is partway, neither at rest nor at the end.
            Assert.InRange(contentRect.anchoredPosition.y, 1f, 1999f);

            // 25 more frames bring the total to 2.6 s, past the 2 s duration, so y holds its end
            // value (checked to 3 decimals).
            for (int i = 0; i < 25; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.Equal(2000f, contentRect.anchoredPosition.y, 3);
        }
    }
}
