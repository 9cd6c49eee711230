/*
 * Drives the formation express screen. The left panel shows the formation being upgraded
 * (nowFormaIdx), and the right panel shows a material picked from UI029 (selectIdx), with its
 * success rate and cost. The scroll list draws one formation per row. Its SetData also fills the
 * left panel when it reaches the row matching nowFormaIdx, so the panel updates as a side effect
 * of RefreshData. SelectFormation locks every level-up slot on the server, and Rcv_4_52 counts the
 * replies before opening UI029 in Express mode. UI029Back receives the pick, SendUpdateBtn sends
 * the upgrade through UIConsumeSys, and Rcv_4_53 reports the result and resets the right panel.
 * Both indices are bag indices.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class UI031_FormationExpress : BaseUGUI {

    [Serializable]
    public struct ValueText {
        public Text Lv;
        public Text Par;
        public Text Attr;
    }
    public Text LFormationName;
    public Text LFormationLv;
    public Text LFormationRankName;
    public Text LFormationInfor;
    public Text LFormationExpText;
    public Image LFormationIcon;
    public Image LFormationBlock;
    public Image LFormationRank;
    public Image LFormationExpBar;

    public Text RFormationName;
    public Text RSuccessRate;
    public Text RUpdateCost;
    public Text RMaxLvText;
    public Button RUpdateBtn;

    public Text SFormtionRankText;
    public Text SFormtionLv;
    public Image[] SColor;
    public GameObject SGroup;

    public Image RFormationIcon;
    public Image RFormationBlock;
    public GameObject RGroup;

    public ValueText[] RTextBar;    

    [SerializeField]
    private InfiniteScrollSys mScrollSys;
    /// <summary>
    /// Bag index of the formation being upgraded; its row is disabled in the list, and the cost
    /// query is made for it.
    /// </summary>
    private ushort nowFormaIdx;
    /// <summary>
    /// Bag index of the picked material; 0xffff means nothing is picked.
    /// </summary>
    private ushort selectIdx;
    /// <summary>
    /// Success rates in percent. The row is the material's rank, clamped to the last row; the
    /// column is the upgraded formation's rank. For example, material rank 0 on a rank 2 formation
    /// gives 25%.
    /// </summary>
    private byte[,] UpdateRate = new byte[,]{ {100, 50, 25}, { 100, 100, 50 }, { 100, 100, 100 } };
    /// <summary>
    /// Counts LockFormation replies from the current SelectFormation call.
    /// </summary>
    private byte sokectNum;
    /// <summary>
    /// Makes mScrollSys.Init run only on the first show.
    /// </summary>
    private bool Init = true;

    // Use this for initialization
    protected override void OnShow(int[] pageAy)
    {
        
        // The list is rebuilt before the empty check; with no formations left the screen exits
        // straight back to the main UI.
        UpdateFormationList();
        if (Singleton<FormationSys>.Inst.GetFormationListCount()==0)
        {
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Text, GText.Get(69980));
            return;
        }
        if (Init)
        {
            Init = false;
            mScrollSys.Init();
        }
        Singleton<FormationSys>.Inst.SetSort();
        Singleton<FormationSys>.Inst.DoSort();

        RSuccessRate.text = string.Format("{0}%", 0);
        // After sorting, the first formation in the list becomes the default upgrade target.
        nowFormaIdx = Singleton<FormationSys>.Inst.GetFormationList(0).BagIdx;
        restSelectIcon();

        mScrollSys.CommonExpand(Singleton<FormationSys>.Inst.GetFormationListCount());
        mScrollSys.MoveToSomeOneForOneUnit(0);
        mScrollSys.RefreshData();
        ResetMoneyText();
    }

    public void ResetMoneyText()
    {
        // The cost label is updated only in the asynchronous reply; on failure a warning is logged
        // and the old price stays.
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.FormationExpress, (bool success, EUISell[] id) =>
        {
            if (!success)
            {
                D.warn("獲取介消失敗");
                return;
            }
            //reset money
            RUpdateCost.text = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.FormationExpress).ToString();

        }, true, nowFormaIdx);

    }

    /// <summary>
    /// count is a list position here, one formation per row.
    /// </summary>
    public void SetData(int count, ref FormationSingleUnit.SForUnit unit)
    {
        var mform = Singleton<FormationSys>.Inst.GetFormationList(count);
        sItemType nowItemType = Singleton<GData>.Inst.GetItemType(mform.Item.ID);
        sFormationType senseiData = Singleton<GData>.Inst.GetFormationData((byte)nowItemType.SetOfEquip);
        Color mcolor = GColor.GetColorLv((byte)(mform.Item.AttrAy[0] + 1));

        unit.Lv.text = (mform.Item.GrowLv + 1).ToString();
        unit.Kind.text = GFunction.GetFormationAptStr((byte)mform.Item.AttrAy[0]);
        unit.Block.sprite = GFunction.GetColorLvIcon(nowItemType.ColorLv);
        unit.Image.sprite = GFunction.GetFormationIcon(senseiData.IconNo);

        for (byte i = 0; i < unit.ColorGroup.Length; i++)
        {
            unit.ColorGroup[i].color = mcolor;
        }

        // The marker shows for the formation in use or for the picked material, with a different
        // text for each; the 0xffff check keeps the "nothing picked" value from matching a bag
        // index.
        if (Singleton<FormationSys>.Inst.NowUseIdx == mform.BagIdx || (selectIdx == mform.BagIdx && selectIdx != 0xffff))
        {
            Text wearingTex = unit.Equip.transform.Find("WearingText").GetComponent<Text>();
            unit.Equip.SetActive(true);
            if (Singleton<FormationSys>.Inst.NowUseIdx == mform.BagIdx)
            {
                wearingTex.text = GText.Get(69858);
            }
            else
            {
                wearingTex.text = GText.Get(69859);
            }
        }
        else
        {
            unit.Equip.SetActive(false);
        }

        // Rows other than the current target can be clicked to make themselves the target;
        // listeners are cleared first because SetData runs on every refresh.
        if (mform.BagIdx != nowFormaIdx)
        {           
            unit.Select.interactable = true;
            unit.Select.onClick.RemoveAllListeners();
            unit.Select.onClick.AddListener(() =>
            {
                ClickBtn(mform.BagIdx);
            });
        }
        else
        {
            // The target's own row cannot be clicked and instead fills the whole left panel and
            // the effect rows.
            unit.Select.interactable = false;                       

            LFormationName.text = GText.Get(senseiData.NameStr);
            LFormationLv.text = "Lv." + (mform.Item.GrowLv + 1).ToString();
            LFormationIcon.sprite = GFunction.GetFormationIcon(senseiData.IconNo);
            LFormationBlock.sprite = GFunction.GetColorLvIcon(nowItemType.ColorLv);

            LFormationRankName.text = GFunction.GetFormationAptStr2((byte)mform.Item.AttrAy[0]);
            LFormationRank.color = GColor.GetColorLv((byte)(mform.Item.AttrAy[0] + 1));

            if (mform.Item.GrowLv < 4)                     
            {
                LFormationExpText.text = mform.Item.AttrAy[1] + "/" + GetFormationExpBase(mform.Item.GrowLv + 1, nowItemType.ColorLv);

                LFormationInfor.text = GText.Get(nowItemType.ExplainNo);                
                float nowExp = mform.Item.AttrAy[1];
                float maxExp = GetFormationExpBase(mform.Item.GrowLv + 1, nowItemType.ColorLv);

                LFormationExpBar.fillAmount = nowExp / maxExp;
            }
            else
            {
                LFormationExpText.text = "MAX";
                LFormationExpBar.fillAmount = 0f;
            }

            Color mTextColor = GColor.Game_Color_1;

            // index counts only effects with a nonzero ValueKind; it is used after the loop to
            // detect the maximum rank.
            byte index = 0;
            for (int i = 0; i < senseiData.EffectAy.Length; i++)
            {

                string mEffect = string.Empty;
                string mEffectNum = string.Empty;
                string strTmp = string.Empty;
                string nextStr = string.Empty;

                // Every row is cleared before the skip check, so rows with ValueKind 0 end up
                // blank.
                RGroup.SetActive(true);
                RTextBar[i].Attr.text = string.Empty;
                RTextBar[i].Lv.text = string.Empty;
                RTextBar[i].Par.text = string.Empty;
                if (senseiData.EffectAy[i].ValueKind == 0)
                    continue;

                index++;
                mEffect = string.Empty;
                mEffect = GetKindStr(senseiData.EffectAy[i].TargetKind) + GFunction.ItemEffect(senseiData.EffectAy[i].ValueKind);

                // Same tenths-to-percent rule as UI029: BaseValue 50, UpValue 20, GrowLv 1 shows
                // "+7%" now and "+9%" at the next level.
                if (senseiData.EffectAy[i].ValueKind >= 29)
                {
                    mEffectNum = "+" + Mathf.FloorToInt(senseiData.EffectAy[i].BaseValue / 10f + senseiData.EffectAy[i].UpValue / 10f * mform.Item.GrowLv) + "%\n";
                    nextStr += "+" + Mathf.FloorToInt((senseiData.EffectAy[i].BaseValue + senseiData.EffectAy[i].UpValue * (mform.Item.GrowLv + 1)) / 10f) + "%\n";
                }
                else
                {
                    mEffectNum = "+" + (senseiData.EffectAy[i].BaseValue + senseiData.EffectAy[i].UpValue * mform.Item.GrowLv) + "\n";
                    nextStr += "+" + (senseiData.EffectAy[i].BaseValue + senseiData.EffectAy[i].UpValue * (mform.Item.GrowLv + 1)) + "\n";

                }

                strTmp += mEffect + mEffectNum;

                // Effects up to the current rank are shown as reached, and later ones as not yet
                // reached, each with its own color and label.
                if (i <= mform.Item.AttrAy[0])
                {
                    mTextColor = GColor.Game_Color_21;
                    RTextBar[i].Par.text = GText.Get(69867); 
                }
                else
                {
                    mTextColor = GColor.Game_Color_93;
                    RTextBar[i].Par.text = GText.Get(69868);
                }

                RTextBar[i].Attr.text = GText.ColorText(strTmp + nextStr, mTextColor);
                RTextBar[i].Lv.text = GText.ColorText(GText.Get((uint)(69861 + i)), mTextColor);
                RTextBar[i].Par.text = GText.ColorText(RTextBar[i].Par.text, mTextColor);
            }

            // When the rank equals the last real effect's position, for example 3 effects and
            // AttrAy[0] 2, the formation is at maximum rank: the max text shows and the material
            // panel is hidden.
            if (index - 1 == mform.Item.AttrAy[0])
            {
                RMaxLvText.text = GText.Get(69869);
                RGroup.SetActive(false);
            }
            else
            {
                RMaxLvText.text = string.Empty;
                RGroup.SetActive(true);
            }
        }
    }

    private ushort GetFormationExpBase(int lv, int rank)
    {
        return GConst.FORMATION_NEED_EXP[rank - 1, lv - 1];
    }

    public string GetKindStr(byte kind)
    {
        uint _key = 69800u + kind;

        return GText.Get(_key);
    }

    private void ClickBtn(ushort idx)
    {

        restSelectIcon();
        nowFormaIdx = idx;

        mScrollSys.RefreshData();
        ResetMoneyText();
    }

    /// <summary>
    /// Resets the reply counter, prepares the candidate list, and removes the target and the
    /// formation in use so neither can be picked as material.
    /// </summary>
    public void SelectFormation()
    {
        sokectNum = 0;
        Singleton<FormationSys>.Inst.UpdateSameFormation(Singleton<GPlayerData>.Inst.GetBagItem(nowFormaIdx).ID);
        Singleton<FormationSys>.Inst.RemovedListOne(nowFormaIdx);
        Singleton<FormationSys>.Inst.RemovedListOne(Singleton<FormationSys>.Inst.NowUseIdx);

        // Sends one LockFormation request per level-up slot, with slot numbers starting at 1;
        // Rcv_4_52 expects exactly this many replies.
        for (byte i = 0; i < GConst.Num_FormationLvUpslot; i++)
        {            
            TPacket.PushByte((byte)(i + 1));
            TPacket.PushByte(1);

            GSocket.SendMsg(eCRC.CM_FORMATION, (byte)eCmd_Formation.LockFormation, true);
        }
        
    }

    /// <summary>
    /// An Idx of 0xff carries no formation to remove. Only when all slot replies have arrived does
    /// it open UI029 with {0, 2}, which means entry 0 in Express mode, or show a message if no
    /// candidates remain.
    /// </summary>
    public void Rcv_4_52(ushort Idx)
    {
        sokectNum++;

        if (Idx != 0xff)
        {
            Singleton<FormationSys>.Inst.RemovedListOne(Idx);
        }

        if (sokectNum == GConst.Num_FormationLvUpslot)
        {
            if (Singleton<FormationSys>.Inst.GetFormationListCount() == 0)
            {
                RefeashFormationList();
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Text, GText.Get(69878));
            }
            else
            {
                MonoSingleton<UGUIManager>.Inst.OpenUI(UIName.UI029_FORMATION_LIST, new int[] { 0, 2 });
            }
        }
    }

    public void UI029Back(int idx)
    {
        UpdateFormationList();

        // idx arrives as a bag index from UI029 and becomes the material; this also enables the
        // update button.
        selectIdx = (ushort)idx;
        sSaveItem mSaveItem = Singleton<GPlayerData>.Inst.GetBagItem((ushort)idx);
        sItemType mItemType = Singleton<GData>.Inst.GetItemType(mSaveItem.ID);
        sFormationType mSenseiData = Singleton<GData>.Inst.GetFormationData((byte)mItemType.SetOfEquip);

        RFormationIcon.rectTransform.sizeDelta = new Vector2(64, 64);
        RFormationIcon.sprite = GFunction.GetFormationIcon(mSenseiData.IconNo);
        RFormationName.text = GText.ColorText(GText.Get(mSenseiData.NameStr), GColor.GetColorLv(GFunction.GetItemColor(mSaveItem.ID)));
        RFormationBlock.sprite = GFunction.GetColorLvIcon(mItemType.ColorLv);

        SGroup.SetActive(true);
        Color mcolor = GColor.GetColorLv((byte)(mSaveItem.AttrAy[0]));

        SFormtionLv.text = (mSaveItem.GrowLv + 1).ToString();
        SFormtionRankText.text = GFunction.GetFormationAptStr((byte)mSaveItem.AttrAy[0]);

        sSaveItem nowItem = Singleton<GPlayerData>.Inst.GetBagItem(nowFormaIdx);
        ushort tmp = mSaveItem.AttrAy[0];
        // Material ranks above the last table row are clamped to that row, so rank 5 uses row 2.
        if (tmp >= UpdateRate.GetLength(0))
        {
            tmp = (ushort)(UpdateRate.GetLength(0) - 1);
        }
        RSuccessRate.text = UpdateRate[tmp, nowItem.AttrAy[0]].ToString() + "%";
        for (int i = 0; i < SColor.Length; i++)
        {
            SColor[i].color = mcolor;
        }

        RUpdateBtn.interactable = true;
        RUpdateBtn.gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");

        RefeashFormationList();
        mScrollSys.CommonExpand(Singleton<FormationSys>.Inst.GetFormationListCount());
        mScrollSys.RefreshData();

    }

    void restSelectIcon()
    {

        RSuccessRate.text = string.Format("{0}%", 0);
        SGroup.SetActive(false);
        // Clearing selectIdx to 0xffff also clears the material marker on the next refresh and
        // disables the update button.
        selectIdx = 0xffff;
        RFormationName.text = GText.Get(20271);
        RFormationIcon.rectTransform.sizeDelta = new Vector2(48, 48);
        RFormationIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk036");
        RFormationBlock.sprite = GFunction.GetColorLvIcon(0);
        RUpdateBtn.interactable = false;
        RUpdateBtn.gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
    }

    public void SendUpdateBtn()
    {
        // The packet carries the target bag index and then the material bag index as words. It is
        // copied to the temp buffer before UIConsumeSys sends it with the consume request.
        TPacket.PushWord(nowFormaIdx);
        TPacket.PushWord(selectIdx);
        TPacket.SendBufToTemp();
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.FormationExpress, TPacket.TempBuf, RcvSell_106, nowFormaIdx);
    }

    void RcvSell_106(bool success, EUISell id)
    {
        if (success)
        {
            D.log("成功");
        }
    }

    /// <summary>
    /// Looks up the target by bag index, since sorting may have changed its list position. Result 1
    /// is success and 2 is failure; other values show no message. The panel, list and price are
    /// reset in all cases.
    /// </summary>
    public void Rcv_4_53(byte result)
    {
        var ent = Singleton<FormationSys>.Inst.GetFormationList(Singleton<FormationSys>.Inst.GetFormationListPos(nowFormaIdx));
        sItemType itemtype = Singleton<GData>.Inst.GetItemType(ent.Item.ID);
        sFormationType mSenseiData = Singleton<GData>.Inst.GetFormationData((byte)itemtype.SetOfEquip);

        switch (result)
        {
            case 1:
                // 成功
                D.log("成功");
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Text, string.Format(GText.Get(28065), GText.Get(mSenseiData.NameStr), GText.ColorText(GFunction.GetFormationAptStr2((byte)ent.Item.AttrAy[0]), GColor.GetColorLv((byte)ent.Item.AttrAy[0]))));
                break;
            case 2:
                D.log("失敗");
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Text, string.Format(GText.Get(28066), GText.Get(mSenseiData.NameStr)));
                break;
        }
        restSelectIcon();
        RefeashFormationList();
        mScrollSys.CommonExpand(Singleton<FormationSys>.Inst.GetFormationListCount());
        mScrollSys.RefreshData();
        ResetMoneyText();
    }

    #region option
    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }

    public void RefeashFormationList() {
        UpdateFormationList();
        Singleton<FormationSys>.Inst.SetSort();
        Singleton<FormationSys>.Inst.DoSort();
    }

    /// <summary>
    /// After rebuilding, formations held in level-up slots (WIdx not 0xff) are removed so they
    /// cannot be shown or picked.
    /// </summary>
    public void UpdateFormationList() {
        Singleton<FormationSys>.Inst.UpdateFormationList();
        for (byte i = 0; i < GConst.Num_FormationLvUpslot; i++)
        {
            if (Singleton<FormationSys>.Inst.mFormaLvUpAy[i].WIdx != 0xff)
            {
                Singleton<FormationSys>.Inst.RemovedListByBagIdx(Singleton<FormationSys>.Inst.mFormaLvUpAy[i].BagIdx);
            }
        }
    }
    #endregion
    public override string ResName
    {
        get
        {
            return "UI031";
        }
    }
}
