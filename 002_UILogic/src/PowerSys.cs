/*
 * Tracks the player's stamina and the buy-stamina flow. Role count 118 holds current and maximum
 * stamina, role count 1 holds purchases used and allowed, and time count 4 holds the next
 * regeneration time. ReSetPowerInfo fetches the two counts, then the time, then refreshes the main
 * UI. AddPowerFunction uses bag item 6511 if present; otherwise it runs a chain: a one-time sell
 * query, a fresh count fetch, checks for full stamina, buy limit and VIP level, a confirm box, the
 * purchase, and a message with the gained amount. Init registers two notification watchers: one
 * forces the sell query to be redone and the other refreshes stamina.
 */
using System;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;



public class PowerSys : Singleton<PowerSys>, IWatcher<sFixPlayerNotify>, IWatcher<sLv2nExp4>
{
    /// <summary>
    /// VIP level below which hitting the buy limit shows the VIP prompt instead of the plain limit
    /// text.
    /// </summary>
    private const int MaxVipCheck = 20;

    /// <summary>
    /// Set once the sell query succeeds; cleared by Clear and by sFixPlayerNotify so the next buy
    /// queries again.
    /// </summary>
    private bool mIsGetSell;

    private bool mIsGetTime;

    /// <summary>
    /// Ensures the regeneration request goes out only once; only SetUIInfo clears it again.
    /// </summary>
    private bool mIsSendGetPower;

    /// <summary>
    /// Stamina just before a purchase, used to work out how much was gained.
    /// </summary>
    private byte mOldPower;

    private byte mNowPower;

    private byte mMaxPower;

    private byte mUseBuy;

    private byte mMaxBuy;

    private uint mNextMoney;

    private DateTime mNextPowerTime;

    public bool IsFull
    {
        get { return mNowPower >= mMaxPower; }
    }

    public byte NowPower
    {
        get { return mNowPower; }
    }

    public byte MaxPower
    {
        get { return mMaxPower; }
    }

    public DateTime NextPowerTime
    {
        get { return mNextPowerTime; }
    }

    /// <summary>
    /// Writes a mm:ss countdown into the given text while stamina is below maximum and the time is
    /// known. Example: next time 10:03:20 and server time 10:00:05 give "03:15". Once the time has
    /// passed, it sends the regeneration request once and clears the text.
    /// </summary>
    public void CheckPowerTime(Text text)
    {
        if (IsFull)
        {
            return;
        }

        if (!mIsGetTime)
        {
            return ;
        }

        if (mNextPowerTime > Singleton<GData>.Inst.ServerDateTime)
        {
            text.text = string.Format("{0}:{1}", (mNextPowerTime - Singleton<GData>.Inst.ServerDateTime).Minutes.ToString("00"), (mNextPowerTime - Singleton<GData>.Inst.ServerDateTime).Seconds.ToString("00"));
        }
        else
        {
            if (!mIsSendGetPower)
            {
                mIsSendGetPower = true;
                SendGetPower();
            }

            text.text = string.Empty;
        }
    }

    public void ReSetPowerInfo()
    {
        // The role count callback must return exactly the two requested entries before they are
        // indexed. The time request is chained inside it, so the UI refresh happens only after
        // both replies succeed.
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(new ushort[] { 1, 118 },
                                                        (success, infoAy) =>
                                                        {
                                                            if(!success)
                                                            {
                                                                return ;
                                                            }

                                                            if(infoAy.Count != 2)
                                                            {
                                                                return ;
                                                            }

                                                            SetBuy(infoAy[(ushort)1]);
                                                            SetPower(infoAy[(ushort)118]);

                                                            Singleton<RoleCountSys>.Inst.Send_RoleTimeCountInfo((byte)4, (success1, infoAy1) => 
                                                                        {
                                                                            if(!success1)
                                                                            {
                                                                                return ;
                                                                            }

                                                                            if(infoAy1.Count != 1)
                                                                            {
                                                                                return ;
                                                                            }

                                                                            // mIsGetTime stays false if the reply carries a
                                                                            // different index, which keeps CheckPowerTime idle.
                                                                            mIsGetTime = SetTime(infoAy1[(byte)4]);

                                                                            SetUIInfo();


                                                                        });
                                                        });
    }

    public void AddPowerFunction()
    {
        // An owned stamina item takes priority over buying.
        if (GFunction.CheckBagItem(6511))
        {
            UseItem_PowerMeatWindow();
        }
        else
        {
            BuyPower();
        }
    }

