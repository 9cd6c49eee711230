/*
 * Builds the extra first-purchase offer page from PurchaseSys.FirstpurchaseData. Each time the
 * page is shown, PurchaseSys.InitData runs and then SetUIData loads the textures, the character
 * name, the rarity stars and one prize row per offer. SetRewardData must fill the shared
 * PurchaseSys.RewardInfoList before SetPrizeAy reads it, because rows and reward lists are matched
 * by index. A buy click asks ActiveSys to update the activity, then calls
 * CashFlowManager.BuyProduct when PurchaseActFlag is set and shows an error message otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


//[UI077_FirstPurchase]
//買物內頁的額外介面

public class UI077_FirstPurchase : BaseUGUI
{

    //隱藏ICON 用的
    bool mIconInit;


    /// <summary>
    /// Built with the field-initializing constructor, so every reference starts as null until
    /// serialized values fill it.
    /// </summary>
    [SerializeField]
    sFirstPurchaseUI mFirstPurchaseUI = new sFirstPurchaseUI(false);

    //---------------

    //資訊
    private void SetUIData()
    {
        // Every widget below is filled from this one data snapshot. The character group is hidden
        // when the image name is "T_008".
        PurchaseSys.sFirstPurchaseData Data = Singleton<PurchaseSys>.Inst.FirstpurchaseData;

        //立繪
        TextureManager.Load(Data.RawImageName, mFirstPurchaseUI.CharacterImage);

        //背景星星背板
        TextureManager.Load("T_002", mFirstPurchaseUI.SpotLightBGImage);

        //BGIcon
        TextureManager.Load("T_015", mFirstPurchaseUI.BGImage);

        //Prize 組
        SetRewardData(Data.FirstPurchaseAy);

        //立繪&名稱&星級
        mFirstPurchaseUI.CharacterGroup.SetActive(Data.RawImageName != "T_008");
        // The warrior record for WarriorIdx supplies the name text, the name colour from its
        // Rarity, and the star count.
        mFirstPurchaseUI.Title.text = Data.Title;
        mFirstPurchaseUI.CharacterName.text = GText.Get(Singleton<GData>.Inst.GetWarriorData(Data.WarriorIdx).Name);
        mFirstPurchaseUI.CharacterName.color = GFunction.GetWarColorLv(Singleton<GData>.Inst.GetWarriorData(Data.WarriorIdx).Rarity);
        // Runs after SetRewardData, because SetPrizeAy indexes RewardInfoList by offer position.
        SetPrizeAy(Data);
        SetStartGrade(Singleton<GData>.Inst.GetWarriorData(Data.WarriorIdx).Rarity);

        //說明
        mFirstPurchaseUI.HintGroup.SetActive(Singleton<PurchaseSys>.Inst.IsFirstPurchase);
    }

    //RewardData 組成
    private void SetRewardData(PurchaseSys.sFirstPurchase[] FirstPurchaseAy)
    {
        // The list is cleared so that repeated refreshes rebuild it instead of appending
        // duplicates. Entry i holds the rewards for offer i.
        Singleton<PurchaseSys>.Inst.RewardInfoList.Clear();

        for (int i = 0; i < FirstPurchaseAy.Length; i++)
        {
            sPrizeReward[] reward = Singleton<GData>.Inst.GetPrize(FirstPurchaseAy[i].PrizeID).Reward;
            Singleton<PurchaseSys>.Inst.RewardInfoList.Add(ItemIconManager.GetRewardDataNoSort(reward));
        }
    }

    //星星
    private void SetStartGrade(byte raity)
    {
        //清除
        for (int j = 0; j < mFirstPurchaseUI.StartGradeAy.Length; j++)
            mFirstPurchaseUI.StartGradeAy[j].SetActive(false);

        // Rarity is zero-based, so one extra star is lit. Rarity 2 lights stars 0, 1 and 2.
        raity++;


        for (int j = 0; j < raity; j++)
            mFirstPurchaseUI.StartGradeAy[j].SetActive(true);

    }

    //獎勵組
    private void SetPrizeAy(PurchaseSys.sFirstPurchaseData data)
    {
        // All rows are hidden first, so rows beyond the current offer count stay hidden.
        // FirstPurchaseAy must not be longer than PrizeUnitAy.
        for (int i = 0; i < mFirstPurchaseUI.PrizeUnitAy.Length; i++)
            mFirstPurchaseUI.PrizeUnitAy[i].Self.SetActive(false);

        //填入
        for (int i = 0; i < data.FirstPurchaseAy.Length; i++)
        {
            mFirstPurchaseUI.PrizeUnitAy[i].Self.SetActive(true);
            mFirstPurchaseUI.PrizeUnitAy[i].Info.text = data.FirstPurchaseAy[i].Info;

            // Each row's buy button is bound to that offer's product Idx.
            SetBuyBtn(ref mFirstPurchaseUI.PrizeUnitAy[i].Btn, data.FirstPurchaseAy[i].Idx);
            SetPrizeIcon(ref mFirstPurchaseUI.PrizeUnitAy[i].PrizeIconAy, Singleton<PurchaseSys>.Inst.RewardInfoList[i]);

            //SpecialTag
            for (int j = 0; j < mFirstPurchaseUI.PrizeUnitAy[i].ComplexSelectAy.Length; j++)
            {
                // Tag j is shown when GUtil.Have finds the enum value 2^j in ComplexSelect, so
                // tags 0, 1 and 2 test 1, 2 and 4.
                mFirstPurchaseUI.PrizeUnitAy[i].ComplexSelectAy[j]
                .SetActive(GUtil.Have(data.FirstPurchaseAy[i].ComplexSelect, EnumUtil.ToEnum<eComplexSelect>(GUtil.ToInt(Math.Pow(2, j)))));
            }
        }
    }


    /// <summary>
    /// Because of the Conditional attribute, calls to this method are compiled in only when the
    /// Friday symbol is defined. The mIconInit guard limits the work to the first call.
    /// </summary>
    [System.Diagnostics.Conditional("Friday")]
    //隱藏ICON
    private void SetFirdayIcon(PurchaseSys.sFirstPurchaseData data)
    {

        if (!mIconInit)
        {
            for (int i = 0; i < data.FirstPurchaseAy.Length; i++)
                for (int j = 0; j < mFirstPurchaseUI.PrizeUnitAy[i].ComplexSelectAy.Length; j++)
                    SetPic(ref mFirstPurchaseUI.PrizeUnitAy[i].ComplexSelectAy[j], j + 1);

            mIconInit = true;
        }
    }

    private void SetPic(ref GameObject obj, int index)
    {
        // The child name is built from index, so index 1 looks for "S01".
        GameObject PicName = GameObjectUtil.FindChildGameObjectByName(obj, string.Format("S0{0}", index));
        Image Pic = PicName.GetComponent<Image>();
    }

    private void SetBuyBtn(ref Button btn, ushort Idx)
    {
        btn.onClick.RemoveAllListeners();
        // Each click first requests an activity update and then checks the current
        // PurchaseActFlag.
        btn.onClick.AddListener(
            () =>
            {
                //重新向Server取得BuyFlag
                InitActData();

                //判斷
                if (Singleton<PurchaseSys>.Inst.PurchaseActFlag)
                    Singleton<CashFlowManager>.Inst.BuyProduct(Idx);
                else
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.LightMessage, GText.Get(eText.System_Error_7));
            }
        );
    }

    /// <summary>
    /// GetFirstPurchaseData is passed as the callback that receives the result of the activity
    /// update.
    /// </summary>
    private void InitActData()
    {
        Singleton<ActiveSys>.Inst.Send_UpdateActive(Singleton<PurchaseSys>.Inst.ActID, GetFirstPurchaseData);
    }

    private void GetFirstPurchaseData(bool success, ActivePackage activePackage)
    {
        if (success)
        {
            // The flag is updated only on success. A failed request leaves the previous value.
            Singleton<PurchaseSys>.Inst.PurchaseActFlag = activePackage.CanPlay();
            D.log("GetFirstPurchaseData : " + Singleton<PurchaseSys>.Inst.PurchaseActFlag);
        }
    }


    private void SetPrizeIcon(ref sItemIcon[] prizeIconAy, RewardSys.sRewardInfo[] rewardInfo)
    {

        RewardSys.sRewardInfo reward = new RewardSys.sRewardInfo();

        for (int i = 0; i < prizeIconAy.Length; i++)
        {
            // CheckIndex copies entry i into reward when i is in range. Icon slots beyond the
            // reward count are closed.
            if (GUtil.CheckIndex(rewardInfo, i, ref reward))
            {
                ItemIconManager.ProcessReward(ref prizeIconAy[i], reward);
                SetIconBtnClick(ref prizeIconAy[i].Button, reward);
            }
            else
            {
                ItemIconManager.ProcessClose(ref prizeIconAy[i]);
            }
        }
    }

    private void SetIconBtnClick(ref Button Btn, RewardSys.sRewardInfo rewardInfo)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(
            () =>
            {
                // A warrior reward opens the simple role view, and any other reward shows the item
                // hint for its ID.
                if (rewardInfo.IsWarrior)
                    Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(rewardInfo.ID);
                else
                    GFunction.ItemHint(rewardInfo.ID);
            }
        );
    }

    //---------------

    public void RefreshUI()
    {
        SetUIData();
    }

    /// <summary>
    /// Returns to the UI that was open before this one.
    /// </summary>
    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void OtherPurchase()
    {
        Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }

    public void WarriorSimpleView()
    {
        Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(Singleton<PurchaseSys>.Inst.FirstpurchaseData.WarriorIdx);
    }

    /// <summary>
    /// Data is re-initialized and redrawn each time the page becomes visible. Nothing happens when
    /// it is hidden.
    /// </summary>
    protected override void OnShow(bool isShow)
    {

        if (isShow)
        {
            Singleton<PurchaseSys>.Inst.InitData();
            SetUIData();
        }
    }

    public override string ResName
    {
        get { return name; }
    }

    #region Struct
    [Serializable]
    private struct sPrizeUnit
    {
        public GameObject Self;
        public Button Btn;
        public Text BtnName;
        public Text Info;
        public sItemIcon[] PrizeIconAy;
        public GameObject[] ComplexSelectAy;

        public sPrizeUnit(bool FLag)
        {
            Self = null;
            Btn = null;
            BtnName = null;
            Info = null;
            PrizeIconAy = null;
            ComplexSelectAy = null;
        }
    }

    [Serializable]
    private struct sFirstPurchaseUI
    {
        public Text Title;
        public Text CharacterName;
        public RawImage SpotLightBGImage;
        public RawImage CharacterImage;
        public RawImage BGImage;
        public GameObject CharacterGroup;
        public GameObject HintGroup;
        public GameObject[] StartGradeAy;
        public sPrizeUnit[] PrizeUnitAy;

        public sFirstPurchaseUI(bool Flag)
        {
            Title = null;
            CharacterName = null;
            SpotLightBGImage = null;
            CharacterImage = null;
            BGImage = null;
            CharacterGroup = null;
            HintGroup = null;
            StartGradeAy = null;
            PrizeUnitAy = null;
        }
    }
    #endregion
}
