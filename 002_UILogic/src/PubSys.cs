/*
 * Client-side state for the pub screen. The server's pub entries are kept in a fixed 20-slot array
 * and filtered into a sorted list for display. Request 3/21 loads pub data and request 3/22 gives
 * a gift. The class also tracks gift item selection, the result display after a gift, the next
 * arrival time and per-area tip text. RefreshPubData pushes the filtered list into
 * UI012_PubAndJail. Clear resets every field for a new session.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class PubSys : Singleton<PubSys>
{
    public const int MAX_PUB = 4;                   //单页最多显示4个
    public const int TOTAL_PUB = 20;
    public const byte ITEM_KIND_GIFT = 162;         //礼物物品開類
    public const int MAX_GIFT = 5;
    public const byte DALLY_PUB_COUNT_ID = 17;       //每天酒馆次数ID

    public sPubInfo[] mPubInfoAy = new sPubInfo[TOTAL_PUB];         //server端回来的酒馆数据
    /// <summary>
    /// Rebuilt through SetPubData on every read and always returns the shared tmpList. A list held
    /// from an earlier read changes on the next access.
    /// </summary>
    public List<sPubInfo> mPubInfoList               //界面排序显示酒馆数据,当前酒馆数据
    {
        get
        {
            return SetPubData(mPubInfoAy);
        }
    }
    public bool[] isGotGiftAy = new bool[TOTAL_PUB];

    public UI012_PubAndJail PubUI;

    public bool isOpenEnterUI = false;

    public bool isSetWarrior = false;

    public bool isOpened = false;

    public bool isNeedRefresh = true;

    /// <summary>
    /// Does nothing until isOpened is set.
    /// </summary>
    public void RefreshPubData()
    {
        if (!isOpened)
        {
            return;
        }
        isSetWarrior = true;
        // The UI component 12 lookup happens lazily and is cached.
        if (PubUI == null)
            PubUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(12) as UI012_PubAndJail;
        // Reactivates the panel only when it is inactive and its status says the pub is open.
        if (PubUI != null && !PubUI.isActiveAndEnabled && PubUI.cur_UIStatus == EPub_And_Jail_UIStatus.OpenPub)
            PubUI.gameObject.SetActive(true);
        if (PubUI != null)
        {
            PubUI.G_top_Lbl_Title.text = GText.Get(20117);
            PubUI.spritePubBG.gameObject.SetActive(true);
            PubUI.spriteJailBG.gameObject.SetActive(false);
            PubUI.ShowPubWarrior();
            // When the left G02 panel is not active, the scroll view is not resized or refreshed.
            if (!PubUI.G_left_G02.activeInHierarchy)
                return;
            PubUI.PubSCRsys.CommonExpand(mPubInfoList.Count);
            PubUI.PubSCRsys.RefreshData();
        }
    }
    /// <summary>
    /// LimitValue of the selected seek entry is passed for both arguments.
    /// </summary>
    public void SetFellingAmount()
    {
        if (PubUI == null)
            PubUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(12) as UI012_PubAndJail;
        if (PubUI != null)
            PubUI.SetFellingAmount(UI012_PubAndJail.chooseSeekData.LimitValue, UI012_PubAndJail.chooseSeekData.LimitValue);
    }
    public bool firstOpen = true;

    sSeekWarrior mseekData;
	/// <summary>
	/// 显示D19慰问成功后,後端rcv的資料
	/// </summary>
	public void ShowRewardRes(sPrizeReward[] prizeAy)
	{
		string tmp = string.Empty;
		for (int i = 0; i < prizeAy.Length; i++)
		{
            // Item 15 shows a fixed message. Every other prize uses GiftWarName, which Send003_022
            // stored.
            if (prizeAy[i].ItemID != 15)
			{
				//慰问酒馆或慰问牢房
                tmp = string.Format(GText.Get(28017), Singleton<PubSys>.Inst.GiftWarName, GFunction.GetPrizeRewardString(prizeAy[i]), string.Empty);
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Normal, tmp);
			}
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Normal, GText.Get(28100));
            }
		}
		// After the per-prize messages, the whole prize set is sorted into the reward window.
		Singleton<RewardSys>.Inst.SetRewardData(prizeAy, RewardSys.eSortKind.Sort);
		Singleton<RewardSys>.Inst.OpenRewardUI(GText.Get(20181), RewardSys.eOpenKind.OpenUI);
    }
    /// <summary>
    /// 多物品使用（兩個物品以上）
    /// </summary>
    public int GetMultiSelectCount()
    {
        return mUseItemList.Count;
    }
    public List<ItemInfo> GetMultiSelectData()
    {
        return mUseItemList;
    }
    public List<ItemInfo> mUseItemList = new List<ItemInfo>();

    public int GetFavoritItemCount()
    {
        return mFavoriteItemList.Count;
    }

    public List<sSaveItem> mFavoriteItemList = new List<sSaveItem>();//礼物物品類
    /// <summary>
    /// Rebuilds the list from the bag: only gift-kind items (162) whose first base value kind
    /// equals seekData.Need are kept. The field is then replaced with a deduplicated copy.
    /// </summary>
    public List<sSaveItem> GetFavoritItemData(sSeekWarrior seekData)
    {
        mFavoriteItemList.Clear();
        var array = Singleton<GPlayerData>.Inst.GetBagItemAy;
        for (int i = 0; i < array.Length; i++)
        {
            //技能弱点ID
            if (Singleton<GData>.Inst.GetItemType(array[i].ID).Kind == ITEM_KIND_GIFT)
            {
                if (seekData.Need == Singleton<GData>.Inst.GetItemType(array[i].ID).BaseValueAy[0].Kind)
                {
                    mFavoriteItemList.Add(array[i]);
                }
            }
        }

        List<sSaveItem> resultList = mFavoriteItemList;
        mFavoriteItemList = RemoveDuplicates(resultList);
        return mFavoriteItemList;
    }
    /// <summary>
    /// A dictionary acts as a seen-set, so the first item with each ID is kept and the order is
    /// preserved. Example: IDs [5, 7, 5] give [5, 7].
    /// </summary>
    private List<sSaveItem> RemoveDuplicates(List<sSaveItem> inputList)
    {
        Dictionary<ushort, int> uniqueStore = new Dictionary<ushort, int>();
        List<sSaveItem> finalList = new List<sSaveItem>();

        foreach (var currValue in inputList)
        {
            if (!uniqueStore.ContainsKey(currValue.ID)) 
            {
                uniqueStore.Add(currValue.ID, 0);
                finalList.Add(currValue);
            }
        }
        return finalList;
    }
    /// <summary>
    /// Same first-occurrence rule as above, keyed on WarriorID.
    /// </summary>
    private List<sPubInfo> RemoveDuplicates(List<sPubInfo> inputList)
    {
        Dictionary<ushort, int> uniqueStore = new Dictionary<ushort, int>();
        List<sPubInfo> finalList = new List<sPubInfo>();

        foreach (var currValue in inputList)
        {
            if (!uniqueStore.ContainsKey(currValue.WarriorID))
            {
                uniqueStore.Add(currValue.WarriorID, 0);
                finalList.Add(currValue);
            }
        }
        return finalList;
    }
    /// <summary>
    /// Keeps only entries of the current kind that have a warrior and have not expired. Once the
    /// list holds 4, each new entry pushes out the oldest, so only the last 4 qualifying entries in
    /// array order remain. Example: six valid entries A to F leave C, D, E, F.
    /// </summary>
    public List<sPubInfo> SetPubData(sPubInfo[] infoGetAy)
    {
        tmpList.Clear();
        //客戶端預先排序
        for (int i = 0; i < infoGetAy.Length; i++)
        {
            //防止切换建筑时把不是当前建筑的英雄传来
            if (infoGetAy[i].kind != nowKind)
                continue;
            if (infoGetAy[i].WarriorID > 0 && DateTime.Compare(infoGetAy[i].EndingTime, Singleton<GData>.Inst.ServerDateTime) >= 0)
            {
                if (tmpList.Count < 4)          //添加单页选项 修改布局添加滚动条
                {
                    tmpList.Add(infoGetAy[i]);
                }
                else
                {
                    tmpList.Add(infoGetAy[i]);
                    tmpList.RemoveAt(0);
                }
            }
            // Entries whose feeling has reached the required value are dropped. Remove has no
            // effect when the entry was never added.
            ushort need = Singleton<GData>.Inst.GetSeekWarriorFelling(infoGetAy[i].kind, infoGetAy[i].WarriorID);
            if (infoGetAy[i].Feeling >= need)
                tmpList.Remove(infoGetAy[i]);
        }
        // Resets the selection when the list shrinks below it. An index equal to Count is also reset.
        if (tmpList.Count <= NowSelect)
            NowSelect = 0;
        return tmpList;
    }
    /// <summary>
    /// 当前的酒馆列表
    /// </summary>
    public List<sPubInfo> GetCurrentPubData()
    {
        // Uses the same expiry and feeling rules as SetPubData, but without the kind filter or the
        // 4-entry cap. Returns a new list each call.
        List<sPubInfo> tmplist = new List<sPubInfo>();

        for (int i = 0; i < mPubInfoAy.Length; i++)
        {
            if (mPubInfoAy[i].WarriorID > 0 && DateTime.Compare(mPubInfoAy[i].EndingTime, Singleton<GData>.Inst.ServerDateTime) >= 0)
            {
                tmplist.Add(mPubInfoAy[i]);
            }
            ushort need = Singleton<GData>.Inst.GetSeekWarriorFelling(mPubInfoAy[i].kind, mPubInfoAy[i].WarriorID);
            if (mPubInfoAy[i].Feeling >= need)
                tmplist.Remove(mPubInfoAy[i]);
        }

        return tmplist;
    }

    /// <summary>
    /// Example: kind 101 gives value 1 and is always open. Kind 103 gives value 3 and depends on
    /// that area's flag. Kinds up to 100 give false.
    /// </summary>
    public bool CheckPubFlag(int kind)
    {
        int value = kind - 100;
        if (value <= 0)
        {
            return false;
        }

        ushort flag = Singleton<GData>.Inst.GetSeekWarriorFlag((byte)value);

        if (value == 1)
        {
            return true;
        }

        return Singleton<GPlayerData>.Inst.CheckFlagAy(flag);
    }
    public bool PlayerHaveWarrior(sPubInfo info)
    {
        for (int i = 0; i < Singleton<GPlayerData>.Inst.GetWarriorCount(); i++)
        {
            if (Singleton<GPlayerData>.Inst.GetWarrior((byte)i).ID == info.WarriorID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A negative index logs an error and returns the default entry. Other indices read the freshly
    /// rebuilt list.
    /// </summary>
    public sPubInfo GetPubInfo(int listIdx)
    {
        if (listIdx < 0)
        {
            D.error("Idx Error");
            return default(sPubInfo);
        }
        return mPubInfoList[listIdx];
    }
    public System.DateTime endTime;
    public bool timeIsUp = false;

    /// <summary>
    /// Returns the next of 12:00, 16:00, 20:00 or the following midnight on the server clock.
    /// Example: 17:30 gives 20:00 and 21:00 gives the next day's 00:00. A time exactly on a
    /// boundary, such as 12:00, returns that same time.
    /// </summary>
    public DateTime NextComeTime()
    {
        DateTime nowTime = Singleton<GData>.Inst.ServerDateTime;
        DateTime servertime = Singleton<GData>.Inst.ServerDateTime;
        DateTime tmeta = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 12, 0, 0);
        DateTime nextTime = new DateTime();
        if (DateTime.Compare(servertime, tmeta) > 0)
        {
            //超過12:00
            tmeta = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 16, 0, 0);
            if (DateTime.Compare(servertime, tmeta) > 0)
            {
                //超過16:00
                tmeta = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 20, 0, 0);
                if (DateTime.Compare(servertime, tmeta) > 0)
                {
                    tmeta = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 0, 0, 0).AddDays(1);
                    nextTime = tmeta;
                    //超過20:00
                }
                else
                {
                    nextTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 20, 0, 0);
                    //16:00～20:00
                }
            }
            else
            {
                nextTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 16, 0, 0);      //12:00 ～16:00
            }
        }
        else
        {
            nextTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 12, 0, 0);
        }
        return nextTime;
    }
    /// <summary>
    /// 计算时间差  以秒数计算
    /// </summary>
    public TimeSpan curTS
    {
        get
        {
            return GetTimeSpan(endTime);
        }
    }
    /// <summary>
    /// Returns zero once the end time has passed. Otherwise the absolute tick difference is
    /// returned. Example: end 10:05:00 and now 10:00:00 give 5 minutes.
    /// </summary>
    public TimeSpan GetTimeSpan(DateTime endingTime)
    {
        TimeSpan span = new TimeSpan();
        if (endingTime <= Singleton<GData>.Inst.ServerDateTime)
        {
            return span;
        }
        TimeSpan ts1 = new TimeSpan(Singleton<GData>.Inst.ServerDateTime.Ticks);
        TimeSpan ts2 = new TimeSpan(endingTime.Ticks);
        span = ts1.Subtract(ts2).Duration();
        return span;
    }
    /// <summary>
    /// Areas 101 to 105 each have their own text; any other area gives an empty string.
    /// </summary>
    public string GetPubWarriorTip(byte area)
    {
        switch (area)
        {
            case 101:
                return GText.Get(39118);
            case 102:
                return GText.Get(39119);
            case 103:
                return GText.Get(39120);
            case 104:
                return GText.Get(39121);
            case 105:
                return GText.Get(39122);
            default:
                return string.Empty;
        }
    }
    #region 显示
    /// <summary>
    /// Any older pending callback is dropped first. When no refresh is needed, endCallBack runs at
    /// once. Otherwise it waits for After0321 and request 3/21 is sent.
    /// </summary>
    public void Send003_021(Action endCallBack = null)
    {
        //默认外面不需要了
        rcv_0321callBack = null;

        if (!isNeedRefresh)
        {
            if (endCallBack != null)
                endCallBack();
            return;
        }
        isNeedRefresh = false;
        isSetWarrior = false;
        rcv_0321callBack = endCallBack;
        // firstOpen is sent and then cleared, so only the first request after Clear carries it as
        // true.
        TPacket.PushByte(firstOpen);
        GSocket.SendMsg(3, 21);
        if (firstOpen)
        {
            firstOpen = false;
        }
    }
    public string GiftWarName = string.Empty;

    public static ushort giftCount = 1;
    /// <summary>
    /// Sends the seek entry ID, item ID and count. A count of zero sends nothing.
    /// </summary>
    public void Send003_022(sSeekWarrior data, ushort ItemID, ushort count)
    {
        if (count <= 0)
        {
            return;
        }
        // Stored so ShowRewardRes can name the warrior in its messages.
        GiftWarName = GFunction.GetWarName(data.WarriorID);
        Debug.Log(string.Format("ID:{0} ItemID:{1} count:{2}", data.ID, ItemID, count));
        TPacket.PushWord(data.ID);
        TPacket.PushWord(ItemID);
        TPacket.PushWord(count);
        GSocket.SendMsg(3, 22);
    }

    #region 递交0321需要的callBack
    public System.Action rcv_0321callBack;

    /// <summary>
    /// Runs the stored 3/21 callback once and then clears it.
    /// </summary>
    public void After0321()
    {
        if (rcv_0321callBack != null)
        {
            rcv_0321callBack();
            rcv_0321callBack = null;
        }
    }
    #endregion

    #endregion
    /// <summary>
    /// Reallocates the arrays instead of clearing them, and resets NowSelect to -1 and firstOpen so
    /// the next 3/21 request is treated as first.
    /// </summary>
    public void Clear()
    {
        NowSelect = -1;
        firstOpen = true;
        mPubInfoAy = new sPubInfo[TOTAL_PUB];
        isGotGiftAy = new bool[TOTAL_PUB];
        isOpenEnterUI = false;
        giftItemIDAy = new ushort[MAX_GIFT];
        giftNumAy = new ushort[MAX_GIFT];
        isSetWarrior = false;
        isOpened = false;
        isNeedRefresh = true;
        rcv_0321callBack = null;
        // Reading mPubInfoList rebuilds tmpList from the new empty array before clearing it.
        mPubInfoList.Clear();
        mUseItemList.Clear();
        mFavoriteItemList.Clear();
    }

    /// <summary>
    /// 当前显示的提示图片
    /// </summary>
    private bool _isShowPubBtn;

    public bool isShowPubBtn
    {
        get { return _isShowPubBtn; }
        // Every assignment, even to the same value, makes HintSys refresh the pub button.
        set
        {
            _isShowPubBtn = value;
            Singleton<HintSys>.Inst.Refresh_BtnPub();
        }
    }

    /// <summary>
    /// 当前选项的筛选种类
    /// </summary>
    public byte nowKind;

    /// <summary>
    /// 用来传递礼物 ID与数量
    /// </summary>
    public ushort[] giftItemIDAy = new ushort[MAX_GIFT];
    public ushort[] giftNumAy = new ushort[MAX_GIFT];

    public ItemInfo[] iteminfoAy;

    /// <summary>
    /// 当前使用的临时列表
    /// </summary>
    List<sPubInfo> tmpList = new List<sPubInfo>();

    /// <summary>
    /// 当前useView的position
    /// </summary>
    public static int NowSelect = -1;
}
