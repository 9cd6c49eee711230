/*
 * Runs a scrolling list of cloned buttons inside a container that a ScrollRect on its parent
 * moves. InitDragSystem stores the spacing, template, orientation and callbacks. CreateBtn then
 * clones the template once per data entry and records the container's starting offset. Each frame
 * Update compares the container's offset with that start to move a center index one step at a
 * time. UpdateItemActive then shows only the buttons in a window around that index, filling each
 * through the callbacks the first time it appears. UpdateBtn grows or shrinks the set later, and
 * SetPosition jumps straight to an index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragSys : MonoBehaviour
{
    #region Member
    /// <summary>
    /// Number of data entries the list currently shows, and the bound for every loop over the
    /// buttons.
    /// </summary>
    int mDataCount;
    /// <summary>
    /// Distance between neighbouring buttons in local units; the center moves by one each time the
    /// container passes another such distance.
    /// </summary>
    float mLength;

    bool mIsHorizon;

    /// <summary>
    /// Buttons by data index. After a shrink this can be longer than mDataCount, holding hidden
    /// buttons until the next update destroys them.
    /// </summary>
    GameObject[] mDragItemAy;

    /// <summary>
    /// True once SetData has filled the button at that index; it is reset to false only when a
    /// button is created.
    /// </summary>
    bool[] mUpdateFlagAy;

    SetDataFun mSetDataFun;
    SetMultiDataFun mSetMultiDataFun;

    /// <summary>
    /// Template cloned for every button; it is hidden after cloning so only the clones are shown.
    /// </summary>
    GameObject mOrginBtn;
    /// <summary>
    /// Container's local X (horizontal) or Y (vertical), captured in CreateDragBtn; all scroll
    /// thresholds and SetPosition are measured from it.
    /// </summary>
    float mOriginTrans;

    /// <summary>
    /// Set by InitDragSystem; until then Update does nothing.
    /// </summary>
    bool mIsInit;

    /// <summary>
    /// Byte set by InitDragSystem; it widens the active window in UpdateItemActive and the range
    /// InitData fills.
    /// </summary>
    int mItemNum;

    /// <summary>
    /// How many times the multi callback runs for each data index.
    /// </summary>
    int mMultiItemNum;

    /// <summary>
    /// Index the container is scrolled to, counted in units of mLength from mOriginTrans.
    /// </summary>
    int mNowCenter;

    MoveDirection mMoveDir;
    #endregion

    #region Delegate
    //生圖列表中該物件資訊的 delegate
    public delegate void SetDataFun(int itemIdx, GameObject obj);
    /// <summary>
    /// Called with the data index and with each sub-index from 0 to mMultiItemNum − 1.
    /// </summary>
    public delegate void SetMultiDataFun(int dataIdx, int num);
    #endregion

    #region Enum
    /// <summary>
    /// Result of CheckMove: which way the center has to move, if at all.
    /// </summary>
    public enum MoveDirection : int
    {
        Nothing = 0,
        Before = 1,
        Next = 2,
    }
    #endregion

    #region Update
    /// <summary>
    /// Moves the center at most one step per frame, so a fast fling past several units takes that
    /// many frames to catch up.
    /// </summary>
    void Update()
    {
        if (!mIsInit) return;

        if (CheckMove())
        {
            UpdateCenter();
            UpdateItemActive();
            ResetCheck();
        }
    }
    #endregion

    #region Function

    bool CheckMove()
    {
        bool isChange = false;

        switch (mIsHorizon)
        {
            case true:
                {
                    float posX = gameObject.transform.localPosition.x;
                    // With mLength 100, origin 0 and center 3, x must reach -400 or less to advance
                    // and -200 or more to go back.
                    float nextPosX = mOriginTrans - mLength * (mNowCenter + 1);
                    float beforePosX = mOriginTrans - mLength * (mNowCenter - 1);

                    if (posX <= nextPosX)
                    {
                        mMoveDir = MoveDirection.Next;
                    }
                    else if (posX >= beforePosX)
                    {
                        mMoveDir = MoveDirection.Before;
                    }
                    else
                    {
                        mMoveDir = MoveDirection.Nothing;
                    }
                }
                break;
            case false:
                {
                    // Vertical lists scroll with rising Y. With mLength 100, origin 0 and center
                    // 3, y must reach 400 to advance and fall to 200 to go back.
                    float posY = gameObject.transform.localPosition.y;
                    float nextPosY = mOriginTrans + mLength * (mNowCenter + 1);
                    float beforePosY = mOriginTrans + mLength * (mNowCenter - 1);

                    if (posY >= nextPosY)
                    {
                        mMoveDir = MoveDirection.Next;
                    }
                    else if (posY <= beforePosY)
                    {
                        mMoveDir = MoveDirection.Before;
                    }
                    else
                    {
                        mMoveDir = MoveDirection.Nothing;
                    }
                }
                break;
        }

        if (mMoveDir != MoveDirection.Nothing)
            isChange = true;

        return isChange;
    }

    /// <summary>
    /// Cleared after each step so the next frame starts from Nothing.
    /// </summary>
    void ResetCheck()
    {
        mMoveDir = MoveDirection.Nothing;
    }

    void UpdateCenter()
    {
        switch(mMoveDir)
        {
            case MoveDirection.Next:
                mNowCenter++;

                break;
            case MoveDirection.Before:
                mNowCenter--;

                break;
        }
    }

    /// <summary>
    /// The active window runs from mNowCenter − 4 up to mNowCenter + mItemNum + 2; with center 5
    /// and mItemNum 4, indexes 1 to 11 are shown and the rest hidden. Hidden buttons keep their
    /// flag, so coming back into view does not call SetData again; UpdateBtnInfo refreshes them
    /// instead.
    /// </summary>
    void UpdateItemActive()
    {
        for (int i = 0; i < mDataCount; i++)
        {
            if (i >= mNowCenter - 4 && i < mNowCenter + mItemNum + 3)
            {
                mDragItemAy[i].SetActive(true);

                if (!mUpdateFlagAy[i])
                {
                    SetData(i, mDragItemAy[i]);

                    mUpdateFlagAy[i] = true;
                }
            }

            else
                mDragItemAy[i].SetActive(false);
        }
    }

    /// <summary>
    /// Must come before CreateBtn, which reads the template, spacing and orientation set here. It
    /// leaves the multi callback and mMultiItemNum as they were.
    /// </summary>
    public void InitDragSystem(int unitLength, GameObject orginBtn, SetDataFun fun, bool isHorizon, byte itemNum)
    {
        mLength = unitLength;
        mSetDataFun = fun;
        mOrginBtn = orginBtn;
        mIsHorizon = isHorizon;
        mItemNum = itemNum;
        mIsInit = true;
    }

    /// <summary>
    /// Same as the other overload, but also sets the multi callback and how many times it repeats.
    /// </summary>
    public void InitDragSystem(int unitLength, GameObject orginBtn, SetDataFun fun1, SetMultiDataFun fun2, bool isHorizon, byte itemNum, int multiItemNum)
    {
        mLength = unitLength;
        mSetDataFun = fun1;
        mSetMultiDataFun = fun2;
        mOrginBtn = orginBtn;
        mIsHorizon = isHorizon;
        mItemNum = itemNum;
        mMultiItemNum = multiItemNum;
        mIsInit = true;
    }

    /// <summary>
    /// Replaces any earlier arrays with new ones holding dataCount buttons. All clones start
    /// active; the window is applied only on the first move or SetPosition.
    /// </summary>
    public GameObject[] CreateBtn(int dataCount)
    {
        mDataCount = dataCount;

        return CreateDragBtn();
    }

    /// <summary>
    /// A negative count returns null without any change. After a shrink, the array returned can be
    /// longer than dataCount.
    /// </summary>
    public GameObject[] UpdateBtn(int dataCount)
    {
        if (dataCount < 0)
            return null;

        UpdateDragBtn(dataCount);

        return mDragItemAy;
    }

    /// <summary>
    /// A count equal to mDataCount is accepted; larger values are ignored. Horizontal content moves
    /// left and vertical content up by count units: count 2 with mLength 100 and origin 0 gives x
    /// −200 or y 200.
    /// </summary>
    public void SetPosition(int count)
    {
        if (count > mDataCount)
            return;

        switch(mIsHorizon)
        {
            case true:

                TransformUtil.SetLocalPositionX(gameObject.transform, mOriginTrans - mLength * count);

                break;
            case false:

                TransformUtil.SetLocalPositionY(gameObject.transform, mOriginTrans + mLength * count);
                break;
        }

        mNowCenter = count;

        UpdateItemActive();
    }

    /// <summary>
    /// Mode 0 keeps the count, 1 shrinks and 2 grows; iStart and iEnd bound the indexes the mode
    /// touches. Growing from 5 to 8 clones indexes 5 to 7, named G06 to G08; shrinking from 8 to 5
    /// hides indexes 5 to 7.
    /// </summary>
    void UpdateDragBtn(int dataCount)
    {
        byte changeMode = 0;

        int moveNum = dataCount - mDataCount;

        if (moveNum < 0)
            changeMode = 1;
        else if (moveNum > 0)
            changeMode = 2;

        int iStart = 0;
        int iEnd = 0;

        switch (changeMode)
        {
            case 0:
                iStart = 0;
                iEnd = mDataCount;
                break;
            case 1:

                iStart = dataCount;
                iEnd = mDataCount;
                break;
            case 2:

                iStart = mDataCount;
                iEnd = dataCount;
                break;
        }

        // Container height becomes the new count times mLength and its width is kept, so the
        // scroll range matches the list.
        float height = mLength * dataCount;

        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, height);

        // Buttons left hidden by an earlier shrink are destroyed first. When shrinking, iEnd is the
        // old count, so the arrays keep their length and the buttons just hidden stay until then.
        if (mDragItemAy != null)
        {
            for (int i = mDataCount; i < mDragItemAy.Length; i++)
            {
                if (mDragItemAy[i] != null)
                    Destroy(mDragItemAy[i]);
            }
        }

        Array.Resize<GameObject>(ref mDragItemAy, iEnd);

        Array.Resize<bool>(ref mUpdateFlagAy, iEnd);

        // Shown while cloning so the clones start active, then hidden again at the end.
        mOrginBtn.SetActive(true);

        for (int i = iStart; i < iEnd; i++)
        {
            switch (changeMode)
            {
                case 1:

                    mDragItemAy[i].SetActive(false);
                    break;
                case 2:

                    GameObject obj = (GameObject)Instantiate(mOrginBtn);
                    obj.transform.SetParent(gameObject.transform);
                    obj.transform.localPosition = Vector3.zero;

                    switch(mIsHorizon)
                    {
                        case true:

                            // New buttons are spaced from the template, as in CreateDragBtn.
                            TransformUtil.SetLocalPositionX(obj.transform, mOrginBtn.transform.localPosition.x + i * mLength);
                            break;
                        case false:

                            TransformUtil.SetLocalPositionY(obj.transform, mOrginBtn.transform.localPosition.y - i * mLength);
                            break;
                    }
                    
                    obj.transform.localScale = Vector3.one;
                    obj.name = string.Format("G{0:00}", i + 1);
                    mDragItemAy[i] = obj;
                    mUpdateFlagAy[i] = false;
                    break;
            }
        }

        // mDataCount changes before UpdateItemActive, so that pass runs over the new count.
        mDataCount = dataCount;

        UpdateItemActive();

        mOrginBtn.SetActive(false);
    }

    /// <summary>
    /// Halts the ScrollRect on the parent so any inertia stops; the parent must have that
    /// component.
    /// </summary>
    public void StopDrag()
    {
        ScrollRect rect = gameObject.transform.parent.gameObject.GetComponent<ScrollRect>();

        rect.StopMovement();
    }

    public void UpdateBtnInfo()
    {
        UpdateAllBtnInfo();
    }

    /// <summary>
    /// 更新 所有 加入 DragSys 的物件
    /// </summary>
    void UpdateAllBtnInfo()
    {
        // Refills every button that is active in the hierarchy, whatever its flag says; if the
        // container itself is inactive, no button is refilled.
        for (int i = 0; i < mDataCount; i++)
        {
            if (mDragItemAy[i].activeInHierarchy)
            {
                SetData(i, mDragItemAy[i]);
            }
        }
    }

    /// <summary>
    /// Fills indexes center − 1 through center + mItemNum, skipping any outside the data; with
    /// center 0 and mItemNum 4 that is indexes 0 to 4. No flags are set here.
    /// </summary>
    public void InitData(int center)
    {
        for (int i = center - 1; i < center + mItemNum + 1; i++)
        {
            if (i < 0 || i >= mDataCount)
                continue;

            SetData(i, mDragItemAy[i]);
        }
    }

    /// <summary>
    /// Both callbacks are optional. The single one gets the stored button for the index, then the
    /// multi one runs once for each sub-index.
    /// </summary>
    void SetData(int index, GameObject obj)
    {
        if (mSetDataFun != null)
            mSetDataFun(index, mDragItemAy[index]);

        if(mSetMultiDataFun != null)
        {
            for (int i = 0; i < mMultiItemNum; i++)
            {
                mSetMultiDataFun(index, i);
            }
        }
    }

    /// <summary>
    /// mOriginTrans is taken from wherever the container sits now, so later thresholds are relative
    /// to that position. Button names are zero-padded to two digits: G01, G02 and so on.
    /// </summary>
    GameObject[] CreateDragBtn()
    {
        mDragItemAy = new GameObject[mDataCount];

        mUpdateFlagAy = new bool[mDataCount];

        switch(mIsHorizon)
        {
            case true:

                mOriginTrans = gameObject.transform.localPosition.x;

                break;
            case false:

                mOriginTrans = gameObject.transform.localPosition.y;

                break;
        }

        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        float height = mLength * mDataCount; 
        rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, height);        

        for (int i = 0; i < mDragItemAy.Length; i++)
        {
            GameObject obj = (GameObject)Instantiate(mOrginBtn);
            obj.transform.SetParent(gameObject.transform);
            obj.transform.localPosition = Vector3.zero;
            // Buttons run along X for a horizontal list and downward in Y otherwise.
            if (mIsHorizon)
                TransformUtil.SetLocalPositionX(obj.transform, mOrginBtn.transform.localPosition.x + i * mLength);
            else
                TransformUtil.SetLocalPositionY(obj.transform, mOrginBtn.transform.localPosition.y - i * mLength);
            obj.transform.localScale = Vector3.one;
            obj.name = string.Format("G{0:00}", i + 1);
            mDragItemAy[i] = obj;
            mUpdateFlagAy[i] = false;
        }

        mOrginBtn.SetActive(false);

        return mDragItemAy;
    }
    #endregion
}