    public void BuyPower()
    {
        // The sell query runs first only once per session; afterwards the counts are fetched
        // directly.
        if (!mIsGetSell)
        {
            Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.BuyPower, QueryCallback);
        }
        else
        {
            GetPowerCount();
        }
    }

    public void UseItem_PowerMeatWindow()
    {
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28116), string.Format(GText.Get(161489), GFunction.GetBagItemTotalNum((ushort)6511)), null, 0, null, 0, GText.Get(20002), UseItem_PowerMeat, 0, GText.Get(20133));
    }

    private void UseItem_PowerMeat(GameObject obj, int tagIndex)
    {
        // The first stack returned for item 6511 is the one used.
        ItemInfo[] stackAy = GFunction.GetBagItemStackAy(6511);
        Singleton<BagSys>.Inst.UseItemPretreatment(stackAy[0]);
    }

    public void Clear()
    {
        mIsGetSell = false;
        mIsGetTime = false;
        mIsSendGetPower = false;

        mOldPower = 0;
        mNowPower = 0;
        mMaxPower = 0;

        mUseBuy = 0;
        mMaxBuy = 0;

        mNextMoney = 0;
    }

    /// <summary>
    /// Returns false and leaves the fields unchanged if the entry is not count 1; SetPower and
    /// SetTime follow the same pattern for their own indices.
    /// </summary>
    private bool SetBuy(sRoleCountInfo info)
    {
        if(info.Idx != 1)
        {
            return false;
        }

        mUseBuy = info.Now;
        mMaxBuy = info.Max;

        return true;
    }

    private bool SetPower(sRoleCountInfo info)
    {
        if (info.Idx != 118)
        {
            return false;
        }

        mNowPower = info.Now;
        mMaxPower = info.Max;

        return true;
    }

    private bool SetTime(sRoleTimeCountInfo info)
    {
        if(info.Idx != 4)
        {
            return false;
        }

        // The server value is converted with the DelphiTimeToDateTime extension.
        mNextPowerTime = info.Now.DelphiTimeToDateTime();

        return true;
    }

    private void GetPowerCount()
    {
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(new ushort[] { 1, 118 },
                                                        CountCallback);
    }

    private void CountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if(!success)
        {
            return;
        }

        if(infoAy.Count != 2)
        {
            return;
        }

        // Aborts if either entry carries the wrong index, so the checks below never see stale
        // values.
        if (!SetBuy(infoAy[(ushort)1]) || !SetPower(infoAy[(ushort)118]))
        {
            return ;
        }

        // Full stamina blocks buying with a message, before the buy limit is checked.
        if (mNowPower >= mMaxPower)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Normal, GText.Get(20928));
            return;
        }

        // Example: used 5 of 5 buys. A VIP level of 12 gets the VIP prompt, while a VIP level of
        // 20 or above gets only the limit message.
        if (mUseBuy >= mMaxBuy)
        {
            if (Singleton<GPlayerData>.Inst.VipLv < MaxVipCheck)
            {
                OpenVIPMessage();
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Normal, GText.Get(20661));
            }
        }
        else
        {
            OpenBuyPower();
        }
    }

    private void OpenPurchaseEvent(GameObject Obj, int Num)
    {
		MonoSingleton<UGUIManager>.Inst.NextPage(78);
    }

    private void OpenVIPMessage()
    {
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28116), GText.Get(28121), null, 0, null, 0, string.Empty, OpenVIPEvent, 0, GText.Get(20004));
    }

    private void OpenVIPEvent(GameObject Obj, int Num)
    {
		MonoSingleton<UGUIManager>.Inst.NextPage(78);
    }

    private void OpenBuyPower()
    {
        // The price comes from the consume system's next-price lookup and is shown alongside the
        // buys left. Example: max 5 and used 2 shows 3 left.
        mNextMoney = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.BuyPower);

        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28116), string.Format(GText.Get(20923), mNextMoney, mMaxBuy - mUseBuy), null, 0, null, 0, string.Empty, OnClickBuyPower, 0, GText.Get(20005));
    }

    private void OnClickBuyPower(GameObject Obj, int tagIndex)
    {
        // Snapshot taken before the purchase request so BuyCallback can compute the gain.
        mOldPower = mNowPower;

        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.BuyPower, BuyCallback);
    }

    private void BuyCallback(bool uisuccess, EUISell id)
    {
        if(uisuccess && id == EUISell.BuyPower)
        {
            Singleton<RoleCountSys>.Inst.Send_RoleCountInfo((ushort)118,
                                                            (success, infoAy) =>
                                                            {
                                                                if(success)
                                                                {
                                                                    // Example: stamina was 40 and is now 160 after the
                                                                    // purchase, so 120 is reported. ReSetPowerInfo then
                                                                    // reloads all stamina data.
                                                                    int buy = infoAy[(ushort)118].Now - mOldPower;

                                                                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Normal, string.Format(GText.Get(20924), buy));

                                                                    ReSetPowerInfo();
                                                                }
                                                            });
        }
    }

    private void QueryCallback(bool success, EUISell[] id)
    {
        if (!success)
        {
            return;
        }

        mIsGetSell = true;

        GetPowerCount();
    }

    private void SendGetPower()
    {
        GSocket.SendMsg(4, 110);
    }

    private void SetUIInfo()
    {
        // Clearing this lets CheckPowerTime send another regeneration request the next time the
        // timer runs out.
        mIsSendGetPower = false;

        // UI component 2 is refreshed only if it exists as a UI002_Main.
        UI002_Main main = MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main;

        if(main)
        {
            main.RefreshMainUIShowInfo(true);
        }
    }

    public void OnStateChange(sFixPlayerNotify state)
    {
        mIsGetSell = false;
    }

    public void OnStateChange(sLv2nExp4 state)
    {
        ReSetPowerInfo();
    }

    protected override void Init()
    {
        Singleton<NotifyManager>.Inst.Register((IWatcher<sFixPlayerNotify>)this);
        Singleton<NotifyManager>.Inst.Register((IWatcher<sLv2nExp4>)this);
    }
}
