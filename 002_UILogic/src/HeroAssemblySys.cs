/*
 * Keeps one HeroData per hero-assembly activity listed in GConst.HeroAssemblyActidxAy, keyed by
 * activity ID. Init builds the table and asks each entry to fetch its activity package.
 * ActDataCallback counts the replies, and once all have arrived it rebuilds the list of open
 * activities and the role counts; if the page was requested through OpenGeroAssemblyUI, it also
 * closes the busy loader and opens the HeroAssembly page. OpenAssemblyData maps UI item indexes to
 * activity IDs for buying and red dots. Purchases go through UIConsumeSys, and the reply refreshes
 * the page and, for free draws, re-queries prices.
 */
using System.Collections.Generic;
using UnityEngine;


public class HeroAssemblySys : Singleton<HeroAssemblySys>
{
    /// <summary>
    /// Keyed by ActId; AddOrSetValue means a repeated ID replaces the earlier entry.
    /// </summary>
    Dictionary<ushort, HeroData> mAllAssemblyData = new Dictionary<ushort, HeroData>();
    public Dictionary<ushort, HeroData> AllAssemblyData { get { return mAllAssemblyData; } }

    /// <summary>
    /// Open activity IDs in dictionary order, rebuilt only by GetOpenActQuantity; UI item indexes
    /// point into it.
    /// </summary>
    public List<ushort> OpenAssemblyData = new List<ushort>();

    protected override void Init()
    {
        InitHeroData();
        AllDataCheckOpen();
    }

    public void InitHeroData()
    {

        for (int i = 0; i < GConst.HeroAssemblyActidxAy.Length; i++)
        {
            var actData = new sActData();
            actData = Singleton<GData>.Inst.GetActData(GConst.HeroAssemblyActidxAy[i]);

            // ActID 0 means no activity data for that index, so it is skipped.
            if (actData.ActID == 0) continue;

            var hero = new HeroData(actData);

            GUtil.AddOrSetValue(mAllAssemblyData, hero.ActId, hero);
        }
    }

    public void RefreshTimeData()
    {
        GetOpenActQuantity();
        AllDataGetRoleCount();
    }

    public void OpenGeroAssemblyUI()
    {
        // The loader stays up until ActDataCallback has counted a reply from every entry.
        Singleton<LoadingSys>.Inst.OpenBusyLoading(EBusyLoadingKind.ClientUse, 5, 0, true, null);
        // Set before the requests go out so that the final callback knows to open the page.
        mOpenUI = true;
        AllDataCheckOpen();
    }

    public void SetHeroAssemblyDot(ref GameObject obj)
    {
        bool dot = false;
        for (int i = 0; i < OpenAssemblyData.Count; i++)
        {
            // The dot shows if any open activity's ReciprocalTime has been reached, stopping at
            // the first one; an empty list leaves it off.
            dot = (Singleton<GData>.Inst.ServerDateTime >= mAllAssemblyData[OpenAssemblyData[i]].ReciprocalTime);
            if (dot) break;
        }
        obj.SetActive(dot);
    }



    /// <summary>
    /// Replies counted in the current round, reset by AllDataCheckOpen.
    /// </summary>
    byte mDataCount;
    bool mOpenUI = false;
    public void AllDataCheckOpen()
    {
        // With an empty table no callback arrives, so this path never opens the page.
        mDataCount = 0;
        foreach (var Data in mAllAssemblyData.Values)
        {
            Data.GetOpenAct(ActDataCallback);
        }
    }

    public void GetOpenActQuantity()
    {
        OpenAssemblyData.Clear();
        foreach (var Data in mAllAssemblyData.Values)
        {
            if (Data.IsOpen)
            {
                OpenAssemblyData.Add(Data.ActId);
            }
        }
    }


    public void AllDataGetRoleCount()
    {
        foreach (var Data in mAllAssemblyData.Values)
        {
            Data.GetMustGetRoleCount();
        }
    }



