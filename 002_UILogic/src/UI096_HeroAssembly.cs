/*
 * Drives a hero draw screen in which each open draw activity is one page of a scrolling list. The
 * page index NowItemNo picks an activity id and its HeroData, and that data feeds the subtitles,
 * prices, price icons and countdown. OnLoadComplete sets up the scroll once, OnShow resizes it to
 * the open activities and takes the current page, and RefreshUI fills the texts. Each draw button
 * first rejects a full bag, then either asks for confirmation or sends the purchase for the
 * current page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI096_HeroAssembly : BaseUGUI
{
    /// <summary> 标题文字 </summary>
    public Text Text_Title;
    /// <summary> 1抽文字 </summary>
    public Text Text_OneTime;
    /// <summary> 10抽文字 </summary>
    public Text Text_TenTime;
    /// <summary> 10抽免费文字 </summary>
    public Text Text_SubtitleTen;

    /// <summary> 背景图 </summary>
    public RawImage Rwaimage_BG;
    /// <summary> 招牌图 </summary>
    public RawImage RawImage_signboard;
    /// <summary> 假钻数 </summary>
    public Text Text_TopFakeGold;
    /// <summary> 钻数 </summary>
    public Text Text_TopGold;
    /// <summary> 抽奖价格_沙漏图 </summary>
    public Image Image_PriceFakeGold;
    /// <summary> 抽奖价格_钻图 </summary>
    public Image Image_PriceGold;
    /// <summary> 抽奖价格_沙漏数 </summary>
    public Text Text_PriceFakeGold;
    /// <summary> 抽奖价格_钻数 </summary>
    public Text Text_PriceGold;
    /// <summary> 1抽下标题文字 </summary>
    public Text Text_SubtitleOne;
    /// <summary> 刷新时间文字 </summary>
    public Text Text_ReciprocalTime;

    /// <summary> 轮播组件 </summary>
    public InfiniteScrollSys SCRsys;

    /// <summary> 当前增量编号 </summary>
    private int NowItemNo;
    /// <summary> 活动Id </summary>
    public ushort ActId { get { return mActId; } }
    /// <summary> 活动Id </summary>
    private ushort mActId;
    /// <summary> 英雄数据 </summary>
    private HeroData Data;
    /// <summary> 计数 </summary>
    private bool CDTime;

    public override string ResName { get { return "UI096"; } }

    protected override void OnLoadComplete()
    {
        SCRsys.Init();
        // At load the list is sized to the full constant activity array; OnShow later resizes it
        // to the activities open at that moment.
        SCRsys.CommonExpand(GConst.HeroAssemblyActidxAy.Length);
        SetUIText();
    }

    protected override void OnShow(bool bol)
    {
        if (!bol) { return; }
        HeroAssemblySys.Inst.RefreshTimeData();
        TextureManager.Load("T_059", Rwaimage_BG);
        TextureManager.Load("T_Ch_029", RawImage_signboard);
        SCRsys.CommonExpand(HeroAssemblySys.Inst.OpenAssemblyData.Count);
        SCRsys.RefreshData();
        if(HeroAssemblySys.Inst.OpenAssemblyData.Count != 0)
        {
            // With no open activities the index is not read from the scroll, so NowItemNo keeps
            // its earlier value (0 at first) for the refresh below.
            NowItemNo = SCRsys.NowItemNo();
        }
        RefreshUI();
    }
    /// <summary> 设置文字 </summary>        
    public void SetUIText()
    {
        Text_Title.text = GText.Get(39528);
        Text_OneTime.text = GText.Get(39534);
        Text_TenTime.text = GText.Get(39535);
    }

    public void Update()
    {
        // CDTime is set once the countdown has run out, so Update stops writing the text until
        // SetHeroData or RefreshUI clears it.
        if (CDTime) { return; }
        if (Singleton<GData>.Inst.ServerDateTime < Data.ReciprocalTime)
        {
            CDTime = false;
            TimeSpan CD = Data.ReciprocalTime - Singleton<GData>.Inst.ServerDateTime;
            // TimeSpan.Hours is 0–23 and days are not shown, so 1 day 2 h 3 min 4 s appears as
            // "2:3:4", with no zero padding.
            string ShowText = string.Format("{0}:{1}:{2}", CD.Hours, CD.Minutes, CD.Seconds);
            Text_ReciprocalTime.text = string.Format(GText.Get(39532), ShowText);
        }
        else
        {
            CDTime = true;
            Text_ReciprocalTime.text = GText.Get(39531);
        }
    }
    /// <summary> 单抽掉取 </summary>
	public void Button_OneOnclick()
    {
        if (GFunction.CheckBagIsFull())//背包满了
        {
            GMessage.Inst.ShowMessage(EMessageType.BagMax, GText.Get(28008));
            return;
        }

        // The warning box appears only when the activity has seek warriors and the player is at or
        // over the warrior limit. Its buttons run BuyOne to go ahead or OpenMeltingEvent to open
        // melting.
        if (Data.SeekWarriorIdList.Count > 0 && Singleton<GPlayerData>.Inst.GetWarriorCount() >= Singleton<GPlayerData>.Inst.WarriorPossessionLimit)
        {
            GMessage.Inst.ShowMessageBox(GText.Get(28010), GText.Get(28011), null, 0, BuyOne, 0, GText.Get(28013), OpenMeltingEvent, 0, GText.Get(38142), TextAnchor.MiddleCenter);
        }
        else
        {
            // 0 requests the single draw with the activity's IsFree flag; the ten-draw path sends
            // 1 and always false.
            HeroAssemblySys.Inst.BuyUISell(NowItemNo, 0, Data.IsFree);
        }
    }
    /// <summary> 十抽掉取 </summary>
	public void Button_TenOnclick()
    {
        if (GFunction.CheckBagIsFull())//背包满了
        {
            GMessage.Inst.ShowMessage(EMessageType.BagMax, GText.Get(28008));
            return;
        }
        if (Data.SeekWarriorIdList.Count > 0 && Singleton<GPlayerData>.Inst.GetWarriorCount() >= Singleton<GPlayerData>.Inst.WarriorPossessionLimit)
        {
            GMessage.Inst.ShowMessageBox(GText.Get(28010), GText.Get(28011), null, 0, BuyTen, 0, GText.Get(28013), OpenMeltingEvent, 0, GText.Get(38142), TextAnchor.MiddleCenter);
        }
        else
        {
            HeroAssemblySys.Inst.BuyUISell(NowItemNo, 1, false);
        }
    }
    /// <summary> 返回 </summary>
    public void Button_Close()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }
    /// <summary> 打开购买界面 </summary>
    public void Button_Purchase()
    {
        PurchaseSys.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }

    /// <summary> 送往熔炼界面 </summary>
    private void OpenMeltingEvent(GameObject Obj, int Num)
    {
        MeltingSys.Inst.OpenUI(MeltingSys.eKindOfForge.Warrior);
    }
    /// <summary> 确认单抽掉取 </summary>
    private void BuyOne(GameObject Obj, int Num)
    {
        // Sends the same request as the direct path, so confirming the warning behaves like an
        // unblocked click.
        HeroAssemblySys.Inst.BuyUISell(NowItemNo, 0, Data.IsFree);
    }
    /// <summary> 确认十抽掉取 </summary>
    private void BuyTen(GameObject Obj, int Num)
    {
        HeroAssemblySys.Inst.BuyUISell(NowItemNo, 1, false);
    }
    /// <summary> 滚动活动 </summary>
    public void RefreshNowItem()
    {
        // Texts are rebuilt only when the scroll has settled on a different page than the stored
        // one.
        int Num = SCRsys.NowItemNo();
        if (Num != NowItemNo)
        {
            NowItemNo = Num;
            ScrollRefresh();
        }
    }
    /// <summary> 设置物件显示 </summary>
    /// <param name="next">1为向下，-1为向上</param>
    public void SetIten(int next)
    {
        // Out-of-range targets are ignored. For example, NowItemNo 0 with next -1 gives -1 and
        // does nothing, while 0 with next 1 moves to page 1 if two or more activities are open.
        int num = NowItemNo + next;
        if (num >= 0 && num < HeroAssemblySys.Inst.OpenAssemblyData.Count)
        {
            SCRsys.MoveToSomeOneForOneUnit(num);
            NowItemNo = num;
            ScrollRefresh();
            SCRsys.RefreshData();
        }
    }
    /// <summary> Scroll改变时刷新 </summary>
    private void ScrollRefresh()
    {
        SetHeroData();
        SetGoldKindDataToText();
    }
    /// <summary> 刷除 </summary>
    public void RefreshUI()
    {
        // Clearing CDTime lets Update resume the countdown for the newly loaded data.
        CDTime = false;
        Text_TopFakeGold.text = GFunction.GetShortenerNumber(Singleton<GPlayerData>.Inst.FakeMoney);
        Text_TopGold.text = GFunction.GetShortenerNumber(Singleton<GPlayerData>.Inst.GoldMoney);
        SetHeroData();
        SetGoldKindDataToText();
    }
    /// <summary> 设置英雄资料 </summary>
    private void SetHeroData()
    {
        // Maps the scroll page to an activity id and caches its data in Data, which Update and
        // both buy paths read.
        mActId = HeroAssemblySys.Inst.GetOpenAssemblyListActId(NowItemNo);
        Data = HeroAssemblySys.Inst.GetHeroData(mActId);
        // A nonzero SurplusTime is placed into text 39529; zero shows text 39530 instead.
        if (Data.SurplusTime != 0)
        {
            Text_SubtitleOne.text = string.Format(GText.Get(39529), Data.SurplusTime);
        }
        else
        {
            Text_SubtitleOne.text = GText.Get(39530);
        }
        Text_SubtitleTen.text = GText.Get(Data.SubtitleTenID);
        CDTime = false;
    }
    /// <summary> 设置抽奖资料 </summary>
    private void SetGoldKindDataToText()
    {
        Text_PriceFakeGold.text = Data.OnePirce.ToString();
        Text_PriceGold.text = Data.TenPirece.ToString();

        // Each price icon is the item icon of the currency kind the activity uses for that draw.
        Image_PriceFakeGold.sprite = GFunction.GetItemIcon((ushort)Data.OneKind);
        Image_PriceGold.sprite = GFunction.GetItemIcon((ushort)Data.TenKind);
    }
}
