/*
 * Tests how DragObject handles drags on a tile that is the first of three children of a board. The
 * constructor builds the hierarchy and records every callback as its kind plus the pointer's x.
 * Each test gets a new instance, so the tile starts at local position zero with sibling index 0.
 * The tests check that a drag moves the tile, lifts it to the last index and fires start, drag and
 * finish once each. A tile that is not draggable must do none of this.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests.EngineUI
{
    /// <summary>
    /// A puzzle tile (DragObject) under a board with two other tiles; its drag callbacks are set as
    /// a scene would set them.
    /// </summary>
    [Collection("EngineLoop")]
    public class DragObjectTests
    {
        private readonly DragObject mTile;
        private readonly List<string> mCalls = new List<string>();

        public DragObjectTests()
        {
            Transform board = new GameObject("Board").transform;
            // The tile is added first, so it begins at sibling index 0 below "1" and "2".
            GameObject tile = new GameObject("0");
            tile.transform.SetParent(board, false);
            new GameObject("1").transform.SetParent(board, false);
            new GameObject("2").transform.SetParent(board, false);
            mTile = tile.AddComponent<DragObject>();
            mTile.OnStartDrag = new DragCallBack();
            mTile.OnDragging = new DragCallBack();
            mTile.OnDragFinish = new DragCallBack();
            mTile.OnStartDrag.AddListener(e => mCalls.Add("start " + e.position.x));
            mTile.OnDragging.AddListener(e => mCalls.Add("drag " + e.position.x));
            mTile.OnDragFinish.AddListener(e => mCalls.Add("finish " + e.position.x));
        }

        private static PointerEventData At(float x, float y)
        {
            // The event is created with no EventSystem; only its position is set and read.
            PointerEventData data = new PointerEventData(null);
            data.position = new Vector2(x, y);
            return data;
        }

        [Fact]
        public void DraggedTileFollowsThePointerOnTopOfItsSiblings()
        {
            mTile.Draggable = true;

            mTile.OnBeginDrag(At(10f, 20f));
            Assert.True(mTile.isDrag);
            mTile.OnDrag(At(30f, 40f));
            mTile.OnEndDrag(At(30f, 40f));

            Assert.False(mTile.isDrag);
            Assert.Equal(new[] { "start 10", "drag 30", "finish 30" }, mCalls);
            Assert.Equal(new Vector3(30f, 40f, 0f), mTile.transform.localPosition);
            // Index 2 is the last of three, so the dragged tile ends above both siblings.
            Assert.Equal(2, mTile.transform.GetSiblingIndex());
        }

        [Fact]
        public void TileThatIsNotDraggableStaysPut()
        {
            // Draggable is left at its default, and the test expects that default to refuse the
            // drag.
            mTile.OnBeginDrag(At(10f, 20f));
            mTile.OnDrag(At(30f, 40f));

            Assert.Empty(mCalls);
            Assert.Equal(Vector3.zero, mTile.transform.localPosition);
            // The tile also keeps its sibling index 0, so no part of the drag was applied.
            Assert.Equal(0, mTile.transform.GetSiblingIndex());
        }
    }
}
