#define LARGEST_SCALE
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI095_ConsumerRank : BaseUGUI
{
    //////////////////
    //顯示物件
    /// <summary>排行榜_Obj</summary>
    public GameObject m_RankObj;
    /// <summary>獎勵榜_Obj</summary>
    public GameObject m_RewardObj;
    /// <summary>說明大綱_Obj</summary>
    public GameObject m_DescriptionHintObj;
    /// <summary>金鑰晶持有_Text</summary>
    public Text m_GoldMoney;

    //////////////////
    //倒數時間
    /// <summary> 活動剩餘時間 </summary>
    public Text m_LastTimeText;
    /// <summary>重置倒數</summary>
    public Text m_ReTime;

    //////////////////
    //排行榜

    //尚無排行
    public GameObject[] m_NoRank;

    /// <summary>排行數值資料</summary>
    public ConsumerRankUnit m_MyRankData;
    /// <summary>我的名次_Text</summary>
    public Text m_MyRank;
    /// <summary>我的分數_Text</summary>
    public Text m_MyScore;

    //////////////////
    //獎勵衡量bar

    /// <summary>獎勵指示條_矩型</summary>
    public RectTransform m_RewardBarRT;
    /// <summary>獎勵指示條_滑塊</summary>
    public Slider m_RewardBarSlide;
    /// <summary>獎勵榜_獎勵箱群_Obj</summary>
    public GameObject m_RewardBoxObj;

    //////////////////
    //顯示內容物
    public byte m_LastShowCount = 0;    //最多顯示幾個

    //////////////////
    //模型

    /// <summary>排名No.1商品-模型_Obj</summary>
    public GameObject m_Model;
    /// <summary>排名No.1商品-模型_model位置</summary>
    public Transform m_3DModel;
    /// <summary>排名No.1商品-模型_模型名稱_Text</summary>
    public Text m_ModelNameText;
    /// <summary>排名No.1商品-模型_稀有度_Image</summary>
    public Image m_WarStar;
    /// <summary>排名No.1商品-模型_SSS_Image</summary>
    public Image m_WarSSS;
    sSimpleAppearanceData m_SimpleAp = new sSimpleAppearanceData();
    Appearance m_wap;
    sWarriorType m_warType;

    //////////////////
    //道具

    /// <summary>排名No.1商品-道具_Obj</summary>
    public GameObject m_Item;
    /// <summary>排名No.1商品-道具_外框</summary>
    public Image m_ItemFrame;
    /// <summary>排名No.1商品-道具_道具圖示</summary>
    public Image m_ItemImg;
    /// <summary>排名No.1商品-道具_道具名稱_Text</summary>
    public Text m_ItemNameText;
    /// <summary>排名No.1商品-道具_道具獲得數量_Text</summary>
    public Text m_ItemNumText;
    sItemType m_ItemData;
    /// <summary>獎勵大獎內容資料</summary>
    sPrizeType m_PrizeData;

    /// <summary>獎勵_區間_Text[]</summary>
    public Text[] m_RewardTextAy;
    /// <summary>獎勵_排名_個人bar</summary>
    public ConsumerRankRewardUint m_RewardRankBar;
    /// <summary>獎勵_自身排名_Text</summary>
    public Text m_RewardSelfRank;

    /// <summary>開放結束時間</summary>
    DateTime m_EndTime;

    //////////////////
    //價格

    /// <summary>1抽_價格_Text</summary>
    public Text m_LabBuyPrice_One;
    /// <summary>10抽_價格_Text</summary>
    public Text m_LabBuyPrice_Ten;

    /// <summary> 排行文案 內容 </summary>
    public Text Text_Description;

    /// <summary> 排行文案 標題 </summary>
    public Text Text_DescriptionTitle;


    //////////////////
    //Scroll做出來的東西們

    /// <summary> 排行榜 </summary>
    public InfiniteScrollSys m_ScrollRankSys;

    /// <summary> 十名排行 </summary>
    public InfiniteScrollSys m_ScrollTenRankSys;

    /// <summary> 階段箱 </summary>
    public InfiniteScrollSys m_ScrollStageBoxSys;

    /// <summary> 獎勵頁 </summary>
    public InfiniteScrollSys m_ScrollRankRewardSys;

    private sPrizeType GetPrizeData
    {
        get
        {
            if (m_PrizeData.ID == 0)
            {
                var actId = ConsumerRankSys.Inst.GetNo1RewardID();
                m_PrizeData = Singleton<GData>.Inst.GetPrize(actId);
            }
            return m_PrizeData;
        }
    }
    sItemType GetItemData
    {
        get
        {
            if (m_ItemData.ID == 0)
            {
                m_ItemData = Singleton<GData>.Inst.GetItemType(GetPrizeData.Reward[0].ItemID);
            }
            return m_ItemData;
        }
    }
    sWarriorType GetWarType
    {
        get
        {
            if (m_warType.ID == 0)
            {
                m_warType = Singleton<GData>.Inst.GetWarriorData((ushort)GetPrizeData.Reward[0].Num);
            }
            return m_warType;
        }
    }
    void Update()
    {
        if (ConsumerRankSys.Inst.IsActOpen())
        {
            SetLastText();
        }
    }
    public override string ResName
    {
        get
        {
            return "UI095";
        }
    }
    protected override void OnLoadComplete()
    {
        GSocket.SendMsg(15, 45, true);
        SetUIConsumerInfo();
        SetDescriptionText();
    }
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            UIInit();
            SetMoney();
            TenRankSet();
            CheckRank();
            SetMyRank();
            SetStageBoxUI();
            ShowNo1RewardMod();
            ShowRewardText();
            D.log("OnShow is true");
        }
        else
        {
            D.log("OnShow is false");
        }
    }

    void UIInit()
    {
        m_RankObj.SetActive(false);
        m_RewardObj.SetActive(false);
    }

    public void SetMoney()
    {
        m_GoldMoney.text = Singleton<GPlayerData>.Inst.GoldMoney.ToString();
    }

    public void SetReTime()
    {
    }

    void ShowRewardText()
    {
        string nShowData = string.Empty;
        string nShowPrizeData = " ";
        sPrizeType pData = new sPrizeType();
        bool IsRolData = false;
        for (byte i = 0; i < m_RewardTextAy.Length; i++)
        {
            nShowData = string.Empty;
            nShowPrizeData = " ";
            nShowData = ConsumerRankSys.Inst.GetRankRangeSTR(i);
            pData = Singleton<GData>.Inst.GetPrize(ConsumerRankSys.Inst.m_ActRankData.GetPrize().InfoAy[i].PrizeID);
            IsRolData = IsRole(pData);
            if (IsRolData)
            {
                nShowPrizeData = GText.ColorText(GText.Get(Singleton<GData>.Inst.GetWarriorData((ushort)pData.Reward[0].Num).Name), GColor.GetColorLv((byte)(Singleton<GData>.Inst.GetWarriorData((ushort)pData.Reward[0].Num).Rarity + 1)));
            }
            else
            {
                nShowPrizeData = GText.Get(Singleton<GData>.Inst.GetItemType(pData.Reward[0].ItemID).Name) + "×" + pData.Reward[0].Num;
                nShowPrizeData = GText.ColorText(nShowPrizeData, GColor.GetColorLv(Singleton<GData>.Inst.GetItemType(pData.Reward[0].ItemID).ColorLv));
            }
            m_RewardTextAy[i].text = nShowData + nShowPrizeData;
        }

    }

    void SetUIConsumerInfo()
    {
        UIConsumeSys.Inst.Send_UIQuery(new EUISell[] { EUISell.ConsumerRankOne, EUISell.ConsumerRankTen }, (bool success, EUISell[] id) =>
        {
            m_LabBuyPrice_One.text = success ? UIConsumeSys.Inst.GetUIConsumerNextPrice(EUISell.ConsumerRankOne).ToString() : string.Empty;
            m_LabBuyPrice_Ten.text = success ? UIConsumeSys.Inst.GetUIConsumerNextPrice(EUISell.ConsumerRankTen).ToString() : string.Empty;
        }, false);
    }

    /// <summary>
    /// 設置滾輪UI
    /// </summary>
    /// <param name="iSys">設置哪個滾輪,設置的var</param>
    /// <param name="iMaxCount">最大顯示數量</param>
    /// <param name="iIntoIndex">進入顯示的index,預設是0,會把iIntoIndex顯示在最上面</param>
    void SetScrollUI(InfiniteScrollSys iSys, int iMaxCount, int iIntoIndex = 0)
    {
        iSys.Init();
        iSys.CommonExpand(iMaxCount);
        iSys.MoveToSomeOneForOneUnit(iIntoIndex);
        iSys.RefreshData();
    }

    /// <summary>
    /// 設置排行榜滾輪資訊
    /// </summary>
    void SetRankUI()
    {
        SetScrollUI(m_ScrollRankSys, ConsumerRankSys.Inst.m_PlayerDataList.Count, 0);
    }

    /// <summary>
    /// 十名排行的功能
    /// </summary>
    void TenRankSet()
    {
        //攏沒有十個人演算法
        int mCount = ConsumerRankSys.Inst.m_PlayerDataList.Count > 10 ? 10 : ConsumerRankSys.Inst.m_PlayerDataList.Count;
        SetScrollUI(m_ScrollTenRankSys, mCount, 0);
    }

    /// <summary>
    ///  設置 自身排名
    /// </summary>
    public void SetMyRank()
    {
        //我的名次, 分數
        if (ConsumerRankSys.Inst.m_MyRankData.Rank > 0)
        {
            m_MyRank.text = GText.Get(360145) + (ConsumerRankSys.Inst.IsInRank(ConsumerRankSys.Inst.m_MyRankData.Rank) ? ConsumerRankSys.Inst.m_MyRankData.Rank.ToString() : GText.Get(21132));
        }
        else
        {
            m_MyRank.text = GText.Get(360145) + GText.Get(21132);
        }
        m_MyScore.text = string.Format(GText.Get(360143), ConsumerRankSys.Inst.m_MyRankData.Spend);

        m_MyRankData.SetUIData(ConsumerRankSys.Inst.m_MyRankData);

        SetSelfRewardRank();
    }

    /// <summary>
    /// 檢查排行榜
    /// </summary>
    void CheckRank()
    {
        if (m_NoRank == null)
        {
            return;
        }

        bool IsActive = ConsumerRankSys.Inst.m_PlayerDataList.Count == 0;
        for (byte i = 0; i < m_NoRank.Length; i++)
        {
            m_NoRank[i].SetActive(IsActive);
        }

    }

    void ShowNo1RewardMod()
    {
        ShowModel(IsRole(GetPrizeData));
        ShowItem(!IsRole(GetPrizeData));
    }

    void ShowModel(bool IsShow = false)
    {
        if (IsShow)
        {
            CoroutineMgr.StartCoroutineEx(Create3DModel());
            m_ModelNameText.text = GText.Get(GetWarType.Name);
            m_ModelNameText.color = GColor.GetColorLv((byte)(GetWarType.Rarity + 1));
            m_WarStar.sprite = GFunction.GetRankStarIcon((byte)(GetWarType.Rarity + 1));
            m_WarSSS.sprite = GFunction.GetLvRankIcon(GetWarType.Rank);
        }
        m_Model.SetActive(IsShow);
    }
    void ShowItem(bool IsShow = false)
    {
        if (IsShow)
        {
            m_ItemFrame.sprite = GFunction.GetColorLvIcon(GetItemData.ColorLv);
            m_ItemImg.sprite = GFunction.GetItemIcon(GetItemData.ID);
            m_ItemNameText.text = GText.Get(GetItemData.Name);
            m_ItemNameText.color = GColor.GetColorLv(GetItemData.ColorLv);
            m_ItemNumText.text = GetPrizeData.Reward[0].Num.ToString();
        }
        m_Item.SetActive(IsShow);
    }

    IEnumerator Create3DModel()
    {
        m_SimpleAp = Singleton<GData>.Inst.GetSimpleAppearanceData(GetWarType.EvoModule[0]);
        m_wap = new Appearance(0, GetWarType.Skeleton, m_SimpleAp);
        yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(3, m_3DModel, m_wap, LoadEnd));
    }


    private void LoadEnd(int i, GameObject obj)
    {
        obj.transform.localPosition = new Vector3(0, -135f, -200);
        obj.transform.localScale = Vector3.one * 60;
        obj.transform.localRotation = Quaternion.Euler(new Vector3(15, 180, 0));

        RawImage ri = obj.transform.parent.GetComponent<RawImage>();
        if (ri)
        {
            ri.enabled = false;
        }

        ModelController mc = obj.GetComponent<ModelController>();
    }

    bool IsRole(sPrizeType _PrizeData)
    {
        if (_PrizeData.Reward[0].ItemID == 15)
        {
            return true;
        }
        return false;
    }

    void SetBoxUI()
    {
        int mIndex = (ConsumerRankSys.Inst.GetStageIndex() >= 0 ? ConsumerRankSys.Inst.GetStageIndex() : ConsumerRankSys.Inst.GetNowStageIndex());
        mIndex = (mIndex + m_LastShowCount >= ConsumerRankSys.Inst.GetStageRewardCount() ? ConsumerRankSys.Inst.GetStageRewardCount() - m_LastShowCount : mIndex);
        SetScrollUI(m_ScrollStageBoxSys, ConsumerRankSys.Inst.GetStageRewardCount(), mIndex);
    }

    /// <summary>設置階段箱</summary>
    public void SetStageBoxUI()
    {
        //顯示獎勵選單
        SetBoxUI();
        //設置獎勵Bar
        SetRewardBar();
    }

    void SetRewardBar()
    {
        if (m_RewardBarRT == null || m_RewardBarSlide == null)
        {
            return;
        }
        m_RewardBarRT.sizeDelta = new Vector2((ConsumerRankSys.Inst.GetBarLeght() - m_RewardBarRT.anchoredPosition.x), m_RewardBarRT.sizeDelta.y);
        m_RewardBarSlide.value = ConsumerRankSys.Inst.GetBarFolat();
    }

    bool GetAllBoxOBjSW()
    {
        if (m_RewardObj.activeSelf)
        {
            return false;
        }
        if (m_RankObj.activeSelf)
        {
            return false;
        }
        return true;
    }

    /// <summary>設置獎勵資訊</summary>
    void SetRankRewardUI()
    {
        SetScrollUI(m_ScrollRankRewardSys, ConsumerRankSys.Inst.GetRankRewardCount(), 0);
    }

    void SetSelfRewardRank()
    {
        string nRankText = string.Empty;

        m_RewardRankBar.UpdateSelfUnit();

        nRankText = ConsumerRankSys.Inst.IsInRank(ConsumerRankSys.Inst.m_MyRankData.Rank) ? ConsumerRankSys.Inst.m_MyRankData.Rank.ToString() : GText.Get(21132);
        m_RewardSelfRank.text = string.Format(GText.Get(99258), nRankText);  //我的獎勵
    }


    /// <summary>設置結束時間</summary>
    public void SetActEndTime(DateTime iTime)
    {
        m_EndTime = iTime;
    }

    void SetLastText()
    {
        string nRealTimeText = string.Empty;

        if (m_EndTime.Ticks == 0)
        {
            nRealTimeText = "#非活動時間";
        }
        else
        {
            TimeSpan mTS = m_EndTime - Singleton<GData>.Inst.mServerDateTime;
            nRealTimeText = string.Format(GText.Get(360140), mTS.Days, mTS.Hours, mTS.Minutes, mTS.Seconds);
        }
        m_LastTimeText.text = nRealTimeText;
    }

    /// <summary>啟用大綱說明大綱</summary>
    void SetDescription(bool open)
    {
        m_DescriptionHintObj.SetActive(open);
    }

    /// <summary>設定排行文案內容</summary>
    void SetDescriptionText()
    {
        Text_DescriptionTitle.text = GText.Get(360174);
        Text_Description.text = GText.Get(360175);
    }

    /// <summary>点击购买价格_1</summary>
    public void Click_BuyOne()
    {
        UIConsumeSys.Inst.Send_UIQuery(EUISell.ConsumerRankOne, PriceFinishBack, true, 0);
        D.log("Click_BuyOne");
    }

    /// <summary>点击购买价格_10</summary>
    public void Click_BuyTen()
    {
        UIConsumeSys.Inst.Send_UIQuery(EUISell.ConsumerRankTen, PriceFinishBack, true, 0);
        D.log("Click_BuyTen");
    }

    void PriceFinishBack(bool success, EUISell[] id)
    {
        for (byte i = 0; i < id.Length && success; i++)
        {
            ConsumerRankSys.Inst.SendSellBuyBox(id[i]);
        }
        D.log("PriceBack");
    }

    /// <summary> 点类型项 </summary>
    public void Click_StageReward(int Index)
    {
        D.log("Click_StageReward : " + Index);
    }
    #region 寶箱
    /// <summary>點選_關閉視窗鈕</summary>
    public void Click_Close()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
        D.log("Click_Close");
    }
    /// <summary>點選_檢查排行榜</summary>
    public void Click_CheckRanks()
    {
        m_RankObj.SetActive(true);
        SetRankUI();
        m_RewardBoxObj.SetActive(GetAllBoxOBjSW());
        D.log("Click_CheckRanks");
    }
    public void Click_CloseCheckRanks()
    {
        m_RankObj.SetActive(false);
        m_RewardBoxObj.SetActive(GetAllBoxOBjSW());
        D.log("Click_CloseCheckRanks");
    }
    /// <summary>點選_檢查獎勵</summary>
    public void Click_CheckReward()
    {
        m_RewardObj.SetActive(true);
        SetRankRewardUI();
        m_RewardBoxObj.SetActive(GetAllBoxOBjSW());
        D.log("Click_CheckReward");
    }
    public void Click_CloseCheckReward()
    {
        m_RewardObj.SetActive(false);
        m_RewardBoxObj.SetActive(GetAllBoxOBjSW());
        D.log("Click_CloseCheckReward");
    }
    #endregion
    #region 不寶箱
    /// <summary>點選_購買</summary>
    public void Click_RealMoney()
    {
        PurchaseSys.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
        D.log("Click_RealMoney");
    }

    /// <summary>點選_第一名獎勵</summary>
    public void Click_FirstRward()
    {
        if (!IsRole(m_PrizeData))
        {
            GFunction.ItemHint(m_ItemData.ID);
        }
        D.log("Click_FirstRward");
    }
    /// <summary>點選_第一名獎勵</summary>
    public void Click_OpenRoleUI()
    {
        if (GetWarType.ID != 0)
        {
            WarriorSys.Inst.OpenSimpleRoleUI(GetWarType.ID, null);
        }
        D.log("Click_OpenRoleUI");
    }
    #endregion

    /// <summary> 點擊 查看獎勵項目內容 </summary>
    public void Click_WatchPrize()
    {
#if LARGEST_SCALE
        //開啟武將詳細資料模組
        WarriorGroupInfoSys.Inst.ShowWarriorInfo(0, 0, 100, (ushort)ConsumerRankSys.Inst.SellPrize);
#endif
    }
    /// <summary> 點選 打開大綱說明的Hint </summary>
    public void Click_OpenDescriptionHint()
    {
        ShowModel(false);
        SetDescription(true);
    }
    /// <summary> 點選 關閉大綱說明的Hint </summary>
    public void Click_CloseDescriptionHit()
    {
        SetDescription(false);
        ShowModel(IsRole(GetPrizeData));
    }
}