    /// <summary>
    /// Failed replies count too, because the flag is ignored. Both branches refresh the open list
    /// and role counts once the count equals the number of entries, but only a UI request closes
    /// the loader, opens the page and clears the flag.
    /// </summary>
    void ActDataCallback(bool bol, ushort actid)
    {
        mDataCount++;
        if (mDataCount == mAllAssemblyData.Count)
        {
            if (!mOpenUI)
            {
                RefreshTimeData();
                return;
            }

            RefreshTimeData();
            Singleton<LoadingSys>.Inst.CloseBusyLoading(EBusyLoadingKind.ClientUse, 5, 0);
            MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.HeroAssembly);
            mOpenUI = false;
        }
    }

    public List<ushort> GetActWarriorList(ushort actid)
    {
        //取得英雄尋訪人員列表
        if (mAllAssemblyData.ContainsKey(actid))
        {
            // Returns the entry's own list; an unknown ID gets a new empty list.
            return mAllAssemblyData[actid].SeekWarriorIdList;
        }
        return new List<ushort>();
    }

    public void CrossDay()
    {
        foreach (var Data in mAllAssemblyData.Values)
        {
            // Only open activities ask for their free-draw time counter.
            if (Data.IsOpen)
            {
                Data.SendFreeTime();
            }
        }
    }

    /// <summary>
    /// Remembered between BuyUISell and BuyCallBack; a second purchase before the reply overwrites
    /// both.
    /// </summary>
    EUISell mUiSellTemp;
    bool mIsFreeTemp;


    /// <summary>
    /// NowItemNo indexes OpenAssemblyData, and 0 means not found. isFree is stored even when no
    /// activity matches. buyKind 0 buys one draw and 1 buys ten; any other value does nothing.
    /// </summary>
    public void BuyUISell(int NowItemNo, byte buyKind, bool isFree = false)
    {
        ushort actid = GetOpenAssemblyListActId(NowItemNo);
        mIsFreeTemp = isFree;

        if (actid == 0)
            return;

        var Data = GetHeroData(actid);
        if (Data != null)
        {
            switch (buyKind)
            {
                case 0:
                    CallBuyUIConsume(Data.UISellNum_One);
                    break;

                case 1:
                    CallBuyUIConsume(Data.UISellNum_Ten);
                    break;
            }
        }
    }

    void CallBuyUIConsume(EUISell sell)
    {
        mUiSellTemp = sell;
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(sell, BuyCallBack);
    }

    /// <summary>
    /// The page refreshes only on success for the sell ID last requested. After a free draw, every
    /// open entry re-queries its price, and only the entry shown on the page passes a refresh
    /// callback.
    /// </summary>
    void BuyCallBack(bool uisuccess, EUISell id)
    {
        if (uisuccess && mUiSellTemp == id)
        {
            ui096.RefreshUI();
        }

        if (mIsFreeTemp)
        {
            for (int i = 0; i < OpenAssemblyData.Count; i++)
            {
                QueryPriceCallback CallBack;
                if (ui096.ActId == OpenAssemblyData[i])
                {
                    CallBack = ui096.RefreshUI;
                }
                else
                {
                    CallBack = null;
                }
                GetHeroData(OpenAssemblyData[i]).QueryExchangePrice(CallBack);
            }
        }
    }

    UI096_HeroAssembly ui096
    {
        get
        {
            return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.HeroAssembly) as UI096_HeroAssembly;
        }
    }

    public HeroData GetHeroData(ushort Actid)
    {
        if (mAllAssemblyData.ContainsKey(Actid))
        {
            return mAllAssemblyData[Actid];
        }
        return null;
    }

    public ushort GetOpenAssemblyListActId(int NowItemNo)
    {
        ushort Actid = 0;
        // Both branches return Actid, which starts at 0; BuyUISell treats 0 as no activity.
        if (GUtil.CheckIndex(OpenAssemblyData, NowItemNo, ref Actid))
        {
            return Actid;
        }

        return Actid;
    }
}
