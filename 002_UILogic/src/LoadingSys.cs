/*
 * Tracks pending busy waits as BusyLoad entries keyed by a kind and two numbers, and opens or
 * closes the Spinner, UILock and Loading screens that go with them. OpenBusyLoading adds an entry,
 * and CloseBusyLoading removes the first match and closes the Spinner once no entries remain.
 * Update must be called by its owner each frame; it counts down only SendSocket entries. A
 * SendSocket entry that runs out clears every entry through Clear, reports a server error and
 * calls its event with 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingSys : Singleton<LoadingSys>
{
    const float BusyDelayTime = 16.0f; //轉菊花有限時間
    const float BusyShowTime = 13.0f;  //轉菊花多久後 才出現影像

    /// <summary>
    /// True while a non-SendSocket busy wait is open; any non-SendSocket close resets it, even if
    /// other such entries are still in the list.
    /// </summary>
    public bool MaskLock;
    List<BusyLoad> mBusyLoadList = new List<BusyLoad>();
    float mDeltatime;

    public void OpenBattleLoading()
    {
        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Loading, 1);
    }

    public void OpenLoading()
    {
        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Loading);
    }
    #region  BusyLoadingKind
    /// <summary>
    /// The logout packet 9 and packet 51 SendSocket waits are dropped before any entry or screen is
    /// made. A SendSocket wait shows only UILock, and only when uilock is set; its Spinner appears
    /// later from BusyLoad.UpdateTime.
    /// </summary>
    public void OpenBusyLoading(EBusyLoadingKind kind, int v1 = 0, int v2 = 0, bool uilock = true, Action<byte> timelockevent = null)
    {
        if (CheckOpenException(kind, v1, v2))
            return;

        BusyLoad bz = new BusyLoad(kind, v1, v2, timelockevent);
        mBusyLoadList.Add(bz);
        if (kind != EBusyLoadingKind.SendSocket)
        {
            MaskLock = true;
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner);
        }
        else
        {
            if (uilock)
                MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.UILock, 1);
        }
    }

    /// <summary>
    /// Returns the index of the first entry matching all three keys, or -1 when none match.
    /// </summary>
    int FindBusyLoadingIdx(EBusyLoadingKind kind, int v1 = 0, int v2 = 0)
    {
        for (int i = 0; i < mBusyLoadList.Count; i++)
        {
            if (mBusyLoadList[i].UseKind == kind && mBusyLoadList[i].UseV1 == v1 && mBusyLoadList[i].UseV2 == v2)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Only the first matching entry is removed, so two identical opens need two closes. Closing a
    /// wait that has no entry still resets MaskLock for non-SendSocket kinds, and it closes the
    /// Spinner whenever the list is empty.
    /// </summary>
    public void CloseBusyLoading(EBusyLoadingKind kind, int v1 = 0, int v2 = 0)
    {
        int idx = FindBusyLoadingIdx(kind, v1, v2);
        if (idx != -1)
            mBusyLoadList.RemoveAt(idx);

        if (kind != EBusyLoadingKind.SendSocket)
            MaskLock = false;

        if (mBusyLoadList.Count == 0)
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner, true);
        }
    }
    #endregion

    /// <summary>
    /// 關閉loading畫面
    /// </summary>
    public void CloseLoading(bool isDelay = false)
    {
        if (isDelay)
        {

            // The second test is Unity's object truth check, so a destroyed component falls back
            // to an immediate close.
            if (MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Loading) is UI004_Loading tui && tui)
            {
                tui.AlphaClose();
            }
            else
            {
                MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Loading, true);
            }
        }
        else
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Loading, true);
        }
    }

    public void Update()
    {
        mDeltatime = Time.deltaTime;
        // The loop stops after the first expiry because that entry's Clear has already emptied the
        // list.
        for (int i = 0; i < mBusyLoadList.Count; i++)
        {
            if (mBusyLoadList[i].UpdateTime(mDeltatime))
                break;
        }
    }

    public void Clear()
    {
        MaskLock = false;
        mBusyLoadList.Clear();
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner, true);
    }

    public void ShowLoadingList()
    {
        for (int i = 0; i < mBusyLoadList.Count; i++)
        {
            D.error(string.Format("UseKind:{0} V1:{1} V2:{2}", mBusyLoadList[i].UseKind.ToString(), mBusyLoadList[i].UseV1.ToString(), mBusyLoadList[i].UseV2.ToString()));
        }
    }

    //要關閉Loading_Loading的畫面有幾個判斷
    //1.發送9封包登出 == 不做Loading_Loading
    //2.發送51封包 == 不做Loading_Loading
    bool CheckOpenException(EBusyLoadingKind kind, int v1, int v2)
    {
        if ((kind == EBusyLoadingKind.SendSocket && v1 == 1 && v2 == 9)
        || (kind == EBusyLoadingKind.SendSocket && v1 == 1 && v2 == 51))
        {
            return true;
        }

        return false;
    }

    //轉菊花
    class BusyLoad
    {
        public EBusyLoadingKind UseKind;
        public int UseV1;
        public int UseV2;
        public Action<byte> Event;
        /// <summary>
        /// Seconds left. A SendSocket entry starts at 16; other kinds start at 0 and are never
        /// counted down.
        /// </summary>
        public float UseTime;

        public BusyLoad(EBusyLoadingKind kind, int v1, int v2, Action<byte> useevent)
        {
            UseKind = kind;
            UseV1 = v1;
            UseV2 = v2;
            Event = useevent;
            if (kind == EBusyLoadingKind.SendSocket)
                UseTime = BusyDelayTime;
            else
                UseTime = 0f;
        }

        /// <summary>
        /// Worked example: a SendSocket entry starts at 16 and reaches 13 after 3 seconds. From
        /// then on, each frame calls Event(1), or reopens the Spinner when there is no event. At 16
        /// seconds it expires. Returns true only on expiry.
        /// </summary>
        public bool UpdateTime(float Update)
        {
            if (UseKind != EBusyLoadingKind.SendSocket)
                return false;

            UseTime -= Update;
            if (UseTime <= 0)
            {
                // Clear runs before the error message and the event, so no busy entries remain
                // when they run.
                Singleton<LoadingSys>.Inst.Clear();
                RMS.ServerError(GText.Get(28068) + string.Format("[{0}-{1}-{2}]", UseKind, UseV1, UseV2));
                if (Event != null)
                    Event(0);
                return true;
            }

            if (UseTime <= BusyShowTime)
            {
                if (Event != null)
                    Event(1);
                else
                    MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner);
            }
            return false;
        }
    }
}
