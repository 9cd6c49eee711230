// =====================================================================================================================
//
//       filename : MelchersSys.cs
//       descrip  : 神奇魔法匣子系统
//
// ===================================================================================================================== 

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One prize line for the box. Idx is the value CheckItem passes to GFunction.GetBagItemInfoData,
/// ID is the item, and Num is the amount added up over several packets.
/// </summary>
public class MagicBoxPrize
{
    public ushort Idx;

    public ushort ID;

    public uint Num;

    public MagicBoxPrize(ushort idx, ushort id, uint num)
    {
        Idx = idx;
        ID = id;
        Num = num;
    }
}

public partial class MagicBoxSys : Singleton<MagicBoxSys>
{
    private const int MaxVipCheck = 11;

    private bool mIsOpen;

    /// <summary>
    /// Becomes true after the first successful price query, so later BuyMagic calls go straight to
    /// the count request.
    /// </summary>
    private bool mIsGetSell;

    /// <summary>
    /// Keeps Update from sending more than one prize request for a scheduled time. CheckState
    /// clears it when it sets the next due time.
    /// </summary>
    private bool mIsGetPrize;

    private ushort mSceneNo;

    private int mValue;

    /// <summary>
    /// Count of 10-second periods since mTime. A value of 0 means it has not been worked out yet,
    /// so CheckState derives it from the elapsed server time.
    /// </summary>
    private int mCount;

    /// <summary>
    /// Year 1899 marks the box as not running. CheckState calls Clear when the converted server
    /// time has this year.
    /// </summary>
    private DateTime mTime = new DateTime(1899, 1, 1);

    /// <summary>
    /// Time at which the next prize request is due: mTime plus mCount times 10 seconds.
    /// </summary>
    private DateTime mGetPrizeTime = new DateTime(0L);

    private TimeSpan mSpan = new TimeSpan(0L);

    private uint mExp;

    private uint mMoney;

    /// <summary>
    /// mValue1 collects amounts for item IDs 16 and 17, and mValue2 collects amounts for item ID
    /// 42, from prize packets.
    /// </summary>
    private uint mValue1;

    private uint mValue2;

    private List<MagicBoxPrize> mShowItem = new List<MagicBoxPrize>();

    /// <summary>
    /// Box value captured just before a purchase, so the buy callback can report how much was
    /// gained.
    /// </summary>
    private int mOldMagic;

    /// <summary>
    /// Purchases used and the allowed maximum, both taken from role counter 22 by SetBuy.
    /// </summary>
    private byte mUseBuy;

    private byte mMaxBuy;

    private uint mNextMoney;

    public bool IsOpen
    {
        get { return mIsOpen; }
    }

    public int MagicBoxValue
    {
        get { return mValue; }
        set { mValue = value; }
    }

    public ushort MagicBoxScene
    {
        get { return mSceneNo; }
    }

    /// <summary>
    /// While closed, fills text 21364 with zeros instead of a remaining time.
    /// </summary>
    public string GetTime()
    {
        if (mIsOpen)
        {
            return GFunction.DateTimeToString(mTime, Singleton<GData>.Inst.ServerDateTime);
        }
        return string.Format(GText.Get(21364u), "00", "00", "00");
    }

    public string GetExp()
    {
        return string.Format(GText.Get(20555u), mExp);
    }

    public string GetMoney()
    {
        return string.Format(GText.Get(20555u), mMoney);
    }

    public string GetValue1()
    {
        return string.Format(GText.Get(20555u), mValue1);
    }

    public string GetValue2()
    {
        return string.Format(GText.Get(20555u), mValue2);
    }

    public int GetShowItemCount()
    {
        return mShowItem.Count;
    }

    public MagicBoxPrize GetShowItem(int idx)
    {
        if (GUtil.CheckIndex(mShowItem, idx))
        {
            return mShowItem[idx];
        }
        return null;
    }

    public void Clear()
    {
        mIsOpen = false;
        mIsGetSell = false;
        mIsGetPrize = false;
        mExp = 0u;
        mMoney = 0u;
        mValue1 = 0u;
        mValue2 = 0u;
        mCount = 0;
        mTime = new DateTime(1899, 1, 1);
        mGetPrizeTime = new DateTime(0L);
        mSpan = new TimeSpan(0L);
        mShowItem.Clear();
        mOldMagic = 0;
        mUseBuy = 0;
        mMaxBuy = 0;
        mNextMoney = 0u;
    }

