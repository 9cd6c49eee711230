/*
 * Client-side jail logic: holds the ten room records, opens the shared pub-and-jail window in its
 * jail layout, prices and rates hiring by warrior rarity, and turns hire and release choices into
 * confirm dialogs whose confirm buttons send the matching packet. curDecide is set just before a
 * hire or release packet goes out. ShowRewardRes reads it, together with the ReleaseWarriorName
 * stored by ReleasePrisonMan, when the reward reply is shown. Once curPrisonManCount reaches zero,
 * RefreshJailData closes the window and goes to page 2 instead.
 */
using System;
using UnityEngine;

public partial class JailSys : Singleton<JailSys>
{
    public enum Jail_Decide : byte
    {
        None, 
        Hire, 
        Release
    }

    public enum EJailRoomState : byte
    {
        Lock, 
        CanUnlock, 
        Unlock
    }
    /// <summary>
    /// Last action sent to the server; ShowRewardRes uses it to word the result, and only Release
    /// currently produces a message.
    /// </summary>
    public Jail_Decide curDecide;
    public const int MAX_JAIL_ROOM = 10;

    public static int NowSelect = -1;

    /// <summary>
    /// One record per room, indexed 0 to MAX_JAIL_ROOM-1; the room index is the byte sent in hire
    /// and release packets.
    /// </summary>
    public sJailRoomInfo[] mJailAy = new sJailRoomInfo[JailSys.MAX_JAIL_ROOM];

    /// <summary>
    /// Zero or less makes RefreshJailData close the window and makes ShowRewardRes return to the
    /// main UI.
    /// </summary>
    public byte curPrisonManCount;

    public ushort HaveHireItemNum;

    public byte HirePercent;

    public string HireItemStr = string.Empty;

    public string ReleaseWarriorName = string.Empty;

    /// <summary>
    /// Set once the scroll list has been filled; while true, RefreshJailData skips rebuilding the
    /// jail layout, and reopening an inactive window clears it.
    /// </summary>
    public bool hasRefreshed;

    public UI012_PubAndJail JailUI;

    public byte needRefreshFlag = 0;

    /// <summary>
    /// Returns true only for flag 0; every other value gives false.
    /// </summary>
    public bool GetRefresh(byte flag)
    {
        if (flag == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 刷新监狱资料
    /// </summary>
    public void RefreshJailData(bool needRefresh)
    {
        // On the first call the window component is fetched lazily, and the page is opened first
        // only when there are prisoners and a refresh was asked for.
        if (this.JailUI == null)
        {
            if (this.curPrisonManCount > 0 && needRefresh == true)
            {
                MonoSingleton<UGUIManager>.Inst.NextPage(12, 2, 9999);
            }

            this.JailUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(12) as UI012_PubAndJail;
        }

        if (this.JailUI != null)
        {
            // With no prisoners left, the window is closed and page 2 opened instead of showing an
            // empty jail.
            if (this.curPrisonManCount <= 0)
            {
                MonoSingleton<UGUIManager>.Inst.CloseUI(12, true);
                MonoSingleton<UGUIManager>.Inst.NextPage(2);
            }
            else
            {
                // An inactive window is reopened only on request, and hasRefreshed is cleared so
                // the layout below is rebuilt.
                if (!this.JailUI.isActiveAndEnabled)
                {
                    if (this.curPrisonManCount > 0 && needRefresh == true)
                    {
                        MonoSingleton<UGUIManager>.Inst.NextPage(12, 2, 9999); this.hasRefreshed = false;
                    }

                    if (needRefresh == true)
                    {
                        this.JailUI.gameObject.SetActive(true);
                        this.JailUI.cur_UIStatus = EPub_And_Jail_UIStatus.OpenJail;
                    }
                }

                // Switches the shared window to its jail look: hides the enter group and pub
                // background, shows the jail background, then fills warriors and money.
                if (!this.hasRefreshed)
                {
                    this.JailUI.G_ENTER.gameObject.SetActive(false);
                    this.JailUI.G_top_Lbl_Title.text = GText.Get(28030);
                    this.JailUI.spritePubBG.gameObject.SetActive(false);
                    this.JailUI.spriteJailBG.gameObject.SetActive(true);
                    this.JailUI.ShowJailWarrior();
                    this.JailUI.RefreshCurMoneyInfo();
                }

                // The list is refreshed, and hasRefreshed set, only when the left group is
                // actually visible, so a hidden window is filled again on a later call.
                if (this.JailUI.G_left_G01.activeInHierarchy)
                {
                    this.JailUI.JailSCRsys.RefreshData();
                    this.hasRefreshed = true;
                }
            }
        }
    }

    /// <summary>
    /// 根据战士稀有度来设置得花费元宝 rare=战士稀有度
    /// </summary>
    public int SetHireMoneyByRarity(byte rare)
    {
        // Rarity 0 to 4 gives 10, 50, 150, 300 or 1000; any other value gives 0.
        switch (rare)
        {
            case 0: return 10;
            case 1: return 50;
            case 2: return 150;
            case 3: return 300;
            case 4: return 1000;
            default: return 0;
        }
    }

    /// <summary>
    /// Same rarity steps as SetHireMoneyByRarity with each price a hundred times larger: rarity 2
    /// gives 15000, out of range gives 0.
    /// </summary>
    public int SetHireCoinByRarity(byte rare)
    {
        switch (rare)
        {
            case 0: return 1000;
            case 1: return 5000;
            case 2: return 15000;
            case 3: return 30000;
            case 4: return 100000;
            default: return 0;
        }
    }

    /// <summary>
    /// 通过金币招募成员
    /// </summary>
    public void HireByCoin(int idx)
    {
        //需求  判断仓位上限，如果仓位标记上限，提示，并打开战士铸造的UI
        if( Singleton<GPlayerData>.Inst.GetWarriorCount() >= Singleton<GPlayerData>.Inst.WarriorPossessionLimit)
        {
            // At or above the warrior limit, a one-button box whose button opens warrior forging
            // replaces the hire dialog.
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28010), GText.Get(21566), null, 0, OpenMeltingEvent, 0, GText.Get(21383));
            return;
        }


        ConfirmHireByCoin(null, idx);
    }

