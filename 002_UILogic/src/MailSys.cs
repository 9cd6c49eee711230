/*
 * Keeps the player's mail in memory and in PlayerPrefs, and reacts to letter, item-reward and
 * GM-mail events by updating lists, sending packets and refreshing the mail window when it is
 * visible. Personal letters live in setMailData, which is stored as JSON. Save prunes letters past
 * their eight-day window and writes the JSON. ResetMailData then copies the current player's
 * letters into getMailList, and InitData keeps those with at least a full day left in mMailList.
 * Item and GM mails exist only in memory with locally assigned IDs, and CheckMainRedDoc recomputes
 * the main-screen mail dot from all three sources.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public partial class MailSys : Singleton<MailSys>
{
    public EMailType mMailType;

    public List<string> reGuildInfo;
    /// <summary>
    /// Scratch values for InitData: the expiry moment of the letter being checked and the local
    /// time at which the pass started.
    /// </summary>
    private DateTime day8;
    private DateTime nowDateTime;

    /// <summary>
    /// Replaced wholesale by SetFriendInfo; it stays null until a non-empty friend array arrives.
    /// </summary>
    public List<FriendInfo> FriendInfoAy;
    public UI104_Mail mMailUI;
    private string LastSettingKey = "SettingMailData";

    /// <summary>
    /// The persisted letter store. Load replaces it from PlayerPrefs, and a change reaches disk
    /// only when Save runs afterwards.
    /// </summary>
    private SettingMailData setMailData =
        new SettingMailData(); //用於存儲Json解析得到的對象

    /// <summary>
    /// getMailList holds the current player's letters copied from setMailData, and mMailList is the
    /// subset with at least one full day left; Save rebuilds both.
    /// </summary>
    public List<GetMailData> getMailList = new List<GetMailData>();
    public List<GetMailData> mSystemList = new List<GetMailData>();
    public List<GetMailData> mMailList = new List<GetMailData>();
    public List<GetGMMailData> mGMList = new List<GetGMMailData>();
    /// <summary>
    /// Held in memory only; IDs are assigned by ItemMailHandler and gmMailHandler, and entries
    /// leave when delete results arrive.
    /// </summary>
    public List<GetItemMailData> mSystemItemList = new List<GetItemMailData>();
    public List<GetGMMailData> mGmItemList = new List<GetGMMailData>();

    public void Load()
    {
        // If deserialization yields null, a fresh empty store is used so that later code can index
        // its lists.
        setMailData = JsonConvert.DeserializeObject<SettingMailData>(PlayerPrefs.GetString(LastSettingKey, string.Empty));
        if (setMailData == null) setMailData = new SettingMailData();
        
        // Save(false) prunes expired letters, writes the result back and rebuilds the lists
        // without refreshing the mail window.
        Save(false);
    }

    /// <summary>
    /// 重整郵件數據
    /// </summary>
    void ResetMailData(bool check)
    {
        // Rebuilt from scratch on each call. Only letters whose RecManID equals the current
        // player's ManID are kept, so letters stored for another ManID stay in setMailData but are
        // not listed.
        getMailList.Clear();
        uint temp = 0;
        for (ushort i = 0; i < setMailData.amailData.Count; i++)
        {
            temp++;
            var ge = setMailData.amailData[i];
            if (ge.MailData.RecManID == Singleton<GPlayerData>.Inst.ManID)
            {
                // The fields are copied into a fresh entry built with the bool constructor instead
                // of adding the stored entry itself.
                var newG = new GetMailData(true);
                newG.ID = setMailData.amailData[i].ID;
                newG.MailData = setMailData.amailData[i].MailData;
                newG.SendName = setMailData.amailData[i].SendName;
                newG.MailFlag = setMailData.amailData[i].MailFlag;

                getMailList.Add(newG);
            }
        }

        // check is passed through so that the mail window refreshes only when the caller asked for
        // it.
        InitData(check);
    }

    /// <summary>
    /// Returns the time left before a letter expires: its OLE Automation date plus eight days,
    /// minus the server's current time. For a letter dated three and a half days before server
    /// time, the result is 4.5 days and Days is 4.
    /// </summary>
    public TimeSpan SetTime(double time)
    {
        DateTime getTime = DateTime.FromOADate(time);
        DateTime setTime = getTime.AddDays(8);
        DateTime newTime = Singleton<GData>.Inst.ServerDateTime;
        var levelT = setTime.Subtract(newTime);
        return levelT;
    }

    public void Save(bool check)
    {
        for (ushort i = 0; i < setMailData.amailData.Count; i++)
        {
            TimeSpan levelT;
            var get = setMailData.amailData[i];
            levelT = SetTime(get.MailData.MailDate);

            // TimeSpan.Days truncates toward zero, so a letter is removed only once it is at least
            // a full day past its eight-day window; at 0.5 days past, Days is 0 and the letter is
            // kept.
            if (levelT.Days < 0)
            {
                setMailData.amailData.RemoveAt(i);
                // The manIDAy entry at the same index is removed along with it.
                setMailData.manIDAy.RemoveAt(i);
                // Step back so the letter that moved into slot i is checked next.
                i--;
            }
        }

        // The pruned store is written before the lists are rebuilt, so disk and memory agree after
        // each Save.
        PlayerPrefs.SetString(LastSettingKey, JsonConvert.SerializeObject(setMailData));
        
        ResetMailData(check);
    }

    void InitData(bool reset)
    {
        mMailList.Clear();
        mSystemList.Clear();
        // Local device time is used here, while Save prunes against server time.
        nowDateTime = DateTime.Now;
        for (ushort i = 0; i < getMailList.Count; i++)
        {
            var getTime = DateTime.FromOADate(getMailList[i].MailData.MailDate);
            day8 = getTime.AddDays(8);
            // Days > 0 needs at least one full day left. A letter with 0.9 days remaining is kept
            // in storage but left out of mMailList.
            if ((day8.Subtract(nowDateTime)).Days > 0)
            {
                mMailList.Add(getMailList[i]);
            }
        }

        // The window refreshes only when a refresh was requested and the mail window is visible.
        if (reset && MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
        {
            MailUI.UpdateHelper();
        }
    }

    /// <summary>
    /// 存儲郵件
    /// </summary>
    /// <param name="smailData">信件</param>
    public void SaveMailHandler(sMailData smailData)
    {
        // The ID is one more than the highest stored ID, so it stays unique after deletions.
        setMailData.manIDAy.Add(Singleton<GPlayerData>.Inst.ManID);

        // Inserted at index 0, so the newest letters come first. With stored IDs 3, 7 and 5 the
        // new ID is 8; with no letters it is 1.
        GetMailData temp = new GetMailData();
        temp.ID = 1;
        foreach (var stored in setMailData.amailData)
            if (stored.ID >= temp.ID) temp.ID = stored.ID + 1;
        temp.MailData = smailData;
        setMailData.amailData.Insert(0, temp);

        // For Kind 1, a request carrying ValuseAy[0] is sent and nothing is saved here.
        // ReSendNameHandler later fills SendName for the first letter whose ValuseAy[0] matches a
        // received ManID, and then saves. Letters of other kinds are saved and the red dot is
        // updated at once.
        if (temp.MailData.Msg.Kind == 1)
        {
            TPacket.PushByte(104);
            TPacket.PushByte(1);
            TPacket.PushDWord(smailData.Msg.ValuseAy[0]);
            GSocket.SendMsg(1, 5);
        }
        else
        {
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
            {
                MailUI.RefreshCell(mMailList.Count + 1);
            }

            Save(true);
            CheckMainRedDoc();
        }
    }

    public void ReSendNameHandler(sSimpleInfo tempInfo)
    {
        GetMailData temp = new GetMailData();
        for (int i = 0; i < setMailData.amailData.Count; i++)
        {
            // Only the first letter whose ValuseAy[0] matches gets the name.
            if (tempInfo.ManID == setMailData.amailData[i].MailData.Msg.ValuseAy[0])
            {
                // The entry is read out, changed and written back, so the change reaches the
                // element stored in the list.
                temp = setMailData.amailData[i];
                temp.SendName = tempInfo.Name;
                setMailData.amailData[i] = temp;
                break;
            }
        }

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
        {
            MailUI.RefreshCell(mMailList.Count + 1);
        }

        // Save rebuilds the lists after the name change and refreshes the window, because check is
        // true.
        Save(true);
        CheckMainRedDoc();
    }

    public void SendGrildHandler()
    {
        GSocket.SendMsg(10, 11);
    }

    public void ReGuildIDHandler(byte camp, string GuildName)
    {
        // The text is written only while the mail window is visible; otherwise the reply has no
        // effect.
        string tmpGuild = GFunction.GetCampStr(camp);
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
            MailUI.MailContent.text = string.Format(GText.Get(MailUI.GuildMsgID), tmpGuild, GuildName);
    }

    public void DeleteMailHandler(uint Idx)
    {
        GetMailData temp = new GetMailData();
        GetItemMailData tempitem = new GetItemMailData();
        // In the System stage, an Idx no larger than mSystemList's count is looked up among the
        // letters and any other Idx among the item mails. The Mail stage always looks among the
        // letters.
        switch (MailUI.NowStage)
        {
            case EMail.System:
                if (Idx <= mSystemList.Count && mSystemList.Count > 0)
                {
                    temp = GetMailIdx(Idx);
                }
                else
                {
                    tempitem = GetItemMailIdx(Idx);
                }

                break;
            case EMail.Mail:
                temp = GetMailIdx(Idx);
                break;
            default:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210046));
                break;
        }

        // An ID of 0 is treated as no letter found. The item mail is checked next, and a toast is
        // shown when neither was found.
        if (temp.ID == 0)
        {
            if (tempitem.ID == 0)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210046));
            }

            if (tempitem.ID > 0)
            {
                // Item mails are not persisted, so removing the entry from the list is enough.
                mSystemItemList.Remove(tempitem);
                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
                    MailUI.RefreshCell(mMailList.Count - 1);
            }
        }
        else
        {
            // Removes the letter and one occurrence of the player's ManID, after which Save
            // persists the change and rebuilds the lists.
            setMailData.amailData.Remove(temp);
            setMailData.manIDAy.Remove(Singleton<GPlayerData>.Inst.ManID);
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
                MailUI.RefreshCell(mMailList.Count - 1);
            Save(true);
        }
    }

    public void DelAllHandler()
    {
        EMail Status = MailUI.NowStage;
        // Outside the Mail stage nothing is deleted, but the toast and the Save below still run.
        if (Status != EMail.Mail)
        {
        }
        else
        {
            for (ushort i = 0; i < mMailList.Count; i++)
            {
                // Only letters with MailFlag set are deleted, a flag that ReadMailHandler sets
                // when a letter is read, so unread letters stay in storage.
                if (mMailList[i].MailFlag)
                {
                    setMailData.amailData.Remove(mMailList[i]);
                    setMailData.manIDAy.Remove(Singleton<GPlayerData>.Inst.ManID);
                    getMailList.Remove(mMailList[i]);
                }
            }

            // mMailList is emptied here and refilled by the Save below.
            mMailList.Clear();
        }

        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210552));

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
        {
            MailUI.ReSCRsys();
        }

        Save(true);
    }

    public void DelGMAllHandler()
    {
        // Only the deletable GM mails are collected, and only those are sent.
        List<GetGMMailData> noMailGM = new List<GetGMMailData>();
        // A GM mail is collected only when MailFlag is set and no sAddItemAy entry has an ID above
        // 0, so mails that still carry items are kept.
        for (ushort i = 0; i < mGmItemList.Count; i++)
        {
            if (mGmItemList[i].MailFlag)
            {
                byte isAdd = 0;
                for (int sum = 0; sum < mGmItemList[i].gmData.sAddItemAy.Length; sum++)
                {
                    if (mGmItemList[i].gmData.sAddItemAy[sum].ID > 0)
                    {
                        isAdd = 1;
                        break;
                    }
                }

                if (isAdd == 0)
                {
                    noMailGM.Add(mGmItemList[i]);
                }
            }
        }

        // The packet carries the count followed by each collected SN. mGmItemList is not changed
        // here; DelGmMailHandler removes an entry by SN when it handles a result of 0.
        TPacket.PushByte(4);
        TPacket.PushByte((byte) noMailGM.Count);
        for (ushort i = 0; i < noMailGM.Count; i++)
        {
            TPacket.PushDWord(noMailGM[i].gmData.SN);
        }

        GSocket.SendMsg(8, 11);

        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210552));

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
        {
            MailUI.ReSCRsys();
        }
    }

    public void ReadMailHandler(uint Idx)
    {
        GetMailData temp = new GetMailData();
        GetItemMailData tempitem = new GetItemMailData();
        switch (MailUI.NowStage)
        {
            case EMail.System:
                if (Idx <= mSystemList.Count && mSystemList.Count > 0)
                {
                    temp = GetMailIdx(Idx);
                }
                else
                {
                    tempitem = GetItemMailIdx(Idx);
                }

                break;
            case EMail.Mail:
                temp = GetMailIdx(Idx);
                break;
            default:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210046));
                break;
        }

        int getIdx;
        // Uses the same lookup rule as DeleteMailHandler, where an ID of 0 means not found.
        if (temp.ID == 0)
        {
            if (tempitem.ID == 0)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210046));
            }
            else
            {
                // The item mail is replaced by a read copy at its old index, so the list order is
                // kept.
                getIdx = mSystemItemList.IndexOf(tempitem);
                mSystemItemList.Remove(tempitem);

                GetItemMailData newitem = new GetItemMailData(true);
                newitem.ID = tempitem.ID;
                newitem.MailFlag = true;
                newitem.ItemData = tempitem.ItemData;
                mSystemItemList.Insert(getIdx, newitem);

                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
                {
                    MailUI.UpdateHelper();
                }
            }
        }
        else
        {
            // The stored letter is swapped for a copy with MailFlag true. Save(false) then
            // persists the read mark and rebuilds the lists without refreshing the window.
            getIdx = setMailData.amailData.IndexOf(temp);

            GetMailData n32 = new GetMailData(true);
            n32.ID = temp.ID;
            n32.SendName = temp.SendName;
            n32.MailFlag = true;
            n32.MailData = temp.MailData;
            setMailData.amailData[getIdx] = n32;
            Save(false);
        }
    }

    /// <summary>
    /// Searches the stored letters by ID one by one, returning the first match, or an entry built
    /// with the bool constructor when none matches.
    /// </summary>
    GetMailData GetMailIdx(uint Idx)
    {
        GetMailData tempMail = new GetMailData(true);
        for (int i = 0; i < setMailData.amailData.Count; i++)
        {
            if (Idx == setMailData.amailData[i].ID)
            {
                tempMail = setMailData.amailData[i];
                break;
            }
        }

        return tempMail;
    }

    /// <summary>
    /// Uses the same search over mSystemItemList.
    /// </summary>
    GetItemMailData GetItemMailIdx(uint Idx)
    {
        GetItemMailData tempMail = new GetItemMailData(true);
        for (byte i = 0; i < mSystemItemList.Count; i++)
        {
            if (Idx == mSystemItemList[i].ID)
            {
                tempMail = mSystemItemList[i];
                break;
            }
        }

        return tempMail;
    }

    /// <summary>
    /// Uses the same search over mGmItemList.
    /// </summary>
    GetGMMailData GetGMMailIdx(uint Idx)
    {
        GetGMMailData tempMail = new GetGMMailData(true);
        for (byte i = 0; i < mGmItemList.Count; i++)
        {
            if (Idx == mGmItemList[i].ID)
            {
                tempMail = mGmItemList[i];
                break;
            }
        }

        return tempMail;
    }

    /// <summary>
    /// GM系統題獎勵郵件
    /// </summary>
    public void ItemMailHandler(sItemMail sitemMail)
    {
        GetItemMailData ngm = new GetItemMailData();
        // Item-mail IDs are one more than the highest ID in the list; the server removes mails by
        // SN.
        ngm.ID = 1;
        // With IDs 1, 2 and 5 present the new ID is 6; with an empty list it is 1.
        foreach (var item in mSystemItemList)
            if (item.ID >= ngm.ID) ngm.ID = item.ID + 1;
        ngm.ItemData = sitemMail;
        mSystemItemList.Add(ngm);
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
        {
            MailUI.UpdateHelper();
        }

        CheckMainRedDoc();
    }

    public void DelItemMailHandler(uint sN, byte result)
    {
        switch (result)
        {
            case 0: //正常刪除
                // Result 0 removes the first item mail with a matching SN. The other listed codes
                // only show a toast, and 5 or any unlisted code does nothing.
                for (byte i = 0; i < mSystemItemList.Count; i++)
                {
                    if (sN == mSystemItemList[i].ItemData.SN)
                    {
                        mSystemItemList.Remove(mSystemItemList[i]);
                        break;
                    }
                }

                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
                {
                    MailUI.UpdateHelper();
                }

                break;
            case 1: //錯誤
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(28138));
                break;
            case 2: //領取超標
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(980076));
                break;
            case 3: //扣除資源失敗
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(980077));
                break;
            case 4: //背包空間不夠
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(28008));
                break;
            case 5: //己刪除
                break;
        }
    }

    /// <summary>
    /// GM系統題獎勵郵件
    /// </summary>
    public void gmMailHandler(sGMMail sgmMail)
    {
        GetGMMailData ngm = new GetGMMailData();
        // The ID is the list size plus one, so with three GM mails held the new one gets 4.
        ngm.ID = (uint)(mGmItemList.Count + 1);
        ngm.gmData = sgmMail;
        mGmItemList.Add(ngm);
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
        {
            MailUI.UpdateHelper();
        }

        CheckMainRedDoc();
    }

    public void DelGmMailHandler(uint sN, byte code)
    {
        switch (code)
        {
            case 0: //正常刪除
                // Code 0 removes the first GM mail with a matching SN and refreshes the window.
                // Codes 1 to 4 only show toasts, and other codes are ignored.
                for (byte i = 0; i < mGmItemList.Count; i++)
                {
                    if (sN == mGmItemList[i].gmData.SN)
                    {
                        mGmItemList.Remove(mGmItemList[i]);
                        break;
                    }
                }

                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
                {
                    MailUI.UpdateHelper();
                }

                break;
            case 1: //錯誤
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(28138));
                break;
            case 2: //您尚未領取信中的附件，請領取後再刪除。
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210584));
                break;
            case 3: //領取附件刪除
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210584));
                break;
            case 4: //背包空間不夠
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(28008));
                break;
        }
    }

    public void SetFriendInfo(FriendInfo[] MenuData)
    {
        // An empty array returns early and leaves any earlier friend list in place.
        if (MenuData.Length == 0)
        {
            return;
        }

        // A new list is built each time, so the previous contents are replaced rather than merged.
        FriendInfoAy = new List<FriendInfo>();
        for (int i = 0, f = MenuData.Length; i < f; i++)
        {
            FriendInfoAy.Add(MenuData[i]);
        }

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(104))
            MailUI.ShowFriendsList();
    }

    public enum EMailType : byte
    {
        None = 0,
        SendCheck,
    }

    public void ConditionCheck(EMailType mType, ushort gValue)
    {
        mMailType = mType;
        // The type is recorded on every call, but gValue is handled only for SendCheck.
        if (mType != EMailType.SendCheck)
        {
        }
        else
        {
            switch (gValue)
            {
                // Only code 0 also closes the send view. Other listed codes just show a toast, and
                // unlisted codes are ignored.
                case 0: //失敗
                    MailUI.CloseSendHandler(1);
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210585));
                    break;
                case 1: //成功
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210584));
                    break;
                case 2: //收件人不是要塞成員
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(220007));
                    break;
                case 3: //失敗
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210584));
                    break;
                case 4: //要塞發送已達當日上限5次
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(90005));
                    break;
            }
        }
    }

    public void CheckMainRedDoc()
    {
        bool red = false;
        // Any pending item or GM mail lights the dot; otherwise an unread letter for the current
        // player does.
        if (mSystemItemList.Count > 0 || mGmItemList.Count > 0)
        {
            red = true;
        }

        if (!red)
        {
            // Scans all stored letters, including ones left out of mMailList for having less than
            // a day left.
            for (int i = 0; i < setMailData.amailData.Count; i++)
            {
                var temp = setMailData.amailData[i];
                if (temp.MailData.RecManID == Singleton<GPlayerData>.Inst.ManID) //接受人有本人
                {
                    if (!setMailData.amailData[i].MailFlag)
                    {
                        red = true;
                        break;
                    }
                }
            }
        }

        // The dot on UI component 2 is shown or hidden to match red.
        UI002_Main ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main;
        ui.mMailDot.gameObject.SetActive(red);
    }

    public void DayClear()
    {
        // Drops the in-memory item and GM mails and sends a packet; stored letters are left as
        // they are.
        mSystemItemList.Clear();
        mGmItemList.Clear();
        TPacket.PushByte(5);
        GSocket.SendMsg(8, 11);
    }

    public void Clear()
    {
        getMailList.Clear();
        mSystemList.Clear();
        mMailList.Clear();
        mSystemItemList.Clear();
        mGMList.Clear();
        mGmItemList.Clear();
        // Stored letters are cleared in memory only. PlayerPrefs keeps the old JSON until the next
        // Save writes over it.
        setMailData.amailData.Clear();
        
        CheckMainRedDoc();
    }

    public UI104_Mail MailUI
    {
        get
        {
            // Looked up once and cached; the lookup repeats only while the field is null.
            if (mMailUI == null)
            {
                mMailUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(104) as UI104_Mail;
            }

            return mMailUI;
        }
    }

    /// <summary>
    /// The shape serialized to and from the PlayerPrefs key. Both lists start empty, so a fresh
    /// store can be used directly.
    /// </summary>
    private class SettingMailData //自訂義的數據結構對象，用於存儲和讀取Json對象
    {
        public List<uint> manIDAy;

        public List<GetMailData> amailData;

        public SettingMailData()
        {
            manIDAy = new List<uint>();
            amailData = new List<GetMailData>();
        }
    }
}