    /// <summary>
    /// Sub-command 1 carries the inverted open state. The server's answer returns as case 1 of
    /// Protocol_Rec.
    /// </summary>
    public void ChangeSwitch()
    {
        TPacket.PushByte(1);
        TPacket.PushByte(!mIsOpen);
        GSocket.SendMsg(4, 40, true);
    }

    /// <summary>
    /// Sub-command 2 requests the prize. The answer returns as case 2 of Protocol_Rec.
    /// </summary>
    public void GetPrize()
    {
        TPacket.PushByte(2);
        GSocket.SendMsg(4, 40, true);
    }

    /// <summary>
    /// Merges by Idx, and a later prize with the same Idx keeps the first ID. Example: (Idx 3, ID
    /// 500, 2) followed by (Idx 3, ID 500, 1) leaves one entry with Num 3.
    /// </summary>
    private void AddShowItem(ushort idx, ushort id, uint num)
    {
        for (int i = 0; i < mShowItem.Count; i++)
        {
            if (mShowItem[i].Idx == idx)
            {
                MagicBoxPrize mbPrize = mShowItem[i];
                mbPrize.Num += num;
                return;
            }
        }
        MagicBoxPrize item = new MagicBoxPrize(idx, id, num);
        mShowItem.Add(item);
    }

    /// <summary>
    /// The first byte selects the reply kind, and any value other than 1 or 2 is handled as an
    /// error code. After every packet, error or not, ReSetMagicInfo reloads the counters and time
    /// from the server.
    /// </summary>
    public void Protocol_Rec(ref ByteArray buf)
    {
        byte bufToByte = TPacket.GetBufToByte(ref buf);
        switch (bufToByte)
        {
            case 1:
                mIsOpen = TPacket.GetBufToByte(ref buf) == 1;
                {
                    UI002_Main uI002_Main = MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main;
                    if (uI002_Main)
                    {
                        uI002_Main.RefreshMainUIShowInfo(true);
                    }
                }
                // Writes a system chat line stamped with the server time when the box is now off
                // and its value is zero.
                if (!mIsOpen && mValue == 0)
                {
                    Singleton<ChatRoomSys>.Inst.ShowTextMessageToChannel(string.Format(GText.Get(21372u), Singleton<GData>.Inst.ServerDateTime.Hour, Singleton<GData>.Inst.ServerDateTime.Minute, Singleton<GData>.Inst.ServerDateTime.Second), EMessageType.System);
                }
                break;
            case 2:
                {
                    ushort bufToWord2 = TPacket.GetBufToWord(ref buf);
                    ushort bufToWord3 = 0;
                    ushort bufToWord4 = 0;
                    uint bufToDWord = 0u;
                    // Each record is read in this order: an item ID word, an amount dword, then an
                    // index word.
                    for (byte b = 0; b < bufToWord2; b = (byte)(b + 1))
                    {
                        bufToWord3 = TPacket.GetBufToWord(ref buf);
                        bufToDWord = TPacket.GetBufToDWord(ref buf);
                        bufToWord4 = TPacket.GetBufToWord(ref buf);
                        // IDs 6, 3 or 11, 16 or 17, and 42 only add to the totals. Any other
                        // nonzero ID with a nonzero amount goes into mShowItem.
                        switch (bufToWord3)
                        {
                            case 6:
                                mExp += bufToDWord;
                                continue;
                            case 3:
                            case 11:
                                mMoney += bufToDWord;
                                continue;
                            case 16:
                            case 17:
                                mValue1 += bufToDWord;
                                continue;
                            case 42:
                                mValue2 += bufToDWord;
                                continue;
                        }
                        if (bufToWord3 != 0 && bufToDWord != 0)
                        {
                            AddShowItem(bufToWord4, bufToWord3, bufToDWord);
                        }
                    }
                    if (mIsOpen && mCount != 0 && GFunction.CheckBagIsFull())
                    {
                        Singleton<GMessage>.Inst.ShowMessage(EMessageType.UIAndBattle, GText.Get(28008u));
                    }
                    // Once counting has begun, each prize packet adds one period, so CheckState
                    // moves the next due time 10 seconds later.
                    if (mCount != 0)
                    {
                        mCount++;
                    }
                    break;
                }
            default:
                ShowErrorMessage(bufToByte);
                break;
        }
        ReSetMagicInfo();
    }

