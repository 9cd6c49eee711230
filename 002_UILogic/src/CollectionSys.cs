/*
 * Handles the collection exchange panel's data. SetInfo loads the entry list for a scene index
 * from game data, sorts it, and sends a consume query whose reply arrives in InitCountCallBack.
 * mShowKind selects whether the accessors read that scene list or the list stored under key 0.
 * Resetting goes through Click_ResetCount, a query, a confirmation box, Click_BuyCount and the
 * consume reply, which refreshes the panel through ShowErrorMessage(1). Clear, which also runs on
 * a VIP level change, makes the next SetInfo reload everything.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class CollectionSys : Singleton<CollectionSys>, IWatcher<UpdateVipLvEvent>
{
	private System.Collections.Generic.List<sCollection> mUseInfo = new System.Collections.Generic.List<sCollection>();
	private System.Collections.Generic.List<sCollection> mActInfo = new System.Collections.Generic.List<sCollection>();

    private bool mInitSuccess;
    private bool mIsGetUIConsume;
    private System.Action<bool>         mInitCallBack;
    private System.Action<bool>         mWaitCallBack;

    /// <summary>
    /// Puts entries whose flag is not yet set and whose bag count covers ItemNum first, then other
    /// unflagged entries, and flagged entries last, with ShowNo breaking ties. For example, if x is
    /// flagged and y is not, the result is 1, so x sorts after y.
    /// </summary>
    private int SortEvet(sCollection x, sCollection y)
    {
        if (Singleton<GPlayerData>.Inst.CheckFlagAy(x.GetFlag))
        {
            if (Singleton<GPlayerData>.Inst.CheckFlagAy(y.GetFlag))
                return x.ShowNo.CompareTo(y.ShowNo);
            return 1;
        }
        if (Singleton<GPlayerData>.Inst.CheckFlagAy(y.GetFlag))
            return -1;

        if (GFunction.GetBagItemTotalNum(x.ItemNo) >= x.ItemNum)
        {
            if (GFunction.GetBagItemTotalNum(y.ItemNo) >= y.ItemNum)
                return x.ShowNo.CompareTo(y.ShowNo);
            return -1;
        }
        if (GFunction.GetBagItemTotalNum(y.ItemNo) >= y.ItemNum)
            return 1;

        return x.ShowNo.CompareTo(y.ShowNo);
    } 
    //------------------------------------------------------------------->>
    public ECollectionKind ShowKind
    {
        get { return mShowKind; }
        set { mShowKind = value; }
    }
    private ECollectionKind mShowKind;
    public void SetInfo(int idx, System.Action<bool> callback)
    {
        if (mInitSuccess)
        {
            // Sorts again on repeat calls, since bag counts and flags may have changed since the
            // last sort.
            if (mUseInfo.Count > 0 ) mUseInfo.Sort(SortEvet);

            // While the query result is pending, the callback is kept for InitCountCallBack. Only
            // one is kept, so a later call replaces an earlier waiting one.
            if (mIsGetUIConsume)
                callback(true);
            else
                mWaitCallBack = callback;
        }
        else
        {
            mInitSuccess = false;
            mInitCallBack = callback;

            var infoAy = Singleton<GData>.Inst.CollectionAy;
            // Key 0 holds the list used when mShowKind is not None. If that key is missing, the
            // current list is kept.
            if (infoAy.ContainsKey(0))
                mActInfo = infoAy[0];
            else if (mActInfo == null)
                mActInfo = new System.Collections.Generic.List<sCollection>();

            // TryGetValue sets mUseInfo to null on a miss, so it is reset to an empty list after a
            // failed lookup.
            mInitSuccess = infoAy.TryGetValue((ushort)idx,out mUseInfo);
            if (mInitSuccess)
                mUseInfo.Sort(SortEvet);
            else
            {
                mUseInfo = new System.Collections.Generic.List<sCollection>();
                callback(false);
                return;
            }

            // Runs only when the lookup succeeded; the callback then receives the query result.
            SendUIConsumeSys(true);
        }
    }
    public void Clear()
    {
        mInitSuccess = false;
        mIsGetUIConsume = false;
        mInitCallBack = null;
        mWaitCallBack = null;
    }
    public string GetShowName(ECollectionKind kind)
    {
        if (kind == ECollectionKind.None)
        {
            // The name comes from the first entry, and an empty list gives an empty string.
            if (GUtil.CheckIndex(mUseInfo, 0))
                return GText.Get(mUseInfo[0].Name);
        }
        else
        {
            if (GUtil.CheckIndex(mActInfo,0))
                return GText.Get(mActInfo[0].Name);
        }
        return string.Empty;
    }
    public int GetCount()
    {
        if (mShowKind == ECollectionKind.None)
            return mUseInfo.Count;
        return mActInfo.Count;
    }
    public sCollection GetInfo(int idx)
    {
        if (mShowKind == ECollectionKind.None)
        {
            if (GUtil.CheckIndex(mUseInfo, idx))
                return mUseInfo[idx];
        }
        else
        {
            if (GUtil.CheckIndex(mActInfo, idx))
                return mActInfo[idx];
        }
        // An out-of-range index gives a new default sCollection rather than null.
        return new sCollection();
    }

    public int GetResetCount()
    {
        // Reads the first entry's ResetIdx, so mUseInfo must hold at least one entry.
        return Singleton<GPlayerData>.Inst.GetCollectionCount(mUseInfo[0].ResetIdx);
    }
    public int GetResetMaxCount()
    {
        return GUtil.ToInt((uint)Singleton<UIConsumeSys>.Inst.GetUIConsumerShaed(EUISell.CollectionSpend));
    }
    public bool CheckResetFull()
    {
        return GetResetCount() >= GetResetMaxCount();
    }
    /// <summary>
    /// Before the query result has arrived, this starts SetInfo for the current scene and reports
    /// full (true) in the meantime. If loading succeeds, the collection NPCs turn.
    /// </summary>
    public bool CheckResetFullByHUD() 
    {
        if (mIsGetUIConsume)
        {
            return GetResetCount() >= GetResetMaxCount();
        }
        else
        {
            SetInfo(SceneSys.Inst.SceneID, (success) =>{
                if (success)
                {
                    NpcManager.Inst.NpcChangeDirectionForMode(ENpcMode.Collection_Npc);
                }
            });
            return true;
        }
    } 

    public void Click_ResetCount()
    {
        // Clearing the flag stops SendUIConsumeSys from returning early, so a fresh query is
        // always sent.
        mIsGetUIConsume = false;
        SendUIConsumeSys();
    }

    private void SendUIConsumeSys(bool isInit = false)
    {
        if (mIsGetUIConsume)
            return;

        // The init query and the reset query differ only in which callback receives the reply.
        if (isInit)
            Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.CollectionSpend, InitCountCallBack, true, mUseInfo[0].ResetIdx);
        else
            Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.CollectionSpend, ResetCountCallBack, true, mUseInfo[0].ResetIdx);
    }
    private void InitCountCallBack(bool success, EUISell[] id)
    {
        // When there is no init callback, for example after Clear, the reply is dropped and
        // mIsGetUIConsume stays unchanged.
        if (mInitCallBack == null) return;
        mIsGetUIConsume = success;
        if (success)
            mInitCallBack(mInitSuccess);
        else
        {
            // A failed query clears mInitSuccess, so the next SetInfo sends the query again.
            mInitSuccess = false;
            mInitCallBack(false);
        }
        
        // A caller that arrived while the query was in flight receives the query result, not
        // mInitSuccess.
        if (mWaitCallBack != null)
            mWaitCallBack(mIsGetUIConsume);
    }
    private void ResetCountCallBack(bool success, EUISell[] id)
    {
        // On success, a confirmation box shows the next price, and its button calls
        // Click_BuyCount.
        mIsGetUIConsume = success;
        if (success)
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(21682)//資源不足
                                                    , string.Format(GText.Get(21683), Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.CollectionSpend))//是否花費 鑽石
                                                    , null, 0, null, 0, "", Click_BuyCount);  
        }
    }
    /// <summary>
    /// A successful purchase runs code 1, which refreshes the panel and turns the NPCs.
    /// </summary>
    private void UIConsumerCallBack(bool success, EUISell id)
    {
        if (success)
            ShowErrorMessage(1);
    }
    private void Click_BuyCount(GameObject Obj, int tagIndex)
    {
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.CollectionSpend, UIConsumerCallBack, mUseInfo[0].ResetIdx);
    }

    /// <summary>
    /// Checks the flag and bag count locally first. Only then is the entry's Idx pushed as a word
    /// and sent as message 3/60, and the reply comes back through Protocol_Rec.
    /// </summary>
    public void Click_GetPrize(int idx)
    {
        var info = GetInfo(idx);

        if (Singleton<GPlayerData>.Inst.CheckFlagAy(info.GetFlag))
        {
            ShowErrorMessage(3);//已換過
            return;
        }
        if (GFunction.GetBagItemTotalNum(info.ItemNo) < info.ItemNum)
        {
            ShowErrorMessage(4);
            return;
        }

        TPacket.PushWord(info.Idx);
        GSocket.SendMsg(3, 60, true);
    }
    public void Click_MoveToTarget(int idx)
    {
        var info = GetInfo(idx);
        Singleton<GPlayerData>.Inst.MoveToPortal(info.MoveIdx); //不關閉採集UI
    }
    public void Click_GetVIP(int idx)
    {
        var info = GetInfo(idx);
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(21048) //VIP權限不足
                                                      , string.Format(GText.Get(21685), info.VIPLimet)//您的VIP等級僅為XXXX
                                                      , null, 1, OpenCommerceUI, 0, GText.Get(20004));
    }
    private void OpenCommerceUI(GameObject Obj, int tagIndex)
    {
        // Only tagIndex 0 opens page 83.
        if (tagIndex == 0)
            UGUIManager.Inst.NextPage(83);
    }

    /// <summary> Protocol </summary>
    public void Protocol_Rec(ref ByteArray buf)
    {
        // The server's single result byte is passed straight to ShowErrorMessage as its code.
        var resultByte = TPacket.GetBufToByte(ref buf);
        ShowErrorMessage(resultByte);
    }
    public void Protocol_AllCount(ref ByteArray buf)
    {
        Singleton<GPlayerData>.Inst.SetAllCollectionCount(ref buf);
    }
    public void Protocol_Count(ref ByteArray buf)
    {
        // idx is one-based, and 0 is ignored. For example, idx 3 stores data in slot 2.
        var idx = TPacket.GetBufToByte(ref buf);
        var data = TPacket.GetBufToByte(ref buf);
        if(idx == 0) return;

        idx--;
        Singleton<GPlayerData>.Inst.SetCollectionCount(idx, data);
    }

    /// <summary>顯示錯誤Message</summary>
    public void ShowErrorMessage(int idx)
    {
        // Codes 1 to 5 are handled, and any other value shows nothing.
        switch (idx)
        {
            case 1: ResetCollectionUI();
                NpcManager.Inst.NpcChangeDirectionForMode(ENpcMode.Collection_Npc);
                break;
            case 2: Singleton<GMessage>.Inst.ShowMessage(EMessageType.Announcement, "沒開放"); break;
            case 3: Singleton<GMessage>.Inst.ShowMessage(EMessageType.Announcement, "已換過"); break;
            case 4: Singleton<GMessage>.Inst.ShowMessage(EMessageType.Announcement, GText.Get(69872)); break;//道具不足
            case 5: Singleton<GMessage>.Inst.ShowMessage(EMessageType.Announcement, GText.Get(38124)); break;
        }
    }
    private void ResetCollectionUI()
    {
        var info = UGUIManager.Inst.GetUIComponent((ushort)UINameConst.UI059_Collection) as UI059_Collection;
        // Skips the refresh when the panel is not found.
        if (info)
            info.ResetUI();
    }
    //VIP等級變化
    public void OnStateChange(UpdateVipLvEvent state)
    {
        // After a VIP change, the next SetInfo reloads and queries again.
        Clear();
    }

    protected override void Init()
    {
        NotifyManager.Inst.Register(this);
    }
    protected override void OnDestroyInst()
    {
        // Unregisters only while NotifyManager still exists.
        if (NotifyManager.IsExist)
        {
            NotifyManager.Inst.UnRegister(this);
        }
    }
}
