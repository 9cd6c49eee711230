/*
 * Recycles a fixed pool of cloned item views inside a ScrollRect so that a long list can scroll
 * while only mInstantateItemCount objects exist. Awake finds the scroll rect, the template item
 * and the InfiniteController, and Init clones the pool once. Each time UpdateUnit runs it moves
 * items from one end of mItemList to the other as the content passes them, and reports each move
 * through onUpdateItem with the data index the item now shows. mItemList order always follows data
 * order, and its first entry shows data index mCurrentItemNo. Optional features bend the row into
 * a curve, snap to whole items after a drag, jump or tween to an index, and animate inserting or
 * removing rows; mIsLock blocks scrolling updates while those animations run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class InfiniteScrollSys : UIBehaviour
{
    [System.Serializable]
    public class OnUnitPositionChange : UnityEngine.Events.UnityEvent<int, GameObject>
    {
        public OnUnitPositionChange()
        {
        }
    }
    #region EditorSetting
    /// <summary>
    /// When set, UpdateUnit pushes each item sideways by a distance that grows with how far the
    /// item is from the peak slot, so the list bends into a V shape.
    /// </summary>
    public bool IsCircular = false;
    /// <summary>
    /// Slot counted from the start of the viewport where the sideways offset from IsCircular is
    /// zero.
    /// </summary>
    public int CircularPeak = 0;
    /// <summary>
    /// When set, UnitCreate hooks drag events and Update snaps the content to a whole item once
    /// scrolling nearly stops.
    /// </summary>
    public bool IsAlign = false;

    #endregion
    #region 可改的值
    [SerializeField, Range(0, 30)]
    private int mInstantateItemCount = 6;
    #endregion
    [System.NonSerialized]
    public List<RectTransform> mItemList = new List<RectTransform>();
    /// <summary>更新Itrm時，調用的事件</summary>
    public OnUnitPositionChange onUpdateItem = new OnUnitPositionChange();
    /// <summary>Unit的排列方向</summary>
    public Direction mDirection;
    /// <summary>前一幀的位置</summary>
    protected float mDiffPreFramePosition = 0;
    /// <summary>目前執行到第幾項Item</summary>
    protected int mCurrentItemNo = 0;
    /// <summary>模版·物件 (拿來創Instance用)</summary>
    private RectTransform mItemBase;
    /// <summary>RectTransform component</summary>
    private RectTransform mRectTransform;

    /// <summary>
    /// Scroll的Rect.
    /// </summary>
    [SerializeField]
    private ScrollRect mScrollRect;
    /// <summary>
    /// Reused buffer for item positions inside the UpdateUnit loops.
    /// </summary>
    private Vector2 mVect2 = new Vector2();
    /// <summary>
    /// -1 marks the size as not yet read from the template; Update and AlignToCenter read this
    /// field directly, so they see -1 until ItemScale has been read once, which UnitCreate does.
    /// </summary>
    private float mItemScale = -1;

    private InfiniteController mInfiniteController;

    private RectTransform mItem;
    private Sequence mSeq;
    private float mPosition;
    private float mLastAnchoredPosition = 0;
    private int mItemListLastCount;

    private bool mIsInit = false;
    /// <summary>
    /// While false, UpdateUnit moves items without raising onUpdateItem; it turns true at the end
    /// of every UpdateUnit pass that is not blocked by the lock or an inactive component.
    /// </summary>
    private bool mIsUpdateData = false;
    /// <summary>
    /// Set by InsertUnit and RemoveUnit for the length of their animation; UpdateUnit and any
    /// further insert or remove return at once while it is set.
    /// </summary>
    private bool mIsLock = false;
    private bool mIsPointerDown = false;
    /// <summary>
    /// Set when a drag begins and cleared by AlignToCenter, so Update snaps at most once per drag.
    /// </summary>
    private bool mIsListen = false;
    /// <summary>
    /// When set, every placed item also gets the template's own anchoredPosition added as an
    /// offset.
    /// </summary>
    public bool ReferItemBaseAP = false;

    /// <summary>
    /// Multiplier from an item's distance to the peak slot to its sideways offset in IsCircular
    /// mode.
    /// </summary>
    public float CircularRatio = 1;
    /// <summary>
    /// Seconds of snap tween per unit of distance, so with 0.01 a 30-unit snap takes 0.3 seconds.
    /// </summary>
    public float AlignSpeed = 0.01f;


    public ScrollRect ScrollRect
    {
        get { return mScrollRect; }
    }
    /// <summary>
    /// 將Scroll的現在位置，轉成絕對值
    /// </summary>
    /// <value>The anchored position.</value>
    private float AnchoredPosition
    {
        get
        {
            // Both branches grow more negative as the user scrolls forward: vertical content moves
            // up (y increases), horizontal content moves left (x decreases).
            return (mDirection == Direction.Vertical) ?
                -mRectTransform.anchoredPosition.y :
                mRectTransform.anchoredPosition.x;
        }
    }
    public bool IsLock
    {
        get
        {
            return mIsLock;
        }
    }
    /// <summary>
    /// 取的Item的大小，用來計算量.
    /// </summary>
    /// <value>item的大小</value>
    public float ItemScale
    {
        get
        {
            // Reads the template size along the scroll axis once, then serves the cached value.
            if (mItemBase != null && mItemScale == -1)
            {
                mItemScale = (mDirection == Direction.Vertical) ?
                mItemBase.sizeDelta.y : mItemBase.sizeDelta.x;
            }
            return mItemScale;
        }
    }

    public bool IsVerticalBottom
    {
        get
        {
            // True when the scroll is within 2% of the bottom.
            return mScrollRect.verticalNormalizedPosition < 0.02f;
        }
    }

    public void SetVerticalBottom()
    {
        mScrollRect.verticalNormalizedPosition = 0f;
    }

    protected override void Awake()
    {
        if (mScrollRect == null)
        {
            mScrollRect = GetComponentInParent<ScrollRect>();
        }

        mRectTransform = GetComponent<RectTransform>();
        // The template is the Unit of the first IUnitSetup found on this object or its children;
        // it must exist before ItemScale can be read.
        mItemBase = GetComponentInChildren<IUnitSetup>().Unit.GetComponent<RectTransform>();
        mInfiniteController = GetComponent<IInfiniteScrollSetup>().Unit.GetComponent<InfiniteController>();

        // The direction comes from the ScrollRect's horizontal flag; UnitCreate later forces the
        // scroll rect to allow only that axis.
        mDirection = (mScrollRect.horizontal == true) ? Direction.Horizontal : Direction.Vertical;
    }


    private void Update()
    {
        // Snapping runs only after a drag has begun, and only once the finger is lifted.
        if (mIsListen && IsAlign)
        {
            if (mIsPointerDown == true)
            {
                return;
            }
            // Movement since the last recorded frame below 1% of an item (under 1 unit for a
            // 100-unit item) counts as stopped, so the snap starts.
            if (Math.Abs(AnchoredPosition - mLastAnchoredPosition) < mItemScale / 100f)
            {
                AlignToCenter();
            }
            else
            {
                // The position is recorded only while moving, so the check compares against the
                // last frame in which the content moved.
                mLastAnchoredPosition = AnchoredPosition;
            }
        }
    }


    public void Init()
    {

        // Guards against creating the pool twice; UnitCreate sets mIsInit first.
        if (!mIsInit)
        {
            UnitCreate();
        }

    }


    private void UnitCreate()
    {
        mIsInit = true;
        if (mScrollRect == null)
        {
            mScrollRect = GetComponentInParent<ScrollRect>();
        }

        mScrollRect.horizontal = mDirection == Direction.Horizontal;
        mScrollRect.vertical = mDirection == Direction.Vertical;

        // The pool objects are children of this transform, so scrolling this rect moves all of
        // them.
        mScrollRect.content = mRectTransform;

        // The template stays hidden and serves only as the source for clones.
        mItemBase.gameObject.SetActive(false);

        for (int i = 0; i < mInstantateItemCount; i++)
        {
            RectTransform item = RectTransform.Instantiate(mItemBase);
            item.SetParent(transform, false);
            item.name = i.ToString();

            // Item i starts at i item lengths from the origin, downward for vertical and rightward
            // for horizontal, so with ItemScale 100 item 3 sits at y = -300.
            item.anchoredPosition = (mDirection == Direction.Vertical) ? new Vector2(0, -ItemScale * i) : new Vector2(ItemScale * i, 0);
            if(ReferItemBaseAP)
            {
                item.anchoredPosition += mItemBase.anchoredPosition;
            }

            mItemList.Add(item);

            item.gameObject.SetActive(true);
        }

        if (IsAlign)
        {
            // The drag callbacks toggle mIsPointerDown and arm mIsListen; a drag start also kills
            // any snap tween that is running.
            ScrollController Sctr = mScrollRect.gameObject.AddComponent<ScrollController>();
            if (Sctr == null)
            {
                return;
            }
            Sctr.EndDragEvent = () =>
            {
                mIsPointerDown = false;
            };

            Sctr.BeginDragEvent = () =>
            {
                mIsPointerDown = true;
                mIsListen = true;
                ClearSequence();
            };
        }
    }


    /// <summary>
    /// 當螢幕位置有改變，更新被顯示的Item
    /// </summary>
    public void UpdateUnit()
    {
        if (!isActiveAndEnabled)
        {
            return;
        }

        if (IsLock)
        {
            return;
        }

        //不太懂
        while (AnchoredPosition - mDiffPreFramePosition < -ItemScale * 2)
        {
            mDiffPreFramePosition -= ItemScale;

            mItem = mItemList[0];
            mItemList.RemoveAt(0);
            mItemList.Add(mItem);

            // Puts the item one slot past the current last item, at slot mCurrentItemNo + pool
            // size.
            mPosition = ItemScale * mInstantateItemCount + ItemScale * mCurrentItemNo;
            if (mDirection == Direction.Vertical)
            {
                mVect2.Set(0, -mPosition);
            }
            else
            {
                mVect2.Set(mPosition, 0);
            }

            mItem.anchoredPosition = mVect2;
            if (ReferItemBaseAP)
            {
                mItem.anchoredPosition += mItemBase.anchoredPosition;
            }

            if(mIsUpdateData == true)
            {
                // The new data index is counted before mCurrentItemNo is incremented, so it equals
                // the old first index plus the pool size.
                onUpdateItem.Invoke(mCurrentItemNo + mInstantateItemCount, mItem.gameObject);
            }

            mCurrentItemNo++;
        }

        // The reverse case: scrolling back past diff moves the last item to the front. Continuing
        // the example, AnchoredPosition -50 gives -50 - (-100) = 50 > 0, so diff returns to 0,
        // mCurrentItemNo to 0, and the item moves to y = 0 showing index 0.
        while (AnchoredPosition - mDiffPreFramePosition > 0)
        {
            mDiffPreFramePosition += ItemScale;

            mItemListLastCount = (mInstantateItemCount - 1);
            mItem = mItemList[mItemListLastCount];
            mItemList.RemoveAt(mItemListLastCount);
            mItemList.Insert(0, mItem);

            mCurrentItemNo--;
            mPosition = ItemScale * mCurrentItemNo;
            if (mDirection == Direction.Vertical)
            {
                mVect2.Set(0, -mPosition);
            }
            else
            {
                mVect2.Set(mPosition, 0);
            }

            mItem.anchoredPosition = mVect2;
            if (ReferItemBaseAP)
            {
                mItem.anchoredPosition += mItemBase.anchoredPosition;
            }


            if(mIsUpdateData == true)
            {
                onUpdateItem.Invoke(mCurrentItemNo, mItem.gameObject);
            }
        }

        mIsUpdateData = true;

        // Sideways offset is |CircularRatio × (distance of the item from the viewport start −
        // CircularPeak × ItemScale)|. For example, with ratio 0.5, peak 2, ItemScale 100 and no
        // scroll, the vertical item at y = -200 gets x = 0 and the item at y = -400 gets x = 100.
        if (IsCircular)
        {
            for (int i = 0; i < mItemList.Count; i++)
            {
                float tempRatio = CircularRatio;
                if (mDirection == Direction.Vertical)
                {
                    tempRatio *= (mItemList[i].anchoredPosition.y - AnchoredPosition + CircularPeak * ItemScale);
                    mItemList[i].anchoredPosition = new Vector2(Math.Abs(tempRatio), mItemList[i].anchoredPosition.y);
                }
                else
                {
                    tempRatio *= (mItemList[i].anchoredPosition.x + AnchoredPosition - CircularPeak * ItemScale);
                    mItemList[i].anchoredPosition = new Vector2(mItemList[i].anchoredPosition.x, Math.Abs(tempRatio));
                }
            }
        }
    }

    /// <summary>
    /// 修正Scrool System He Rect Transform 的相關值
    /// </summary>
    public void FixScrollSystem()
    {
        mScrollRect.horizontal = false;
        mScrollRect.vertical = false;
    }

    /// <summary>
    /// 返回當前的Item count數值，原意是用來判斷當前位於的index
    /// </summary>
    public int NowItemNo()
    {
        // Rounds the scrolled distance to the nearest item, with an exact half rounding down: with
        // ItemScale 100, -250 gives floor(-5) = -5, abs 5, result 2, while -251 gives floor(-5.02)
        // = -6, result 3.
        int tValue = Mathf.Abs(Mathf.FloorToInt(AnchoredPosition / (ItemScale * 0.5f)));
        return (tValue % 2 == 0) ? tValue / 2 : (tValue - 1) / 2;
    }

    public void AlignToCenter()
    {
        ClearSequence();
        mIsListen = false;
        // No snap when the content is pulled back more than half an item before its start.
        if (AnchoredPosition > mItemScale * 0.5f)
        {
            return;
        }
        mScrollRect.StopMovement();

        // C# % keeps the sign of the dividend, so for forward scroll the remainder lies between
        // -ItemScale and 0.
        float tShortestDis = AnchoredPosition % mItemScale;

        // Picks the nearer whole item. With ItemScale 100, -230 gives -30 and the content moves
        // back 30 to -200; -270 gives -70, becomes 30, and the content moves on to -300.
        if (Math.Abs(tShortestDis) > mItemScale * 0.5f)
        {
            tShortestDis = mItemScale + tShortestDis;
        }
        mSeq = DOTween.Sequence().Pause();
        if (mDirection == Direction.Vertical)
        {
            // In vertical mode adding to y lowers AnchoredPosition, and in horizontal mode
            // subtracting from x does the same, so both branches move by the same signed amount.
            mSeq.Append(mRectTransform.DOAnchorPos(mRectTransform.anchoredPosition + new Vector2(0, tShortestDis), Math.Abs(tShortestDis) * AlignSpeed));
        }
        else
        {
            mSeq.Append(mRectTransform.DOAnchorPos(mRectTransform.anchoredPosition + new Vector2(-tShortestDis, 0), Math.Abs(tShortestDis) * AlignSpeed));
        }
        mSeq.Play();
    }

    /// <summary>
    /// 重新排版用
    /// </summary>
    public void ResetPage()
    {
        //先檢查自己的GameObject是否有Activate，沒有的話不往下reset，並印出錯誤訊息
        if (!mScrollRect.gameObject.activeSelf)
        {
           D.error("GameObject Active Is False");
            return;
        }

        mScrollRect.StopMovement();
        mRectTransform.anchoredPosition = new Vector3(0, 0, 0);
        // Recycling back to the origin happens before the controller's post-setup step runs.
        UpdateUnit();
        mInfiniteController.OnPostSetupItems();
    }

    public void RefreshData()
    {
        if (!mScrollRect.gameObject.activeSelf)
        {
           D.error("GameObject Active Is False");
            return;
        }

        // Hands out consecutive indices from mCurrentItemNo, following the list order, so every
        // visible item is asked to redraw its data.
        int tTemp = mCurrentItemNo;
        for (int i = 0; i < mItemList.Count; i++)
        {
            onUpdateItem.Invoke(tTemp++, mItemList[i].gameObject);
        }
    }

    /// <summary>
    /// 依照現有的個數，排列在其他位置上
    /// </summary>
    /// <param name="someOne">該item的排序號碼</param>
    public void MoveToSomeOneForMutil(int rowNum, int someOne)
    {
        //先檢查自己的GameObject是否有Activate，沒有的話不往下reset，並印出錯誤訊息
        if (!mScrollRect.gameObject.activeSelf)
        {
           D.error("GameObject Active Is False");
            return;
        }
        mScrollRect.StopMovement();

        // This test is taken before someOne is divided by rowNum.
        bool tIntTest = (someOne % rowNum == 0);

        // Integer division has already dropped the fraction, so with rowNum 3, someOne 7 becomes
        // row 2 and someOne 6 becomes 2.
        someOne = Mathf.RoundToInt((float)(someOne / rowNum));

        // Rows beyond max − rowNum are clamped to that value; otherwise an exact multiple steps
        // back one row, so someOne 6 with rowNum 3 ends on row 1, while 7 stays on row 2.
        if (someOne > mInfiniteController.max - rowNum) //卡極限
        {
            someOne = mInfiniteController.max - rowNum;
        }
        else if (tIntTest == true && someOne > 0)
        {
            someOne = someOne - 1;
        }


        // The row is turned into a content offset of that many item lengths, so row 2 with
        // ItemScale 100 moves the content 200 units.
        float finalOffst = someOne * ItemScale;

        mRectTransform.anchoredPosition =
            (mDirection == Direction.Vertical) ?
                new Vector3(0, finalOffst, 0) :
                new Vector3(-finalOffst, 0, 0);

        UpdateUnit();

    }

    #region Public Method
    public void MoveToSomeOneForOneUnit(int someOne)
    {
        //先檢查自己的GameObject是否有Activate，沒有的話不往下reset，並印出錯誤訊息
        if (!mScrollRect.gameObject.activeSelf)
        {
           D.error("GameObject Active Is False");
            return;
        }
        mScrollRect.StopMovement();

        float finalOffst = someOne * ItemScale;

        mRectTransform.anchoredPosition =
            (mDirection == Direction.Vertical) ?
                new Vector3(0, finalOffst, 0) :
                new Vector3(-finalOffst, 0, 0);

        // The jump recycles items without raising onUpdateItem; UpdateUnit sets the flag back to
        // true when it finishes.
        mIsUpdateData = false;
        UpdateUnit();
    }

    //依照 Item數量加速度  放慢
    public void MoveToSomeOneForOneUnitByDoTween(int someOne)
    {
        //先檢查自己的GameObject是否有Activate，沒有的話不往下reset，並印出錯誤訊息
        if (!mScrollRect.gameObject.activeSelf)
        {
            D.error("GameObject Active Is False");
            return;
        }

        mScrollRect.StopMovement();

        // Target offset in the same sign convention as MoveToSomeOneForOneUnit.
        Vector2 finalOffst = (mDirection == Direction.Vertical) ?
                new Vector3(0, someOne * ItemScale) :
                new Vector3(-someOne * ItemScale, 0);

        //設定的固定速度 若隨著 Item數量變多會加速
        float tSredd = (mDirection == Direction.Vertical) ?
                Math.Abs(mRectTransform.anchoredPosition.y) - Math.Abs( finalOffst.y) :
                Math.Abs(mRectTransform.anchoredPosition.x) - Math.Abs(finalOffst.x);
        
        // Duration is 0.1 seconds per whole item of distance, truncated: moving from 1000 to 300
        // with ItemScale 100 gives 7 items, so 0.7 seconds; a move shorter than one item gets 0.
        tSredd = System.Math.Abs((int)(tSredd / mItemScale)) * 0.1f;
        mRectTransform.DOAnchorPos(finalOffst, tSredd);
    }

    //固定單位--沒多列
    public void OneRowMuitItemExpand(int RowNum, int Num)
    {
        //先檢查自己的GameObject是否有Activate，沒有的話不往下reset，並印出錯誤訊息
        if (!mScrollRect.gameObject.activeSelf)
        {
           D.error("GameObject Active Is False");
            return;
        }

        // RowNum must be positive, since it is used as a divisor below.
        if (RowNum <= 0 || Num < 0)
        {
            return;
        }

        // Ceiling of Num / RowNum: Num 10 with RowNum 3 leaves remainder 1, so 4 rows; Num 9 gives
        // 3.
        int tLastRowNumber = Num % RowNum;
        if (tLastRowNumber != 0)
        {
            tLastRowNumber = Num / RowNum + 1;
        }
        else
        {
            tLastRowNumber = Num / RowNum;
        }
        mInfiniteController.max = tLastRowNumber;

        mInfiniteController.OnPostSetupItems();
    }

    //一般單位
    public void CommonExpand(int expandNum)
    {
        //先檢查自己的GameObject是否有Activate，沒有的話不往下reset，並印出錯誤訊息
        if (!mScrollRect.gameObject.activeSelf)
        {
           D.error("GameObject Active Is False");
            return;
        }

        if (expandNum < 0)
        {
            return;
        }

        // max holds the item count that the controller uses when OnPostSetupItems runs.
        mInfiniteController.max = expandNum;

        mInfiniteController.OnPostSetupItems();
    }

    /// <summary>
    /// 插入Unit
    /// </summary>
    /// <param name="go">基準的GameObject</param>
    /// <param name="num">數量</param>
    ///  <param name="callBack">小動畫結束時回傳訊息</param>
    public void InsertUnit(GameObject go, int num, TweenCallback callBack = null)
    {
        if (mIsLock)
        {
            return;
        }

        RectTransform rt = go.GetComponent<RectTransform>();
        if (rt == null)
        {
            return;
        }
        // The base item must be one of the pool's current entries; otherwise nothing happens.
        int tSetNum = mItemList.FindIndex(x => (x == rt));
        //-1 沒找到基準點
        if (tSetNum == -1)
        {
            return;
        }

        mIsLock = true;

        Sequence seq = DOTween.Sequence().Pause();
        seq.OnKill(callBack);
        // Grows the controller's count first, so later data lookups see the new length.
        CommonExpand(mInfiniteController.max + num);


        int mItemBaseIndex = tSetNum + 1;
        // Clamps the inserted count to the pool slots after the base: with 6 items, base at 3 and
        // num 5, the clones start at 4 and num drops to 2.
        if (mItemBaseIndex + num > mInstantateItemCount)
        {
            num = mInstantateItemCount - mItemBaseIndex;
        }
        // Redraws the base item with its data index, which is its slot plus mCurrentItemNo.
        mInfiniteController.OnUpdateItem(tSetNum + mCurrentItemNo, go);

        for (int i = 0; i < num; i++)
        {
            RectTransform item = RectTransform.Instantiate(mItemBase);
            item.SetParent(transform, false);
            item.name = (mItemBaseIndex + i).ToString();

            // Each clone starts on top of the base item and slides out from under it.
            item.anchoredPosition = rt.anchoredPosition;
            if (mItemBaseIndex > 0)
            {
                // Places the clone before the base item in sibling order, so the base draws over
                // it during the slide.
                item.SetSiblingIndex(rt.GetSiblingIndex() - 1);
            }

            mItemList.Insert(mItemBaseIndex + i, item);

            item.gameObject.SetActive(true);

            // For example, with mCurrentItemNo 10, base slot 2 and num 1, the clone at slot 3
            // shows index 13.
            mInfiniteController.OnUpdateItem(mItemBaseIndex + i + mCurrentItemNo, item.gameObject);
        }

        for (int i = mItemBaseIndex; i < mItemList.Count; i++)
        {
            if (i - mItemBaseIndex < num)
            {
                mItemList[i].name = (i).ToString();
                // New clones slide to their own slot, counted from the base item: the first clone
                // moves one item length away from it.
                Vector2 tTargetPos = (mDirection == Direction.Vertical) ?
                                new Vector2(0, -ItemScale * (i - tSetNum)) :
                                new Vector2(ItemScale * (i - tSetNum), 0);


                tTargetPos += mItemList[i].anchoredPosition;
                seq.Join(mItemList[i].DOAnchorPos(tTargetPos, 0.5f));
            }
            else
            {
                mItemList[i].name = (i).ToString();
                // Items already past the base shift outward by num slots.
                Vector2 tTargetPos = (mDirection == Direction.Vertical) ?
                                new Vector2(0, -ItemScale * (num)) :
                                new Vector2(ItemScale * (num), 0);

                tTargetPos += mItemList[i].anchoredPosition;
                seq.Join(mItemList[i].DOAnchorPos(tTargetPos, 0.5f));
            }
        }

        // Runs after the joined 0.5-second tweens; it trims the list back to the pool size,
        // destroying the items pushed past the end, then unlocks, and the Kill raises the caller's
        // OnKill callback.
        seq.AppendCallback(() =>
        {
            for (int i = mInstantateItemCount; i < mItemList.Count; i++)
            {
                GameObject.Destroy(mItemList[i].gameObject);
                // i-- offsets the shift caused by RemoveAt, so each extra entry is removed.
                mItemList.RemoveAt(i--);
            }
            mIsLock = false;
            seq.Kill();
        });

        seq.Play();
    }

    /// <summary>
    /// 移除Unit
    /// </summary>
    /// <param name="go">被刪除的GameObject</param>
    /// <param name="num">數量，來計算要刪除幾個、補幾個</param>
    public void RemoveUnit(GameObject go, int num, TweenCallback callBack = null)
    {
        if (mIsLock)
        {
            return;
        }


        RectTransform rt = go.GetComponent<RectTransform>();


        if (rt == null)
        {
            return;
        }
        int tSetNum = mItemList.FindIndex(x => (x == rt));
        //-1 沒找到基準點
        if (tSetNum == -1)
        {
            return;
        }

        mIsLock = true;

        Sequence seq = DOTween.Sequence().Pause();
        seq.OnKill(callBack);
        // Shrinks the controller's count before the items below are given their data.
        CommonExpand(mInfiniteController.max - num);

        int mItemBaseIndex = tSetNum + 1;
        // Same clamp as InsertUnit: num never extends past the last pool slot.
        if (mItemBaseIndex + num > mInstantateItemCount)
        {
            num = mInstantateItemCount - mItemBaseIndex;
        }
        mInfiniteController.OnUpdateItem(tSetNum + mCurrentItemNo, go);
        // Replacement clones are added after the current last item, one more item length beyond it
        // each time.
        int tTemp = (mItemList.Count - 1);
        for (int i = 0; i < num; i++)
        {
            RectTransform item = RectTransform.Instantiate(mItemBase);
            item.SetParent(transform, false);
            item.name = (mItemBaseIndex + i).ToString();

            item.anchoredPosition = mItemList[tTemp].anchoredPosition;
            item.anchoredPosition += (mDirection == Direction.Vertical) ?
                                        new Vector2(0, -ItemScale * (i + 1)) :
                                        new Vector2(ItemScale * (i + 1), 0);

            mItemList.Add(item);

            item.gameObject.SetActive(true);

            // They show the data that slides up into the tail: with 6 items, mCurrentItemNo 10 and
            // num 1, the clone shows 15, which is its slot after slot 3 is removed (10 + 5).
            mInfiniteController.OnUpdateItem(mInstantateItemCount + i + mCurrentItemNo - num, item.gameObject);
        }

        for (int i = mItemBaseIndex; i < mItemList.Count; i++)
        {
            if (i - mItemBaseIndex < num)
            {
                mItemList[i].name = (i).ToString();
                // Items being removed collapse onto the base item and go beneath it in sibling
                // order.
                Vector2 tTargetPos = rt.anchoredPosition;

                if (mItemBaseIndex > 0)
                {
                    mItemList[i].SetSiblingIndex(rt.GetSiblingIndex() - 1);
                }
                seq.Join(mItemList[i].DOAnchorPos(tTargetPos, 0.5f));
            }
            else
            {
                mItemList[i].name = (i).ToString();
                // The remaining items shift back by num slots to close the gap.
                Vector2 tTargetPos = (mDirection == Direction.Vertical) ?
                                new Vector2(0, ItemScale * (num)) :
                                new Vector2(-ItemScale * (num), 0);

                tTargetPos += mItemList[i].anchoredPosition;
                seq.Join(mItemList[i].DOAnchorPos(tTargetPos, 0.5f));
            }
        }

        seq.AppendCallback(() =>
        {
            // After the tweens, the collapsed items are destroyed at the base slot, which brings
            // the list back to the pool size.
            for (int i = 0; i < num; i++)
            {
                GameObject.Destroy(mItemList[mItemBaseIndex].gameObject);
                mItemList.RemoveAt(mItemBaseIndex);
            }
            // Every item is redrawn, since slots after the base now show different indices.
            RefreshData();
            mIsLock = false;
        });

        seq.Play();
    }
    #endregion

    public void ClearSequence()
    {
        // Kills the snap tween; Update and the drag-start callback rely on this to stop a snap
        // that is still running.
        if (mSeq != null)
        {
            mSeq.Kill();
            mSeq = null;
        }
    }

    public enum Direction
    {
        Vertical = 0,
        Horizontal = 1,
    }

}