    public void ShowErrorMessage(int idx)
    {
        switch (idx)
        {
            case 3:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.UIAndBattle, GText.Get(28115u));
                break;
            case 4:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.UIAndBattle, GText.Get(21369u));
                break;
            case 5:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.UIAndBattle, GText.Get(21368u));
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.UIAndBattle, GText.Get(161519u));
                break;
        }
    }

    /// <summary>
    /// Called repeatedly. Only the Seconds component of the span past mGetPrizeTime is compared, so
    /// the check holds once that component is 1 or more.
    /// </summary>
    public void Update()
    {
        if (mIsOpen && !mIsGetPrize)
        {
            mSpan = new TimeSpan(Singleton<GData>.Inst.ServerDateTime.Ticks - mGetPrizeTime.Ticks);
            if (mSpan.Seconds >= 0.25f)
            {
                mIsGetPrize = true;
                GetPrize();
            }
        }
    }

    /// <summary>
    /// Asks for word counters 73, the box value, and 74, the scene. The callbacks then fetch time
    /// counter 11 and call CheckState.
    /// </summary>
    public void ReSetMagicInfo()
    {
        Singleton<RoleCountSys>.Inst.Send_RoleWordCountInfo(new ushort[2]
        {
            73,
            74
        }, GetMagicBoxValueCallBack);
    }

    private void GetMagicBoxValueCallBack(bool success, Dictionary<ushort, sRoleWordCountInfo> infoAy)
    {
        if (!success)
        {
            return;
        }
        if (infoAy.TryGetValue(74, out var value))
        {
            mSceneNo = value.Now;
        }
        if (infoAy.TryGetValue(73, out value))
        {
            mValue = value.Now;
            // The time counter is only requested when counter 73 came back.
            Singleton<BagSys>.Inst.ShowItemUseHint();
            Singleton<RoleCountSys>.Inst.Send_RoleTimeCountInfo(11, GetMagicBoxTimeCallBack);
        }
    }

    private void GetMagicBoxTimeCallBack(bool success, Dictionary<byte, sRoleTimeCountInfo> infoAy)
    {
        if (success && infoAy.TryGetValue(11, out var value))
        {
            // The counter holds a Delphi-style time value, converted here to the DateTime that
            // CheckState tests and schedules from.
            mTime = GFunction.DelphiTimeToDateTime(value.Now);
            CheckState();
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(19))
            {
                UI019_MagicBox uI019_MagicBox = MonoSingleton<UGUIManager>.Inst.GetUIComponent(19) as UI019_MagicBox;
                if ((bool)uI019_MagicBox)
                {
                    uI019_MagicBox.SetUI();
                }
            }
        }
    }

    /// <summary>
    /// Example: with mTime 95 seconds before server time and mCount 0, the count is 95/10+1 = 10,
    /// so the next prize falls due at mTime + 100 s, 5 seconds from now.
    /// </summary>
    private void CheckState()
    {
        if (mTime.Year == 1899)
        {
            Clear();
            return;
        }
        if (mCount == 0)
        {
            mSpan = new TimeSpan(Singleton<GData>.Inst.ServerDateTime.Ticks - mTime.Ticks);
            mCount = mSpan.Days * 86400 + mSpan.Hours * 3600 + mSpan.Minutes * 60 + mSpan.Seconds;
            mCount = mCount / 10 + 1;
        }
        mGetPrizeTime = mTime.AddSeconds(mCount * 10);
        mIsOpen = true;
        mIsGetPrize = false;
    }

    /// <summary>
    /// Drops shown prizes whose bag slot is now empty or holds a different item ID. Removals are
    /// gathered first so that mShowItem is not changed while it is being walked.
    /// </summary>
    public void CheckItem()
    {
        List<MagicBoxPrize> list = new List<MagicBoxPrize>();
        for (int i = 0; i < mShowItem.Count; i++)
        {
            ItemInfo bagItemInfoData = GFunction.GetBagItemInfoData(mShowItem[i].Idx);
            if (bagItemInfoData == null || mShowItem[i].ID != bagItemInfoData.ID)
            {
                list.Add(mShowItem[i]);
            }
        }
        for (int j = 0; j < list.Count; j++)
        {
            mShowItem.Remove(list[j]);
        }
    }

    /// <summary>
    /// The first call queries the BuyMagic price data, and after that each call asks only for role
    /// counter 22.
    /// </summary>
    public void BuyMagic()
    {
        if (!mIsGetSell)
        {
            Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.BuyMagic, QueryCallback);
        }
        else
        {
            GetMagicCount();
        }
    }

    private void QueryCallback(bool success, EUISell[] id)
    {
        if (success)
        {
            mIsGetSell = true;
            GetMagicCount();
        }
    }

    private void GetMagicCount()
    {
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(22, CountCallback);
    }

    /// <summary>
    /// Uses magic items in the bag first. If there are none and the purchase limit is reached, it
    /// shows the VIP prompt below VIP level 11, or text 21376 otherwise. If there are none and the
    /// limit is not reached, it shows the purchase dialog.
    /// </summary>
    private void CountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        int num = 0;
        if (!success || infoAy.Count != 1)
        {
            return;
        }
        // Continues only when the single returned counter is 22, the one SetBuy accepts.
        if (!SetBuy(infoAy[22]))
        {
            return;
        }
        num = GFunction.GetBagItemTotalNum(GConst.GET_MAGIC_ITEM);
        if (num > 0)
        {
            OpenEatMagicItemMessage(num);
        }
        else if (mUseBuy >= mMaxBuy)
        {
            if (Singleton<GPlayerData>.Inst.VipLv < 11)
            {
                OpenVIPMessage();
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.UIAndBattle, GText.Get(21376u));
            }
        }
        else
        {
            OpenBuyMagic();
        }
    }

    private bool SetBuy(sRoleCountInfo info)
    {
        if (info.Idx != 22)
        {
            return false;
        }
        mUseBuy = info.Now;
        mMaxBuy = info.Max;
        return true;
    }

    private void OpenEatMagicItemMessage(int num)
    {
        sItemType itemType = Singleton<GData>.Inst.GetItemType(GConst.GET_MAGIC_ITEM);
        // Message arguments are the item name, the first base value's UpBound, and the number of
        // items held.
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(20926u), string.Format(GText.Get(21381u), GText.Get(itemType.Name), itemType.BaseValueAy[0].UpBound, num), null, 0, null, 0, string.Empty, EatMagicItem, 0, GText.Get(20133u), TextAnchor.MiddleCenter);
    }

    private void EatMagicItem(GameObject Obj, int Num)
    {
        // Only the first stack found in the bag is used.
        ItemInfo[] bagItemStackAy = GFunction.GetBagItemStackAy(GConst.GET_MAGIC_ITEM);
        if (bagItemStackAy.Length > 0)
        {
            Singleton<BagSys>.Inst.UseItemPretreatment(bagItemStackAy[0]);
        }
    }

    private void OpenPurchaseMessage()
    {
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28098u), GText.Get(28002u), null, 0, null, 0, string.Empty, OpenPurchaseEvent, 0, GText.Get(20004u), TextAnchor.MiddleCenter);
    }

    private void OpenPurchaseEvent(GameObject Obj, int Num)
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(78);
    }

    private void OpenVIPMessage()
    {
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(21436u), GText.Get(21379u), null, 0, null, 0, string.Empty, OpenVIPEvent, 0, GText.Get(20004u), TextAnchor.MiddleCenter);
    }

    private void OpenVIPEvent(GameObject Obj, int Num)
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(78);
    }

    private void OpenBuyMagic()
    {
        mNextMoney = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.BuyMagic);
        // Shows the next price together with the purchases left, mMaxBuy - mUseBuy.
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(21436u), string.Format(GText.Get(21377u), mNextMoney, mMaxBuy - mUseBuy), null, 0, null, 0, string.Empty, OnClickBuyMagic, 0, GText.Get(20005u), TextAnchor.MiddleCenter);
    }

    private void OnClickBuyMagic(GameObject Obj, int tagIndex)
    {
        mOldMagic = mValue;
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.BuyMagic, BuyCallback);
    }

    private void BuyCallback(bool uisuccess, EUISell id)
    {
        if (uisuccess && id == EUISell.BuyMagic)
        {
            Singleton<RoleCountSys>.Inst.Send_RoleWordCountInfo(73, delegate (bool success, Dictionary<ushort, sRoleWordCountInfo> infoAy)
            {
                if (success && infoAy.TryGetValue(73, out var value))
                {
                    // Reported gain is the new value minus the one captured before buying.
                    // Example: 120 before and 170 after gives 50.
                    int num = value.Now - mOldMagic;
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.UIAndBattle, string.Format(GText.Get(21378u), num));
                    Singleton<MagicBoxSys>.Inst.MagicBoxValue = value.Now;
                    UI019_MagicBox uI019_MagicBox = MonoSingleton<UGUIManager>.Inst.GetUIComponent(19) as UI019_MagicBox;
                    if ((bool)uI019_MagicBox)
                    {
                        uI019_MagicBox.ResetInfo();
                    }
                }
            });
        }
    }

    protected override void Init()
    {
    }
}
