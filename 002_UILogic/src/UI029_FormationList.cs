/*
 * Shows the player's formations as a grid of four per row, with a detail panel for the chosen
 * entry, and confirms the choice in one of three modes. OnShow takes the start index and mode from
 * the page array, fills the panel and sizes the scroll list. The scroll system calls SetData for
 * each visible cell. A cell click goes through FormationSys; DoClickForIcon then refreshes the
 * panel and grid. DoClickEnter dispatches on State: equip the formation, level it up, or hand its
 * bag index back to UI031. mNowChooseIdx is a list position, not a bag index, and is converted
 * through GetFormationList when needed.
 */
using _UILogic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Text;

public class UI029_FormationList : BaseUGUI
{
    /// <summary>
    /// The numeric order matters: OnShow converts pageAy[1] into this enum, so 0 is Set, 1 is LvUp
    /// and 2 is Express.
    /// </summary>
    public enum UIState
    {
        Set,
        LvUp,
        Express
    }
    private UIState mUIState = UIState.Set;
    public UI029_FormationList.UIState State
    {
        get
        {
            return mUIState;
        }
        set
        {
            mUIState = value;
        }
    }

    public override string ResName
    {
        get
        {
            return "UI029";
        }
    }

    public Image mIconSpr;
    public Text mNameText;
    public Text mLvText;
    public Text mAptText;
    public Image mAptBack;
    public Image IconBlock;
    public Text mInfoText;
    public Text mExpText;
    public Image mExpBar;

