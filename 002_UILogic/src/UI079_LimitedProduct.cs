/*
 * Limited-time product screen. LimitedProudctBase turns LimitedProductSys entries into scroll
 * cells: price texts, option markers, an item icon, a buy button that goes to CashFlowManager, and
 * an item hint. UI079_LimitedProduct picks that handler from the page array in OnShow, sets the
 * titles and background, and sizes the scroll. Its refresh button runs a chain of requests: a
 * UIConsumeSys query, a RoleCountSys count, a confirm box, a UIConsumeSys consume, then
 * LimitedProductSys.Refresh. RoleCountSys counts also choose the refresh button sprite on load, on
 * show and on refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement ;
using UnityEngine.UI;

public abstract class LimitedProudctBase
{
    /// <summary>
    /// Data and mItemType are scratch fields reused for every cell that UpdateUnit fills.
    /// </summary>
    protected LimitedProductSys.sLimitedProductData Data;
    sItemType mItemType;

    protected LimitedProudctBase()
    {
        Data = new LimitedProductSys.sLimitedProductData(true);
        mItemType = new sItemType(true);
    }

    public virtual void Init()
    {
        Singleton<LimitedProductSys>.Inst.UI.SetRawImageBG(Singleton<LimitedProductSys>.Inst.BG);
        Singleton<LimitedProductSys>.Inst.UI.SetMainTitle(Singleton<LimitedProductSys>.Inst.MainTitle);
        Singleton<LimitedProductSys>.Inst.UI.SetSubTitle(Singleton<LimitedProductSys>.Inst.SubTitel);
    }

    /// <summary>
    /// GetData fills Data for index Idx; when it returns false there is no entry and the cell is
    /// hidden.
    /// </summary>
    public virtual void UpdateUnit(int Idx, ref LimitedProudctUnit.sLimitedProudctUnit Unit)
    {
        if (Singleton<LimitedProductSys>.Inst.GetData(Idx, ref Data))
        {
            Unit.Self.SetActive(true);
            Unit.Price.text = Data.Price;
            Unit.ExplanationPrice.text = Data.ExplanationPrice;
            // A failed lookup is only logged; the cell is still filled from whatever value
            // mItemType holds after the call.
            if (!Singleton<GData>.Inst.TryGetItemType(Data.ItemID, out mItemType))
            {
                D.error("ItemInfo No Data");
            }
            // Marker i is shown when bit 2^i of ComplexSelect is present; for example, i = 2 tests
            // the flag with value 4.
            for (int i = 0; i < Unit.ComplexSelect.Length; i++)
            {
                Unit.ComplexSelect[i].SetActive(GUtil.Have(Data.ComplexSelect, EnumUtil.ToEnum<eComplexSelect>(GUtil.ToInt(Math.Pow(2, i)))));
            }
            ItemIconManager.ProcessNormal(ref Unit.ItemIcon, mItemType, Data.ItemNum);
            Buy(ref Unit.Btn, Data.PurchaseIdx, Data.CanBuy);
            BuyDisplay(ref Unit.Btn, ref Unit.BtnName, Data.CanBuy);
            Hint(ref Unit.ItemIcon.Button, mItemType, Data.ItemNum);
        }
        else
        {
            Unit.Self.SetActive(false);
        }
    }

    /// <summary>
    /// Idx and canBuy are copied into the listener when it is bound. The listener ignores clicks
    /// when canBuy is false, and BuyDisplay also makes the button non-interactable.
    /// </summary>
    void Buy(ref Button Btn, ushort Idx, bool canBuy)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            if (!canBuy)
            {
                return;
            }
            Singleton<CashFlowManager>.Inst.BuyProduct(Idx);
        });
    }

    /// <summary>
    /// Flag sets interactability and the colours of the button and its label together.
    /// </summary>
    void BuyDisplay(ref Button Btn, ref Text btnName, bool Flag)
    {
        Btn.interactable = Flag;
        Btn.image.color = Flag ? GColor.Game_Color_0 : GColor.Game_Color_91;
        btnName.color = Flag ? GColor.Game_Color_21 : GColor.Game_Color_91;
    }

    /// <summary>
    /// Warrior-kind items open the role view for Num converted to UInt16, and that conversion
    /// throws OverflowException above 65535. Other items show the hint for the item ID.
    /// </summary>
    void Hint(ref Button Btn, sItemType itemType, uint Num)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            if (itemType.Kind == GUtil.ToByte(ItemSys.eItemKind.Warrior_15))
            {
                Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(Convert.ToUInt16(Num), WarriorSys.eOpenKind.OpenUI);
            }
            else
            {
                GFunction.ItemHint(itemType.ID);
            }
        });
    }
}

public class LimitedProudct : LimitedProudctBase
{
    public LimitedProudct()
        : base()
    {
    }
}

public class UI079_LimitedProduct : BaseUGUI
{
    /// <summary>
    /// Serializable, so the two title texts can be assigned in the Inspector as one group.
    /// </summary>
    [Serializable]
    public class sTitleGroup
    {
        public Text MainTitle;
        public Text SubTitle;

        public void SetMainTitle(string titleStr)
        {
            MainTitle.text = titleStr;
        }

        public void SetSubTitle(string subTitleStr)
        {
            SubTitle.text = subTitleStr;
        }
    }

    [SerializeField]
    sTitleGroup mTitleGroup;
    [SerializeField]
    InfiniteScrollSys mScrollSys;
    [SerializeField]
    GameObject mShowControlCheck;
    [SerializeField]
    ScrollRect mScrollRect;
    [SerializeField]
    RawImage mBG;
    [SerializeField]
    Button mBtnRefresh;

    public LimitedProudctBase BaseSwitch;
    LimitedProudct mLimitedProudct;


    public void SetMainTitle(string titleStr)
    {
        mTitleGroup.SetMainTitle(titleStr);
    }

    public void SetSubTitle(string subTitleStr)
    {
        mTitleGroup.SetSubTitle(subTitleStr);
    }

    public void SetRawImageBG(string Name)
    {
        TextureManager.Load(Name, mBG);
    }

    public void ShowControl()
    {
        Singleton<LimitedProductSys>.Inst.SendShowControl();
    }

    /// <summary>
    /// LastPage is called only while this UI is visible, so closing while the screen is hidden
    /// changes no page.
    /// </summary>
    public void Close()
    {
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.LimitedProudct))
        {
            MonoSingleton<UGUIManager>.Inst.LastPage();
        }
    }

    public void SetShowControl()
    {
        // The check object shows whether the player flag named by SHOW_FLAG is set.
        mShowControlCheck.SetActive(Singleton<GPlayerData>.Inst.CheckFlagAy(Singleton<LimitedProductSys>.Inst.SHOW_FLAG));
    }

    /// <summary>
    /// Runs once after load. It asks for the refresh count to set the button sprite, then binds
    /// OnRefreshProduct after removing old listeners.
    /// </summary>
    void InitBtnRefreshProduct()
    {
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(GUtil.ToByte<ERoleCount>(ERoleCount.LimitedProductRefresh), CheckActiveRefreshRoleCountCallBack);
        mBtnRefresh.onClick.RemoveAllListeners();
        mBtnRefresh.onClick.AddListener(OnRefreshProduct);
    }

    /// <summary>
    /// Uses but01 while refreshes remain (Now below Max) and but04 once they are used up. If there
    /// is no entry for the refresh key, the sprite is left unchanged.
    /// </summary>
    void CheckActiveRefreshRoleCountCallBack(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        sRoleCountInfo tInfo;
        if (infoAy.TryGetValue(GUtil.ToByte<ERoleCount>(ERoleCount.LimitedProductRefresh), out tInfo))
        {
            if (tInfo.Now < tInfo.Max)
            {
                mBtnRefresh.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but01");
            }
            else
            {
                mBtnRefresh.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
            }
        }
    }

    /// <summary>
    /// First step of the refresh chain; RefreshCallBack continues only on success.
    /// </summary>
    public void OnRefreshProduct()
    {
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.LimitedProductRefresh, RefreshCallBack);
    }

    /// <summary>
    /// When refreshes are left, a confirm box offers the refresh: it names the next price when that
    /// price is above 0 and uses a text without a price otherwise. Accepting calls OnAcceptRefresh.
    /// Once Now has reached Max, only a bottom message is shown.
    /// </summary>
    void RefreshRoleCountCallBack(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        sRoleCountInfo tInfo;

        if (infoAy.TryGetValue(GUtil.ToByte<ERoleCount>(ERoleCount.LimitedProductRefresh), out tInfo))
        {
            if (tInfo.Now < tInfo.Max)
            {
                uint refreshPrice = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.LimitedProductRefresh);

                if (refreshPrice > 0)
                {
                    Singleton<GMessage>.Inst.ShowMessageBox(
                    GText.Get(396068),
                    string.Format(GText.Get(396063), refreshPrice),
                    null,
                    0,
                    null,
                    0,
                    GText.Get(396065),
                    OnAcceptRefresh,
                    0,
                    GText.Get(396064),
                    TextAnchor.MiddleCenter);
                }
                else
                {
                    Singleton<GMessage>.Inst.ShowMessageBox(
                        GText.Get(396068),
                        GText.Get(396062),
                        null,
                        0,
                        null,
                        0,
                        GText.Get(396065),
                        OnAcceptRefresh,
                        0,
                        GText.Get(396064),
                        TextAnchor.MiddleCenter);
                }
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Bottom, GText.Get(396067));
            }
        }
    }

    void RefreshCallBack(bool success, EUISell[] id)
    {
        if (success)
        {
            Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(GUtil.ToByte<ERoleCount>(ERoleCount.LimitedProductRefresh), RefreshRoleCountCallBack);
        }
    }

    /// <summary>
    /// Sends the consume request; Rcv_3_15 handles the reply.
    /// </summary>
    void OnAcceptRefresh(GameObject Obj, int tagIndex)
    {
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.LimitedProductRefresh, Rcv_3_15);
    }

    /// <summary>
    /// On success, a bottom message is shown and LimitedProductSys.Refresh is called.
    /// </summary>
    void Rcv_3_15(bool success, EUISell id)
    {
        if (success)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Bottom, GText.Get(396066));
            Singleton<LimitedProductSys>.Inst.Refresh();
        }
    }

    /// <summary>
    /// Always jumps to the first unit before the cells are rebound.
    /// </summary>
    public void ScrollReFreshData()
    {
        mScrollSys.MoveToSomeOneForOneUnit(0);
        mScrollSys.RefreshData();
    }

    public void ScrollMoveToSomeOne(int someOne)
    {
        mScrollSys.MoveToSomeOneForOneUnit(someOne);
        mScrollSys.RefreshData();
    }

    /// <summary>
    /// Resizes the scroll for the current DataCount and then goes to the top; SetScrollExtend
    /// resizes without moving.
    /// </summary>
    public void RefreshScrollExtend()
    {
        mScrollSys.CommonExpand(Singleton<LimitedProductSys>.Inst.DataCount);
        ScrollMoveToSomeOne(0);
    }

    public void SetScrollExtend()
    {
        mScrollSys.CommonExpand(Singleton<LimitedProductSys>.Inst.DataCount);
    }

    void SetScroll()
    {
        SetScrollExtend();
        ScrollReFreshData();
    }

    /// <summary>
    /// Rebinds the cells from the top and asks for the refresh count again so the button sprite
    /// matches it.
    /// </summary>
    public void Refresh()
    {
        ScrollReFreshData();
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(GUtil.ToByte<ERoleCount>(ERoleCount.LimitedProductRefresh), CheckActiveRefreshRoleCountCallBack);
    }
    /// <summary>
    /// pageAy[0] selects the handler. Only LimitedProdcut is handled; other kinds leave BaseSwitch
    /// as it was before Init is called on it.
    /// </summary>
    void UISwitch(int[] pageAy)
    {
        LimitedProductSys.eLimitedKind tKind = EnumUtil.ToEnum<LimitedProductSys.eLimitedKind>(pageAy[0]);
        switch (tKind)
        {
            case LimitedProductSys.eLimitedKind.LimitedProdcut:
                BaseSwitch = GFunction.GetUnit<LimitedProudct>(ref mLimitedProudct);
                break;
        }

        BaseSwitch.Init();
        SetScroll();
        SetShowControl();
        // Dragging is enabled only when there are more entries than UNIT_MAX.
        mScrollRect.enabled = Singleton<LimitedProductSys>.Inst.DataCount > Singleton<LimitedProductSys>.Inst.UNIT_MAX;
    }

    protected override void OnLoadComplete()
    {
        mScrollSys.Init();
        InitBtnRefreshProduct();
    }

    protected override void OnShow(int[] pageAy)
    {
        UISwitch(pageAy);
        // The count is requested on every show so the refresh button sprite matches the current
        // remaining count.
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(GUtil.ToByte<ERoleCount>(ERoleCount.LimitedProductRefresh), CheckActiveRefreshRoleCountCallBack);
    }

    public override string ResName
    {
        get { return base.name; }
    }
}
