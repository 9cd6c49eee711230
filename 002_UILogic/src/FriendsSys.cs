/*
 * Keeps the client-side friends state and links the server protocol to the friends window.
 * Outgoing requests are packed with TPacket and sent through GSocket. Server results arrive
 * through the Set and Update methods, which edit the shared lists (FriendsInfoDicAy,
 * FriendsApplyAy, FriendInfoAy, SearchInfoAy, SearchList), refresh UI 105 when it is visible, and
 * then recompute the friend red dot through CheckMainRedDoc. The lists are created in Init, and
 * the handlers expect them to exist; Clear resets them. Greeting state is kept by adding or
 * subtracting 16 on a friend's Flag, which GetFrFlag with kind 5 tests as flag >= 16, and the
 * three greeting texts are saved per player as JSON in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public partial class FriendsSys : Singleton<FriendsSys>
{
    /// <summary>
    /// Filled on first use by the friendsUI property, not at construction.
    /// </summary>
    private UI105_Friends mFriendsUI;                                               //某個friendsUI

    public bool isFriendsUI = false;                                                //防止在GameLoad期間亂進Friend
    public bool isAddFriend = false;                                                //已請求添加好友時一個NotifyEvent
    public bool isShowSearch = false;                                               //是否要顯示搜尋結果
    /// <summary>
    /// Holds every relation entry from the server. Status 3 entries are counted in FriendsCount,
    /// status 1 entries are also copied into FriendsApplyAy, and status 2 entries are moved to the
    /// front by SortTFriendStatus.
    /// </summary>
    public List<Friend> FriendsInfoDicAy;                                           //存好友

    public List<FriendInfo> FriendInfoAy;                                           //好友詳細信息
    public List<FriendHelps> FriendHelpsAyList;                                     //可以支援的好友清單
    /// <summary>
    /// Rebuilt by SetSearchList; AddFriendsData removes an id from it once that id is added in the
    /// search tab.
    /// </summary>
    public List<uint> SearchList = new List<uint>();                                //最近接觸過的人ID
    public List<Friend> FriendsApplyAy;                                             //好友申請清單
    /// <summary>
    /// Filled only by the search path of SetFriendInfo, which skips ids already present.
    /// </summary>
    public List<FriendInfo> SearchInfoAy;                                           //要顯示搜尋結果的資料
    /// <summary>
    /// SetFriendsData sets it to the number of status 3 entries, UpdateFriendsData raises it and
    /// UpdateDelFriendsData lowers it.
    /// </summary>
    public ushort FriendsCount = 0;                                                 //加好友數量----後續用 
    /// <summary>
    /// Ascending thresholds read by SetFriendFates. OpenDearLv is how many of them are in use, and
    /// it must be at least 1 when SetFriendFates runs.
    /// </summary>
    public ushort[] DecFriendFates = null;                                          //羈絆等級
    public byte OpenDearLv = 0;                                                     //羈絆等級上限
    public ushort Popularity = 0;                                                   //人緣值(自己的)
    public bool isSearch = false;                                                   //是否要執行搜尋資料
    /// <summary>
    /// Set from the Max of role count 131. CheckFriendDot compares it with GreetNum, so no red dot
    /// can show while it is 0.
    /// </summary>
    public byte GreetNumDay = 0;                                                    //每日招呼上限
    public byte GreetNum = 0;                                                       //每日招呼
    public uint otherManID = 0;                                                     //用來記錄transmitInfo别人的manid是来源于哪个系统
    public bool SmallMonthCrad = false;                                             //月卡判定
    public Dictionary<uint, sSimpleInfo> mHasGetOtherManSimpleInfoDic = new Dictionary<uint, sSimpleInfo>();

	#region 自定義好友劇情
	/// <summary>
	/// The constructor fills the three texts from GText, so a fresh instance falls back to those
	/// defaults.
	/// </summary>
	public class SettingIntroData
	{
		public string FriendText1 = string.Empty;
		public string FriendText2 = string.Empty;
		public string FriendText3 = string.Empty;
        public SettingIntroData()
        {
            FriendText1 = GText.Get(20898);
            FriendText2 = GText.Get(20900);
            FriendText3 = GText.Get(20901);
        }
	}
	/// <summary>
	/// The player's ManID is appended to this prefix, so each character has its own saved texts.
	/// </summary>
	private string LastSettingKey = "SettingIntroData";
	public SettingIntroData setIntroData = new SettingIntroData();
    #endregion

// ---------------------------------------//

    public void SendFriendsHandler(byte kind, ArrayList mValue = null)
	{
		// Packs one friend request: the kind byte comes first, then a payload that depends on the
		// kind, and the message always goes out as (8, 12). Values in mValue are unboxed with
		// exact casts, so each must be boxed as the type its case reads (uint, ushort or byte); a
		// boxed int would throw InvalidCastException. OneKey, SimpleInfo and unlisted kinds send
		// only the kind byte.
		TPacket.PushByte(kind); // 1
        switch (kind)
        {
            case (byte)ECallFriend.SearchList:
                TPacket.PushDWord((uint)mValue[0]);
                break;
            case (byte)ECallFriend.SearchID:
                TPacket.PushString(mValue[0].ToString());
                break;
            case (byte)ECallFriend.Agree:
                TPacket.PushDWord((uint)mValue[0]);
                break;
            case (byte)ECallFriend.SendList:
                // The count goes first as a single byte, then each id as a DWord. For example, ids
                // 5 and 9 are sent as count 2, then 5, then 9.
                TPacket.PushByte((byte)mValue.Count);
                for (byte i = 0; i < mValue.Count; i++)
                {
                    TPacket.PushDWord((uint)mValue[i]);
                }
                break;
            case (byte)ECallFriend.Greet:
                TPacket.PushDWord((uint)mValue[0]);
                break;
            case (byte)ECallFriend.OneKey:
                //none
                break;
            case (byte)ECallFriend.GreetNumDayUp:
                TPacket.PushDWord((uint)mValue[0]);
                break;
            case (byte)ECallFriend.UserGift:
                TPacket.PushDWord((uint)mValue[0]);
                break;
            case (byte)ECallFriend.FindFriend:
                TPacket.PushString(mValue[0].ToString());
                TPacket.PushString(mValue[1].ToString());
                TPacket.PushString(mValue[2].ToString());
                break;
            case (byte)ECallFriend.SimpleInfo:
                //none
                break;
            // SupportReq reads three values in fixed order (a uint, a ushort, then a byte), so
            // indexes 0 to 2 must hold exactly those boxed types.
            case (byte)ECallFriend.SupportReq:
                TPacket.PushDWord((uint)mValue[0]);
                TPacket.PushWord((ushort)mValue[1]);
                TPacket.PushByte((byte)mValue[2]);
                break;
            case (byte)ECallFriend.SearchMan:
                TPacket.PushByte((byte)mValue.Count); 
                for(byte i=0;i< (byte)mValue.Count;i++)
                {
                    TPacket.PushDWord((uint)mValue[i]);
                }
                break;
        }
        GSocket.SendMsg(8, 12, true);
    }

    public void DelFriendsHandler(byte status, uint manID)
	{
		// Sends the status and the id as a (8, 13) message; no local list is edited here.
		TPacket.PushByte(status); // 1
		TPacket.PushDWord(manID);
		GSocket.SendMsg(8, 13, true);
	}
    public void SendFrHandler(byte kind, uint mValue)
    {
        // Wraps one id so that single-value kinds can reuse SendFriendsHandler. Because mValue is
        // a uint, the box matches the (uint) unboxing those cases do.
        ArrayList mvalue = new ArrayList();
        mvalue.Add(mValue);
        SendFriendsHandler(kind, mvalue);
    }
    #region 回傳好友資料處理
    public void SetFriendsData(Friend[] MenuData)
	{       
        // Both role count requests go out before the empty check. An empty array therefore still
        // refreshes SmallMonthCrad and GreetNumDay, but it keeps the old lists, because the method
        // returns before ClearInfoDicData.
        GetSmallMonthCardt();
        SendRoleCount();
        if (MenuData.Length == 0)
        {
            return;
        }
        // Only FriendsInfoDicAy is cleared here; FriendsApplyAy is appended to as it stands.
        ClearInfoDicData();
        FriendsCount = 0;
        for (int i = 0, f = MenuData.Length; i < f; i++)
        {
            FriendsInfoDicAy.Add(MenuData[i]);
            if (MenuData[i].TFriendStatus == 3)
            {
                FriendsCount++;
            }
            if (MenuData[i].TFriendStatus == 1)
            {
                FriendsApplyAy.Add(MenuData[i]);
            }
        }
        CheckMainRedDoc();
    }
    public void SendRoleCount()
    {
        // Asks for role count 131; the answer arrives in GetFriendGetPower.
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(131, GetFriendGetPower);
    }
    void GetFriendGetPower(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        // Reads entry 131 by key, so the dictionary must contain it whenever success is true.
        if (success)
            GreetNumDay = infoAy[131].Max;
    }
    public bool GetFrFlag(ushort flag, byte kind)
    {
        //GreetFlag 不是用1bit 所以用不到這個
        if (kind == 5)
        {
            // For kind 5 the table gives FlagEnum[4] = 16, so the result is flag >= 16: flag 17
            // gives true and flag 15 gives false. Any other kind ignores the table and returns bit
            // 0 of flag; for example, flag 6 (binary 110) gives false.
            ushort[] FlagEnum = { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024, 2048, 4096, 8192, 16384, 32768 };
            if (flag >= FlagEnum[kind - 1])
                return true;
            else
                return false;
        }
        else
        {
            byte[] flag7 = BitConverter.GetBytes(flag);
            BitArray Flag_7 = new BitArray(flag7);
            bool Cflag_7 = Flag_7[0];
            return Cflag_7;
        }
    }
    public void ClearInfoDicData()//每次登入清空 FriendsInfoDicAy
	{
		FriendsInfoDicAy.Clear();//好友列表
    }
	//好友列表增加這個人
	public void AddFriendsData(uint manID, byte TFriendStatus)
	{
		// Appends a new entry with only ManID and status set. Status 1 also adds the same entry to
		// the apply list and shows a bar message.
		Friend mFriend;
        mFriend = new Friend();
        mFriend.ManID = manID;
		mFriend.TFriendStatus = TFriendStatus;
		FriendsInfoDicAy.Add(mFriend);
        if (TFriendStatus == 1)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(21321) + GText.Get(20703) + GText.Get(28112));
             FriendsApplyAy.Add(mFriend);
        }     
        // UI 108 and UI 105 are refreshed only while they are visible.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(108))
        {
            UI108_Info mComponent = MonoSingleton<UGUIManager>.Inst.GetUIComponent(108) as UI108_Info;
            mComponent.SetFriendsUIStatus();
        }
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
        {
            if (friendsUI.NowStage == EFriends.Search)
            {
                // In the search tab, an id found in SearchList is removed and list 3 is redrawn.
                // The method then returns at once, skipping UpStage and CheckMainRedDoc.
                for (byte i = 0; i < SearchList.Count; i++)
                {
                    if (SearchList[i] == manID)
                    {
                        SearchList.RemoveAt(i);
                        friendsUI.UpdateFriendsList(3);
                        return;
                    }
                }
            }
            friendsUI.UpdateFriendsList((byte)friendsUI.NowStage);
            friendsUI.UpStage();
        }
        CheckMainRedDoc();
    }
    //更新好友列表
    public void UpdateFriendsData(uint manID)
	{
		// Id 0 is ignored before any list or UI is touched.
		if (manID == 0)
		{
			return;
		}
        #region new
        //更新好友列表
        for (int i = 0, f = FriendsInfoDicAy.Count; i < f; i++)
        {
            // Only the first matching entry is handled. It ends up at the end of the list with
            // status 3, FriendsCount goes up by one, and the achievement check receives the new
            // count.
            if (FriendsInfoDicAy[i].ManID == manID)
            {
                Friend tdata = FriendsInfoDicAy[i];
                if (FriendsInfoDicAy[i].TFriendStatus != 3)//如果不是好友才修改
                {
                    FriendsInfoDicAy.RemoveAt(i);                  
                }
                tdata.TFriendStatus = 3;
                FriendsInfoDicAy.Add(tdata);                
                FriendsCount++;
                Singleton<ArchSys>.Inst.ConditionCheck(ArchSys.EArchType.FriendCheck, FriendsCount);
                break;
            }
        }
        //更新申请列表
        for (int q=0; q< FriendsApplyAy.Count; q++)
        {
            // Only the first match leaves the apply list. Breaking right after RemoveAt stops the
            // loop from running on shifted indexes.
            if (FriendsApplyAy[q].ManID == manID)//从申请列表删除
            {
                FriendsApplyAy.RemoveAt(q);
                break;
            }
        }
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
        {
            friendsUI.UpdateFriendsList((byte)friendsUI.NowStage);
            friendsUI.GetSearchList();
        }
        CheckMainRedDoc();
        #endregion
    }
    //更新招呼列表onclick
    public void UpdateGreetData(uint manID, byte Flag)
	{
		if (manID == 0)
		{
			return;
		}
        // A matching entry is moved to the end of the list carrying the new Flag, and then the
        // greet list (list 2) is redrawn.
        for (byte i = 0; i < FriendsInfoDicAy.Count; i++)
        {		
            if (manID == FriendsInfoDicAy[i].ManID)
            {                
                Friend mValues = FriendsInfoDicAy[i];
                FriendsInfoDicAy.RemoveAt(i);
                mValues.Flag = Flag;
                FriendsInfoDicAy.Add(mValues);
            }
        }
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
        {
            friendsUI.UpdateFriendsList(2);
        }
        CheckMainRedDoc();
    }
    //刪除好友列表
    public void UpdateDelFriendsData(uint manID)
	{
		if (manID == 0)
		{
			return;
		}
		// Only the first match is removed, and FriendsCount drops by one if that entry had status
		// 3. The break right after RemoveAt means the cached count f is never used past the
		// removal.
		for (int i = 0, f = FriendsInfoDicAy.Count; i < f; i++)
		{
			if (manID == FriendsInfoDicAy[i].ManID)
			{               
                if (FriendsInfoDicAy[i].TFriendStatus == 3)//已经是好友
                {
                    FriendsCount--;
                }
				FriendsInfoDicAy.RemoveAt(i);
                break;
			}			
		}
        for (int q = 0; q < FriendsApplyAy.Count; q++)
        {
            if (manID == FriendsApplyAy[q].ManID)
            {
                FriendsApplyAy.RemoveAt(q);                
                break;
            }
        }
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
        {
            // Stage 1 redraws list 1, reopens tab 1 while entries remain, rebuilds the greet list
            // and recomputes the red dot. Stage 3 only redraws list 3. In every case the friend
            // detail panel is then closed.
            switch ((byte)friendsUI.NowStage)
            {
                case 1:
                    friendsUI.UpdateFriendsList(1);
                    if (FriendsInfoDicAy.Count > 0)
                    {
                        friendsUI.Button_ChangeMissionOnClick(1);
                    }
                    friendsUI.GetGreetList();
                    CheckMainRedDoc();
                    break;
                case 3:
                    friendsUI.UpdateFriendsList(3);
                    break;
            }
            friendsUI.ShowFriendInfo(false);
        }
    }
    // 回傳資料
    public Friend GetMenuData(uint ID)
	{
        // Returns the first entry with this id. When none matches, the Friend(true) value is
        // returned, so callers always get a value.
        Friend mValues = new Friend(true);

		for (byte i = 0; i < FriendsInfoDicAy.Count; i++)
		{
            if (FriendsInfoDicAy[i].ManID == ID)
            {
				mValues = FriendsInfoDicAy[i];
                return mValues;
			}
		}
		return mValues;
	}
    //設定按照一種值排序
    public void FriendSetSortStatusResult(byte statusKind)
    {
        switch (statusKind)
        {
            case 0:
                // Sorts the displayed list by bit 0 of Flag, with false before true, so entries
                // whose bit is clear come first. For example, flags 1, 2, 3 sort as 2, then 1 and
                // 3. Status 2 entries are then moved to the front and the scroll view is
                // refreshed.
                friendsUI.mFrList.Sort((Friend r1, Friend r2) => {
                    byte[] r1FlagByte = BitConverter.GetBytes((short)r1.Flag);
                    BitArray r1FlagBit = new BitArray(r1FlagByte);
                    bool r1Flag = r1FlagBit[0];

                    byte[] r2FlagByte = BitConverter.GetBytes((short)r2.Flag);
                    BitArray r2FlagBit = new BitArray(r2FlagByte);
                    bool r2Flag = r2FlagBit[0];


                    return r1Flag.CompareTo(r2Flag);
                });
                SortTFriendStatus();
                friendsUI.FriendsListSCRsys.RefreshData();
                break;
            case 1://羈絆
                // Puts the highest DearValue first, because r2 is compared with r1.
                friendsUI.mFrList.Sort((Friend r1, Friend r2) => { return r2.DearValue.CompareTo(r1.DearValue); });
                SortTFriendStatus();
                friendsUI.FriendsListSCRsys.RefreshData();
                break;
            case 3://好友狀態
                // Sorts the stored list, not the displayed one, by ascending status and refreshes
                // no view. Any other statusKind does nothing.
                FriendsInfoDicAy.Sort((Friend r1, Friend r2) => { return r1.TFriendStatus.CompareTo(r2.TFriendStatus); });
                break;
        }
    }
    //好友置頂
    private void SortTFriendStatus()
    {
        // Swaps each status 2 entry into the next front slot, in the order found. Those entries
        // keep their order, but the others may be shuffled. Example: statuses 3, 2, 3, 2 become 2,
        // 3, 3, 2 after i = 1, then 2, 2, 3, 3 after i = 3.
        byte counts = 0;
        for (byte i = 0; i < friendsUI.mFrList.Count; i++)
        {
            if (friendsUI.mFrList[i].TFriendStatus == 2)
            {
                Friend f1 = friendsUI.mFrList[counts];
                Friend f2 = friendsUI.mFrList[i];
                friendsUI.mFrList[counts] = f2;
                friendsUI.mFrList[i] = f1;
                counts++;
            }
        }
    }
    //改變狀態
    public void SetMenuFlag(uint manID, string KindStr, int value)
	{
		// Rebuilds the entry from five fields (status, id, DearValue, Justice, Flag) and inserts
		// it at its old index, so list order is kept. Any other field of the old entry is not
		// carried over. The id is expected to be in the list, because Insert needs the index that
		// IndexOf returns.
		Friend mValues = GetMenuData(manID);
        int index = FriendsInfoDicAy.IndexOf(mValues);
        byte tFlag = mValues.Flag;
        FriendsInfoDicAy.Remove(mValues);        
        Friend mFriend;
        mFriend = new Friend();
        mFriend.TFriendStatus = mValues.TFriendStatus;
        mFriend.ManID = mValues.ManID;
        mFriend.DearValue = mValues.DearValue;
        mFriend.Justice = mValues.Justice;
        mFriend.Flag = tFlag;
		switch (KindStr)
		{
			case "DearValue":
                // The gain is the new value minus the old one; for example, 150 after 120 shows
                // "+30". The popup shows once per isCall, which is then cleared.
                int tempsub = value - mFriend.DearValue;
				mFriend.DearValue = (ushort)value;
                FriendsInfoDicAy.Insert(index, mFriend);
                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105)&& friendsUI.isCall)
                {
                    Singleton<ShowSys>.Inst.AddEquipStep(GText.Get(20918) + " +" + tempsub.ToString(), GColor.Game_Color_62, friendsUI.showV3);
                    Singleton<ShowSys>.Inst.Show();
                    friendsUI.isCall = false;
                }  
                break;
			case "Flag":                
                mFriend.Flag++;
                FriendsInfoDicAy.Insert(index, mFriend);
                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
                {
                    friendsUI.UpdateFriendsList(1);
                }                
                break;
			case "Greet":                
                // Subtracting 16 takes a flag from 17 to 1, so GetFrFlag kind 5 stops reporting
                // it. "mGreet" adds 16 and does the reverse.
                mFriend.Flag -= 16;
                FriendsInfoDicAy.Insert(index, mFriend);
                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
                {
                    Singleton<ShowSys>.Inst.AddEquipStep(GText.Get(21274)+ " +1", GColor.Game_Color_62, new Vector3(-5, 0));
                    Singleton<ShowSys>.Inst.Show();
                    friendsUI.UpdateFriendsList(2);
                }
                CheckMainRedDoc();
                break;
            case "mGreet":              
                mFriend.Flag += 16;
                FriendsInfoDicAy.Insert(index, mFriend);
                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
                {
                    friendsUI.UpdateFriendsList(1);
                    friendsUI.GetGreetList();
                }
                CheckMainRedDoc();
                break;
        }
    }
    //按鈕一鍵招呼
    public void SetFriendAllFlag()
    {
        // Redraws list 1 when the window is open and always shows the confirmation message.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
        {
            friendsUI.UpdateFriendsList(1);
        }
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(20909) + GText.Get(20009));
    }
    //送禮
    public void SetGiftFlag()
    {
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
        {
            // The message shows the receiver name, the amount used and how many GiftID items
            // remain in the bag. It appears only while the window is visible.
            int total = GFunction.GetBagItemTotalNum(friendsUI.GiftID);
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, string.Format(GText.Get(210159), friendsUI.mUseName, friendsUI.mUseNum.ToString(), total.ToString()));
        }
    }
    public void SetFriendInfo(FriendInfo[] MenuData)
	{
        // An empty array returns early, so isSearch stays set and the next non-empty result is
        // also handled as a search result.
        if (MenuData.Length == 0)
        {
            return;
        }
        if (!isSearch)
        {
            // On the normal path, FriendInfoAy is replaced by this array and the current tab is
            // reopened.
            ClearOneInfoData();//每次清空原有數據
            for (int i = 0, f = MenuData.Length; i < f; i++)
            {
                FriendInfoAy.Add(MenuData[i]);
            }
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
            {
                friendsUI.Button_ChangeMissionOnClick((byte)friendsUI.NowStage);
            }
        }
        else
        {
            for (byte i = 0; i < MenuData.Length; i++)
            {
                // On the search path, only ids not already in SearchInfoAy are added; this check
                // counts a ManID of 0 from GetSearchInfoData as a miss. Then the stage is updated
                // and isSearch is cleared, without checking that the window is visible.
                if (GetSearchInfoData(MenuData[i].ManID).ManID == 0)
                {
                    SearchInfoAy.Add(MenuData[i]);
                }
            }
            friendsUI.UpStage();
            isSearch = false;
        }
    }
    public FriendInfo GetSearchInfoData(uint ID)
	{
		// A linear scan that returns a new FriendInfo, not null, on a miss. GetFrInfoData does the
		// same over FriendInfoAy.
		for (byte i = 0; i < SearchInfoAy.Count; i++)
		{
            if (SearchInfoAy[i].ManID == ID)
			{
				return SearchInfoAy[i];
			}
		}
        FriendInfo mValues = new FriendInfo();
        return mValues;
	}
    public FriendInfo GetFrInfoData(uint ID)
    {
        for (byte i = 0; i < FriendInfoAy.Count; i++)
        {
            if (FriendInfoAy[i].ManID == ID)
            {
                return FriendInfoAy[i];
            }
        }
        FriendInfo mValues = new FriendInfo();
        return mValues;
    }
	public void ClearOneInfoData()//每次登入清空 FriendInfoAy
	{
        FriendInfoAy.Clear();//好友詳細信息
    }
    #endregion

    public void SetSearchList(uint m1,uint m2,uint m3,uint m4)
    {
        // Keeps only the given ids that are nonzero and not in FriendsInfoDicAy at any status, in
        // the order m1 to m4; duplicates among them are kept. Example: m1 = 7 (already listed), m2
        // = 0, m3 = 9, m4 = 9 gives a SearchList of 9, 9.
        SearchList.Clear();
        if (FriendsInfoDicAy.Count > 0)
        {
            for(int  i=0,f= FriendsInfoDicAy.Count;i<f;i++)
            {
                if (m1 == FriendsInfoDicAy[i].ManID)
                {
                    m1 = 0;
                }
                if (m2 == FriendsInfoDicAy[i].ManID)
                {
                    m2 = 0;
                }
                if (m3 == FriendsInfoDicAy[i].ManID)
                {
                    m3 = 0;
                }
                if (m4 == FriendsInfoDicAy[i].ManID)
                {
                    m4 = 0;
                }
            }
        }
        if(m1!=0)
        {
            SearchList.Add(m1);
        }
        if (m2 != 0)
        {
            SearchList.Add(m2);
        }
        if (m3 != 0)
        {
            SearchList.Add(m3);
        }
        if (m4 != 0)
        {
            SearchList.Add(m4);
        }       
        // Redraws the search list without checking that the window is visible.
        friendsUI.UpdateFriendsList(3);
    }
    #region 新朋友說的話讀表設定
    public void IntroLoad()
    {
        // Reads this player's JSON; a null result falls back to a fresh instance with the GText
        // defaults. Json.NET builds the object through the default constructor, so a field missing
        // from the JSON keeps its default text.
        setIntroData = JsonConvert.DeserializeObject<SettingIntroData>(PlayerPrefs.GetString(LastSettingKey + Singleton<GPlayerData>.Inst.ManID, string.Empty));
		if (setIntroData == null)
			setIntroData = new SettingIntroData();
	}
	public void Save()//每次人物離線時,都有存到檔案
	{
		// Writes under the same per-player key that IntroLoad reads, then copies the stored texts
		// back into the window's text fields.
		PlayerPrefs.SetString(LastSettingKey + Singleton<GPlayerData>.Inst.ManID, JsonConvert.SerializeObject(setIntroData));
        ResetIntroData();
    }
	public void ResetIntroData()
	{
        friendsUI.FriendText1.text = setIntroData.FriendText1;
        friendsUI.FriendText2.text = setIntroData.FriendText2;
        friendsUI.FriendText3.text = setIntroData.FriendText3;
    }
	public void SetIntro(byte value)
	{
		// Copies each edited window text into setIntroData, then saves and shows the confirmation.
		if (friendsUI.FriendText1.text != setIntroData.FriendText1)
		{
            setIntroData.FriendText1 = friendsUI.FriendText1.text;
		}
		if (friendsUI.FriendText2.text != setIntroData.FriendText2)
		{
            setIntroData.FriendText2 = friendsUI.FriendText2.text;
        }
        if (friendsUI.FriendText3.text != setIntroData.FriendText3)
		{
            setIntroData.FriendText3 = friendsUI.FriendText3.text;
        }
		Save();
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(20895) + GText.Get(21223) + GText.Get(28112));
    }
    #endregion
    public void SetGreetNum(byte num)
    {
        GreetNum = num;
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
        {
            friendsUI.ReShowGreetNum();
        }
        CheckMainRedDoc();
    }
    public byte SetFriendFates(ushort DearValue)
    {
        byte temp = 1;
        // A value at or above the last threshold gets the top level. Otherwise the level is one
        // more than the index of the first threshold above the value. With thresholds 100, 300 and
        // 600: 650 gives 3, 300 gives 3, 250 gives 2 and 50 gives 1.
        if (DearValue >= DecFriendFates[OpenDearLv - 1])
        {
            temp = OpenDearLv;
        }
        else {
            for (byte i = 0; i < OpenDearLv; i++)
            {
                if (DearValue < DecFriendFates[i])
                {
                    temp =(byte)(i + 1);
                    break;
                }
            }
        }
        return temp;
    }
    //取月卡
    public void GetSmallMonthCardt()
    {
        // Asks for role count 116; the callback sets SmallMonthCrad.
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(116, SendSmallMonthCrad);
    }
    void SendSmallMonthCrad(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        // Only a Now value above 1 sets the flag: Now 1 gives false and Now 2 gives true.
        if (success)
            SmallMonthCrad = infoAy[116].Now > 1 ? true : false;
    }
    //取好友信息
    public void GetFriendInfo(uint manID)
    {
        // Requests for the player's own id or for id 0 are dropped before anything is recorded or
        // sent.
        if (manID == Singleton<GPlayerData>.Inst.ManID || manID==0)
        {
            return;
        }
        otherManID = manID;
        // Packet layout is two fixed bytes followed by the id, sent as (1, 5).
        TPacket.PushByte((sbyte)105);
        TPacket.PushByte((sbyte)1);
        TPacket.PushDWord(manID);
        GSocket.SendMsg(1, 5, true);
    }
    public void CheckMainRedDoc()
    {
        // The dot is cleared first, then set from CheckFriendDot. The result is mirrored to
        // HintSys, to the main UI's friends dot and, while the friends window is open, to the red
        // dot on its tab button 1. Main UI component 2 is expected to exist here.
        var isFrDot = false;
        Singleton<HintSys>.Inst.showFriendsDot = false;
        UI002_Main UIMain = MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main;

        isFrDot = CheckFriendDot();

        Singleton<HintSys>.Inst.showFriendsDot = isFrDot;
        Singleton<HintSys>.Inst.Refresh_G_RightDot();
        UIMain.mFriendsDot.gameObject.SetActive(isFrDot);
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
        {
            friendsUI.ButtonAy[1].RedDoc.gameObject.SetActive(isFrDot);
        }
    }
    bool CheckFriendDot()
    {
        bool isShow = false;

        // The byte operands are promoted to int, so the difference can be negative. Five allowed
        // and five used gives 0, and three allowed and five used gives -2; both return false.
        if (GreetNumDay - GreetNum <= 0)
        {
            return false;
        }
        for (byte i = 0; i < FriendsInfoDicAy.Count; i++)
        {
            // The first entry with Flag >= 16 sets the dot and returns true.
            if (GetFrFlag(FriendsInfoDicAy[i].Flag, 5))
            {
                Singleton<HintSys>.Inst.showFriendsDot = true;
                Singleton<HintSys>.Inst.Refresh_G_RightDot();
                return true;
            }
        }
        return isShow;
    }
    public void Clear()
    {
        // Empties the lists and zeroes the counters and flags. mHasGetOtherManSimpleInfoDic,
        // DecFriendFates, OpenDearLv, setIntroData and the cached window are left as they are.
        FriendsInfoDicAy.Clear();
        FriendInfoAy.Clear();
        FriendHelpsAyList.Clear();
        SearchList.Clear();
        FriendsApplyAy.Clear();
        SearchInfoAy.Clear();
        Popularity = 0;
        isFriendsUI = false;
        isAddFriend = false;
        isShowSearch = false;
        FriendsCount = 0;
        GreetNumDay = 0;
        GreetNum = 0;
        otherManID = 0;
        SmallMonthCrad = false;
        isSearch = false;
        Singleton<HintSys>.Inst.showFriendsDot = false;
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
        {
            friendsUI.ButtonAy[1].RedDoc.gameObject.SetActive(false);
        }
        UI002_Main UIMain = MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main;
        UIMain.mFriendsDot.gameObject.SetActive(false);
    }

	#region 錯誤代碼
	public void ShowErrorCode(byte code)
	{
		// Maps a server error code to a bar message or a log line. Codes 5, 6, 10, 11, 12, 15 and
		// 16 only log. Codes 2 and 20 share one text, as do 21 and 22, and unknown codes log their
		// number.
		switch (code)
		{
			case 1:
				Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(220007));
				break;
			case 2:
				Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210160));
				break;
			case 3:
				Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210148));
				break;
			case 4:
				Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210586));
				break;
			case 5:
				D.log("不是等待加好友");
				break;
			case 6:
				D.log("查詢錯誤");
				break;
			case 7:
				Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210587));
				break;
			case 8:
				Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210588));
				break;
			case 9:
                // Code 9 opens a one-button dialog tied to friendsUI.SupportEvent only while the
                // window is visible; otherwise it only logs.
                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
                {
                    Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(20903), GText.Get(21086), null, 3, friendsUI.SupportEvent, 1, GText.Get(20001), TextAnchor.MiddleCenter);
                }
                else
                    D.log("人緣值不足");
				break;
			case 10:
				D.log("正在支援中");
				break;
			case 11:
				D.log("支援數以滿");
				break;
			case 12:
				D.log("沒有一鍵招呼的資格");
				break;
            case 13:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210046));
                break;
            case 14:
                // Code 14 shows no message and only refreshes the window stage when the window is
                // visible.
                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
                {
                    friendsUI.UpStage();
                }
                break;
            case 15:
                D.log("物品錯誤");
                break;
            case 16:
                D.log("無此物品");
                break;
            case 17:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210163));
                break;
            case 18:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210589));
                break;
            case 19:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210164));
                break;
            case 20:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210160));
                break;
            case 21:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210247));
                break;
            case 22:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210247));
                break;
            case 23:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBar, GText.Get(210590));
                break;
            default:
                D.log("error:" + code.ToString());
                break;
        }
    }
    #endregion

    public UI105_Friends friendsUI
    {
        get
        {
            // The lookup repeats on each access while the field compares equal to null. In Unity
            // this also holds after the component is destroyed, so a replaced window is found
            // again.
            if (mFriendsUI == null)
            {
                mFriendsUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(105) as UI105_Friends;
            }
            return mFriendsUI;
        }
    }

    protected override void Init()
    {
        // Each collection is created only while it is still null, so a list assigned before Init
        // is kept.
        if (FriendsInfoDicAy == null)
        {
            FriendsInfoDicAy = new List<Friend>();
        }
        if (FriendInfoAy == null)
        {
            FriendInfoAy = new List<FriendInfo>();
        }
        if (FriendHelpsAyList == null)
        {
            FriendHelpsAyList = new List<FriendHelps>();
        }
        if (SearchInfoAy == null)
        {
            SearchInfoAy = new List<FriendInfo>();
        }
        if (FriendsApplyAy == null)
        {
            FriendsApplyAy = new List<Friend>();
        }
        // The bond levels' thresholds have no table or answer in the first commit; these stand in
        // for them so SetFriendFates and the gift limit have levels to compare with.
        if (DecFriendFates == null)
        {
            DecFriendFates = new ushort[] { 100, 300, 600 };
            // OpenDearLv follows the array length, so SetFriendFates reads DecFriendFates[2] as
            // the top threshold.
            OpenDearLv = (byte)DecFriendFates.Length;
        }
    }
}
