/*
 * Runs a picture puzzle: on showing, it loads one texture into every tile and lays the tiles out
 * in a fixed scrambled order. Dropping a dragged tile onto another swaps their places. Board maps
 * each tile to its current slot position, and the drag handler reads tile indices from GameObject
 * names, which must match their indices in mPuzzles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//810111 寻宝游戏
public class UI111_TreasureHunter : BaseUGUI
{
    [SerializeField] RawImage mBoBo;
    [SerializeField] UIPuzzle[] mPuzzles;
    [SerializeField] RawImage mPicture;

    public override string ResName
    {
        get
        {
            return this.name;
        }
    }

    /// <summary>
    /// Holds each tile's current position; Swap and PutBack move tiles only through this map.
    /// </summary>
    Dictionary<UIPuzzle, Vector3> Board = new Dictionary<UIPuzzle, Vector3>();

    /// <summary>
    /// Original slot positions, taken from the tiles the first time a game is loaded.
    /// </summary>
    private Vector3[] mSlots;

    /// <summary>
    /// array[idx] is the tile that takes slot idx's original position. Its length must equal the
    /// tile count and each entry must be below it, or loading stops part way. Duplicate entries
    /// throw in Board.Add. Each showing lays the board out afresh.
    /// </summary>
    private void LoadGame(byte[] array)
    {
        if (array.Length != mPuzzles.Length)
            return;

        if (mSlots == null)
        {
            mSlots = new Vector3[mPuzzles.Length];
            for (int idx = 0; idx < mPuzzles.Length; idx++)
                mSlots[idx] = mPuzzles[idx].transform.localPosition;
        }

        Board.Clear();

        for (int idx = 0; idx < mPuzzles.Length; idx++)
        {
            if (array[idx] >= mPuzzles.Length)
                return;

            // With the layout used in OnShow, tile 1 gets slot 0's position and tile 0 gets slot
            // 5's.
            Board.Add(mPuzzles[array[idx]], mSlots[idx]);
        }

        for (int idx = 0; idx < mPuzzles.Length; idx++)
        {
            mPuzzles[idx].transform.localPosition = Board[mPuzzles[idx]];
            // Every laid-out tile is marked isGet, so any of them can take part in a swap.
            mPuzzles[idx].isGet = true;
        }
    }

    private void LoadImage(string name)
    {
        // SetImage runs as the load callback and gives all tiles the same texture.
        TextureManager.Load(name, mPicture,false, SetImage);
    }

    private void SetImage()
    {
        foreach (var item in mPuzzles)
        {
            item.SetImage(mPicture.texture);
        }
    }

    public void OnDragFinish(PointerEventData eventData)
    {
        UIPuzzle puzzle1 = mPuzzles[int.Parse(eventData.pointerDrag.name)];
        // The dragged tile is deactivated during the raycast, so the topmost hit is whatever lies
        // beneath it.
        puzzle1.gameObject.SetActive(false);
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();

        EventSystem.current.RaycastAll(pointerData, results);

        if (results.Count > 0)
        {
            // The hit object is a child of a tile, so its parent is the candidate. The candidate
            // counts only if it shares the dragged tile's parent, and its name gives its index.
            GameObject obj = results[0].gameObject.transform.parent.gameObject;
            if (obj.transform.parent == puzzle1.transform.parent)
            {
                UIPuzzle puzzle2 = mPuzzles[int.Parse(obj.name)];
                if (puzzle2.isGet)
                    Swap(puzzle1, puzzle2);
                else
                    PutBack(puzzle1);
            }
            else
                PutBack(puzzle1);
        }
        else
            PutBack(puzzle1);

        puzzle1.gameObject.SetActive(true);
    }

    private void Swap(UIPuzzle Puzzle1, UIPuzzle Puzzle2)
    {
        // If tile A sits at slot 0 and tile B at slot 3, A moves to slot 3 and B to slot 0; B's
        // localPosition equals Board[B] while it is in place.
        Vector3 temp = Board[Puzzle1];
        Board[Puzzle1] = Puzzle2.transform.localPosition;
        Board[Puzzle2] = temp;
        Puzzle1.transform.localPosition = Board[Puzzle1];
        Puzzle2.transform.localPosition = Board[Puzzle2];
    }

    private void PutBack(UIPuzzle Puzzle)
    {
        Puzzle.transform.localPosition = Board[Puzzle];
    }

    protected override void OnLoadComplete()
    {
        TextureManager.Load("T_008",mBoBo, true);
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            LoadImage("T_021");
            // The layout has six entries, so LoadGame lays out the board only when there are
            // exactly six tiles.
            LoadGame(new byte[] { 1, 3, 5, 2, 4, 0 });
        }
    }

    public void ClickExit()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }
}