    /// <summary>
    /// 确认招募
    /// </summary>
    public void ConfirmHireByCoin(GameObject obj, int idx)
    {
        //显示招募提示
        sJailRoomInfo curJailInfo = GetJailRoomInfo(idx);
        //需要战士材料，战士的名字
        sWarriorType WarriorData = Singleton<GData>.Inst.GetWarriorData(curJailInfo.PrisonMan.WarriorID);


        // An ID of 0 means no warrior data was found, so no dialog is shown.
        if (WarriorData.ID == 0)
        {
            return;
        }

        // Kept in fields; the dialog shows the owned count against a fixed need of 1, e.g. 3/1.
        HireItemStr = GFunction.GetItemName(WarriorData.HireItem);
        HaveHireItemNum = GFunction.GetBagItemTotalNum(WarriorData.HireItem);

        // Nothing is sent yet; the hire packet goes out only through the second button callback,
        // which receives idx.
        Singleton<GMessage>.Inst.ShowMessageBox(
            title: GText.Get(20168),
            message: string.Format(GText.Get(28023), HireItemStr, GFunction.GetWarName(WarriorData.ID))
            + "\n" + HireItemStr + "(" + HaveHireItemNum.ToString() + "/" + 1.ToString() + ")" +
            "\n\n" + GText.Get(28024),
            FuncEvent_2: SendMsg_003_052,
            FuncValue_2: idx);
    }



    /// <summary>
    /// 打开战士铸造
    /// </summary>
    private void OpenMeltingEvent(GameObject Obj, int Num)
    {
        Singleton<MeltingSys>.Inst.OpenUI(MeltingSys.eKindOfForge.Warrior);
    }