    #region 編輯下的設定值
    // UI029 戦績編成の編集
    public void CloseUI()
    {
        // After closing, the caller screen is refreshed in Express and Set modes; LvUp mode
        // refreshes nothing here.
        MonoSingleton<UGUIManager>.Inst.CloseUI(UIName.UI029_FORMATION_LIST);

        if (mUIState == UIState.Express)
        {
            var ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UIName.UI031_FORMATION_EXPRESS) as UI031_FormationExpress;
            if (ui != null)
            {
                ui.RefeashFormationList();
            }
        }
        else if (mUIState == UIState.Set)
        {
            var ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UIName.UI013_FORMATION) as UI013_Formation;
            if (ui != null)
            {
                ui.UpdateUI();
            }

        }
    }

    /// <summary>
    /// Fills the detail panel for list position index and stores it as the current choice, which
    /// SetData uses for its highlight.
    /// </summary>
    public void UpdateFormationInfo(int index)
    {
        mNowChooseIdx = index;
        var unit = Singleton<FormationSys>.Inst.GetFormationList(index);
        sItemType nowItemType = Singleton<GData>.Inst.GetItemType(unit.Item.ID);

        var senseiData = Singleton<GData>.Inst.GetFormationData((byte)nowItemType.SetOfEquip);

        this.mNameText.text = GText.Get(senseiData.NameStr);
        this.mIconSpr.sprite = GFunction.GetFormationIcon(senseiData.IconNo);

        this.mLvText.text = string.Format(GText.Get(20008), unit.Item.GrowLv + 1);
        this.mAptText.text = GFunction.GetFormationAptStr2((byte)unit.Item.AttrAy[0]);
        this.mAptBack.color = GColor.GetColorLv((byte)(unit.Item.AttrAy[0] + 1));

        // GrowLv is zero-based and 4 is the cap, so only levels below it have a next-level
        // experience target; at the cap the bar is emptied and a fixed text replaces the numbers.
        if (unit.Item.GrowLv < 4)
        {
            mExpText.text = string.Format(GText.Get(20146), unit.Item.AttrAy[1], GetFormationExpBase(unit.Item.GrowLv + 1, nowItemType.ColorLv));
            mExpBar.fillAmount = (float)unit.Item.AttrAy[1] / (float)GetFormationExpBase(unit.Item.GrowLv + 1, nowItemType.ColorLv);
        }
        else
        {
            mExpText.text = GText.Get(230940);
            mExpBar.fillAmount = 0f;
        }
        this.IconBlock.sprite = GFunction.GetColorLvIcon(nowItemType.ColorLv);


        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Length = 0;
        string effect = string.Empty;
        string effectNum = string.Empty;
        string strTmp = string.Empty;


        // Builds one line per effect, skipping entries whose ValueKind is 0. Each line shows the
        // current value and, in brackets, the value at the next level.
        for (int i = 0; i < senseiData.EffectAy.Length; i++)
        {
            if (senseiData.EffectAy[i].ValueKind == 0)
                continue;
            Color color1, color2;
            // Effects up to the item's rank (AttrAy[0]) count as unlocked and get the active
            // colors; later ones are greyed out.
            if (i <= unit.Item.AttrAy[0])
            {
                color1 = GColor.Game_Color_11;
                color2 = GColor.PureGreen;
            }
            else
            {
                color1 = GColor.Game_Color_93;
                color2 = GColor.Game_Color_93;
            }
            effect = string.Empty;
            effect = GText.ColorText(GetKindStr(senseiData.EffectAy[i].TargetKind) + GFunction.ItemEffect(senseiData.EffectAy[i].ValueKind), color1);
            // Value kinds from 29 up are stored in tenths and shown as percentages. Example:
            // BaseValue 50, UpValue 20, GrowLv 1 gives floor(5 + 2) = 7, shown as "+7%", and next
            // level (50 + 40) / 10 = 9, shown as "(9%)".
            if (senseiData.EffectAy[i].ValueKind >= 29)
            {
                effectNum = GText.ColorText("+" + (Mathf.FloorToInt(senseiData.EffectAy[i].BaseValue / 10f + senseiData.EffectAy[i].UpValue / 10f * unit.Item.GrowLv)).ToString() + "%", color1) + GText.ColorText("(" + Mathf.FloorToInt((senseiData.EffectAy[i].BaseValue + senseiData.EffectAy[i].UpValue * (unit.Item.GrowLv + 1)) / 10f) + "%)\n", color2);
            }
            else
            {
                effectNum = GText.ColorText("+" + (senseiData.EffectAy[i].BaseValue + senseiData.EffectAy[i].UpValue * unit.Item.GrowLv).ToString(), color1) + GText.ColorText("(" + (senseiData.EffectAy[i].BaseValue + senseiData.EffectAy[i].UpValue * (unit.Item.GrowLv + 1)) + ")\n", color2);
            }
            strTmp = effect + effectNum;
            stringBuilder.Append(strTmp);
        }
        mInfoText.text = stringBuilder.ToString();
    }

    public string GetKindStr(byte kind)
    {
        // Target-kind text ids start at 69800, so kind 3 reads text 69803.
        uint _key = 69800u + kind;

        return GText.Get(_key);
    }

    [SerializeField]
    InfiniteScrollSys mScrollSys;
    public int mNowChooseIdx = 0;

    /// <summary>
    /// count is the grid row and num the column (0 to 3), which gives a list position of count * 4
    /// + num; for example, row 2, column 1 is entry 9. Cells past the end of the list are hidden,
    /// which fills out a partial last row.
    /// </summary>
    public void SetData(int count, int num, ref FormationListUnit.SForUnit unit)
    {
        int dataNum = 0;
        dataNum = count * 4 + num;
        if (dataNum >= Singleton<FormationSys>.Inst.GetFormationListCount())
        {
            unit.Self.SetActive(false);
            return;
        }
        unit.Self.SetActive(true);

        var mform = Singleton<FormationSys>.Inst.GetFormationList(dataNum);
        sItemType nowItemType = Singleton<GData>.Inst.GetItemType(mform.Item.ID);
        sFormationType senseiData = Singleton<GData>.Inst.GetFormationData((byte)nowItemType.SetOfEquip);

        unit.Image.sprite = GFunction.GetFormationIcon(senseiData.IconNo);
        unit.Kind.text = GFunction.GetFormationAptStr(nowItemType.ColorLv);
        unit.Lv.text = (mform.Item.GrowLv + 1).ToString();
        unit.Back1.color = GColor.GetColorLv(nowItemType.ColorLv);
        unit.Back2.color = GColor.GetColorLv(nowItemType.ColorLv);
        unit.Back3.color = GColor.GetColorLv(nowItemType.ColorLv);
        unit.Back4.color = GColor.GetColorLv(nowItemType.ColorLv);
        unit.Self.GetComponent<Image>().sprite = GFunction.GetColorLvIcon(nowItemType.ColorLv);

        if (mNowChooseIdx == dataNum)
        {
            unit.Select.gameObject.SetActive(true);
        }
        else
        {
            unit.Select.gameObject.SetActive(false);
        }

        // NowUseIdx is compared with the bag index, not the list position, to mark the formation
        // in use.
        if (Singleton<FormationSys>.Inst.NowUseIdx == mform.BagIdx)
        {
            unit.Equip.gameObject.SetActive(true);
        }
        else
        {
            unit.Equip.gameObject.SetActive(false);
        }

        Button ClickBT = unit.Self.GetComponent<Button>();
        if (ClickBT == null)
        {
            ClickBT = unit.Self.AddComponent<Button>();
        }

        // SetData runs again on every refresh, so old listeners are removed to keep clicks from
        // stacking. The lambda captures this cell's dataNum.
        ClickBT.onClick.RemoveAllListeners();
        ClickBT.onClick.AddListener(() =>
        {
            Singleton<FormationSys>.Inst.DoClickForIcon(dataNum);
        });
    }

    /// <summary>
    /// Redraws the detail panel, then the grid, so the highlight moves to the new choice.
    /// </summary>
    public void DoClickForIcon(int dataNum)
    {
        UpdateFormationInfo(dataNum);
        mScrollSys.RefreshData();
    }

    public void DoClickEnter()
    {
        switch (State) {
            case UIState.Set:
                DoSendSetFormationUse();
                break;
            case UIState.LvUp:
                DoSetLvUp();
                break;
            case UIState.Express:
                DoSendSetFormationExpress();
                break;
        }
    }

    public void DoSendSetFormationExpress() {
        UI031_FormationExpress ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UIName.UI031_FORMATION_EXPRESS) as UI031_FormationExpress;
        ui.UI029Back(Singleton<FormationSys>.Inst.GetFormationList(mNowChooseIdx).BagIdx);
        MonoSingleton<UGUIManager>.Inst.CloseUI(UIName.UI029_FORMATION_LIST);
    }

    public void DoSendSetFormationUse()
    {
        Singleton<FormationSys>.Inst.DoSendSetFormationUse(mNowChooseIdx);

        MonoSingleton<UGUIManager>.Inst.CloseUI(UIName.UI029_FORMATION_LIST);
    }

    public void DoSetLvUp()
    {
        var unit = Singleton<FormationSys>.Inst.GetFormationList(mNowChooseIdx);
        // Level 4 is the cap; at the cap a message is shown and no request is sent.
        if (unit.Item.GrowLv == 4)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Text, GText.Get(68728));
            return;
        }

        // UI028 is told to refresh after the request goes out, and only then does this window
        // close.
        Singleton<FormationSys>.Inst.DoSetLvUp(Singleton<FormationSys>.Inst.GetFormationList(mNowChooseIdx).BagIdx);
        Singleton<FormationSys>.Inst.mOpenUIflag = true;

        var ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UIName.UI028_FORMATION_LVUP) as UI028_FormationLvUp;
        ui.UI029Back();

        MonoSingleton<UGUIManager>.Inst.CloseUI(UIName.UI029_FORMATION_LIST);
    }

    /// <summary>
    /// Both arguments are one-based, as the table is indexed from zero; callers pass GrowLv + 1 and
    /// only below the cap, so lv ranges from 1 to 4.
    /// </summary>
    private ushort GetFormationExpBase(int lv, int rank)
    {
        return GConst.FORMATION_NEED_EXP[rank - 1, lv - 1];
    }

    // Use this for initialization
    protected override void OnLoadComplete()
    {
        mScrollSys.Init();
    }
            
    protected override void OnShow(bool isShow)
    {

    }

    protected override void OnShow(int[] pageAy)
    {
        // pageAy[0] is the starting list position and pageAy[1] the mode; UI031 opens this window
        // with {0, 2}, which starts at entry 0 in Express mode.
        int useFormationId = pageAy[0];
        State = EnumUtil.ToEnum<UIState>(pageAy[1]);
        var showLen = 4;

        // Counts grid rows, rounding up: 10 formations at 4 per row gives 3 rows.
        int len = Mathf.CeilToInt(Singleton<FormationSys>.Inst.GetFormationListCount() / (float)showLen); //現有擁有數量
        UpdateFormationInfo(useFormationId);
        mScrollSys.CommonExpand(len);
        mScrollSys.MoveToSomeOneForOneUnit(0);
        mScrollSys.RefreshData();
    }        
    #endregion

}