    /// <summary>
    /// 打开背包
    /// </summary>
    private void OpenBagEvent(GameObject Obj, int Num)
    {
        Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.Bag);
    }

    /// <summary>
    /// 释放战士
    /// </summary>
    public void ReleasePrisonMan(int idx)
    {
        // A full bag blocks release; the box offers forging or opening the bag instead.
        if (GFunction.CheckBagIsFull() == true)
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28097), GText.Get(38144),
            null, 0, OpenMeltingEvent, 0, GText.Get(38142), OpenBagEvent, 0, GText.Get(38143));
            return;
        }

        sJailRoomInfo curJailInfo = GetJailRoomInfo(idx);
        //需要战士材料，战士的名字
        sWarriorType WarriorData = Singleton<GData>.Inst.GetWarriorData(curJailInfo.PrisonMan.WarriorID);

        if (WarriorData.ID == 0)
        {
            return;
        }

        // Stored for ShowRewardRes, which names the released warrior when the server reply
        // arrives.
        ReleaseWarriorName = GFunction.GetWarName(WarriorData.ID);

        Singleton<GMessage>.Inst.ShowMessageBox(
            title: GText.Get(20169),
            message: string.Format(GText.Get(28025), ReleaseWarriorName) + "\n\n\n" + GText.Get(28026),
            FuncEvent_2: SendMsg_003_053,
            FuncValue_2: idx);
    }

    /// <summary>
    /// 检查是否有可以招募的囚犯
    /// </summary>
    public bool CheckHaveRecruit()
    {
        for (int count = 0; count < mJailAy.Length; count++)
        {
            if (mJailAy[count].lockStatus != JailSys.EJailRoomState.Unlock || mJailAy[count].PrisonMan.WarriorID == 0)
            {
                continue;

            }

            // An unlocked room holding a warrior whose GetFree is false counts as recruitable.
            if (mJailAy[count].PrisonMan.GetFree == false)
            {
                return true;
            }
        }

        return false;
    }


    public sJailRoomInfo GetJailRoomInfo(int count)
    {
        // A negative index logs an error and yields the default record.
        if (count < 0)
        {
            D.error("Idx Error");
            return default(sJailRoomInfo);
        }

        return mJailAy[count];
    }

    public int GetLastJailRoomIdx()
    {
        // Scans from room 0 and returns the first room holding a warrior; 0 is returned both for
        // room 0 and when every room is empty.
        for (int count = 0; count < mJailAy.Length; count++)
        {
            if (mJailAy[count].PrisonMan.WarriorID > 0)
            {
                return count;
            }
        }

        return 0;
    }

    public void Clear()
    {
        // A fresh array replaces all room records; JailUI, needRefreshFlag and the stored name
        // strings are left as they are.
        mJailAy = new sJailRoomInfo[JailSys.MAX_JAIL_ROOM];
        NowSelect = -1;
        curPrisonManCount = 0;
        HaveHireItemNum = 0;
        HirePercent = 0;
        curDecide = Jail_Decide.None;
        hasRefreshed = false;
    }

    /// <summary>
    /// 打开监狱
    /// </summary>
    public void OpenJailUI()
    {
        //打开监狱
        SendMsg_003_050();
    }

    /// <summary>
    /// 显示获得道具与经验
    /// </summary>
    public void ShowRewardRes(sPrizeReward[] prizeAy)
    {
        string msgStr = String.Empty;

        for (int i = 0; i < prizeAy.Length; i++)
        {
            // Prize entries other than ID 15 produce per-item text; an ID 15 entry instead hands
            // the prize array to the reward window.
            if (prizeAy[i].ItemID != 15)
            {
                switch (curDecide)
                {
                    case Jail_Decide.Release:
                        // One center message per such prize, built from the stored warrior name
                        // and the item's type name.
                        msgStr = string.Format(GText.Get(28029), Singleton<JailSys>.Inst.ReleaseWarriorName,
                            GText.Get(Singleton<GData>.Inst.GetItemType(prizeAy[i].ItemID).Name));
                        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Center, msgStr);
                        break;
                    case Jail_Decide.Hire:
                        break;
                }

            }
            else
            {
                // The whole array is passed, not just this entry, so each ID 15 entry reopens the
                // same reward list.
                Singleton<RewardSys>.Inst.SetRewardData(prizeAy, RewardSys.eSortKind.Sort, false);
                Singleton<RewardSys>.Inst.OpenRewardUI(GText.Get(20109), RewardSys.eOpenKind.OpenUI);

                //判断是否还有囚犯，如果没有，则返回主界面
                if (curPrisonManCount <= 0)
                {
                    MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
                }
            }
        }
    }
    public byte GetHirePercent(byte rarity)
    {
        // Indexed by the clamped rarity: 0 gives 90, 3 gives 10, 5 and above give 0.
        byte[] hirePercent = { 90, 60, 30, 10, 5, 0 };

        // rarity is a byte, so this only matches 0; the upper clamp keeps the lookup inside the
        // six-entry table.
        if (rarity <= 0)
        {
            rarity = 0;
        }

        if (rarity >= 5)
        {
            rarity = 5;
        }

        return hirePercent[rarity];
    }

    #region 协议

    /// <summary>
    /// 打开监狱
    /// </summary>
    public void SendMsg_003_050()
    {
        GSocket.SendMsg(3, 50, true);
    }

    /// <summary>
    /// 招募战士
    /// </summary>
    public void SendMsg_003_052(GameObject obj, int idx)
    {
        // Set before sending so the later reward reply is read as a hire.
        curDecide = Jail_Decide.Hire;
        // The room index is written to the packet before SendMsg and must fit a byte, which rooms
        // 0 to 9 do.
        TPacket.PushByte((byte)idx);
        GSocket.SendMsg(3, 52, true);
    }

    /// <summary>
    /// 释放战士
    /// </summary>
    public void SendMsg_003_053(GameObject obj, int idx)
    {
        // Marks the reply as a release so ShowRewardRes shows the released warrior's name.
        curDecide = Jail_Decide.Release;
        TPacket.PushByte((byte)idx);
        GSocket.SendMsg(3, 53, true);
    }
    #endregion

}
