/*
 * Fills one row of a scrolling list of warrior and prize probabilities. UpdateUnit gets the row's
 * first data index from WarriorGroupInfoSys and, depending on InfoStatus, fills each cell either
 * from warrior data (seek mode) or from ProbabilityData entries holding a warrior or a reward
 * item. The first cell fixes the row's rarity; cells that are empty, have a negative index or
 * differ in rarity are hidden. The background, optional section title and probability texts follow
 * from the same data, and click handlers look the data up again from ItemStartNum plus the cell
 * index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WarriorGroupInfoUnit : UIBehaviour, IUnitSetup
{
    public sItemIcon[] ItemIcon;
    public Text[] ProbabilityAy;
    public Text TextTitle;
    public GameObject Obj_Title;
    public Image Image_BG;


    /// <summary>
    /// Data index of this row's first cell, refreshed on every UpdateUnit; the click handlers add
    /// the cell index to it.
    /// </summary>
    private int ItemStartNum = 0;
    /// <summary>
    /// Rarity of the row's first cell; the other cells must match it to be shown.
    /// </summary>
    private byte RowRarity = 0;

    [SerializeField]
    private SeekWarriorInfoUnit.SeekWarriorInfoItem[] seekWarriorInfoItem = new SeekWarriorInfoUnit.SeekWarriorInfoItem[8];

    #region IUnitSetup implementation

    public GameObject Unit
    {
        get { return this.gameObject; }
    }

    public void UpdateUnit(int count)
    {
        //自己是第count列

        ItemStartNum = Singleton<WarriorGroupInfoSys>.GetInstance().GetRowBeginIdx(count);//取得第count列的開始Idx

        // Seek mode never shows a percentage in the title. The prize branch appends it only when
        // IsShowProbability is set, and hides the title entirely when IsShowTitle is off.
        if (Singleton<WarriorGroupInfoSys>.GetInstance().InfoStatus == eInfoStatus.SeekDataStatus)
        {
            SetTitleText(false);

            SetAllSeekData(ItemStartNum);
        }
        else
        {
            if (Singleton<WarriorGroupInfoSys>.GetInstance().IsShowTitle)
            {
                SetTitleText(Singleton<WarriorGroupInfoSys>.GetInstance().IsShowProbability);
            }
            else
            {
                SetObjTitle(Singleton<WarriorGroupInfoSys>.GetInstance().IsShowTitle);
            }

            SetAllPrizeData(ItemStartNum);

        }


    }

    #region Seek

    private void SetAllSeekData(int ItemStartNum)
    {
        int Idx = 0;
        sWarriorType war = new sWarriorType();

        for (int i = 0; i < seekWarriorInfoItem.Length; i++)
        {
            Idx = ItemStartNum + i;

            //取得Idx位置的warrior資料
            war = Singleton<WarriorGroupInfoSys>.GetInstance().GetWarriorData(Idx);

            // Cell 0 sets the row rarity even when it holds no warrior (ID 0).
            if (i == 0)
            {
                RowRarity = war.Rarity;
            }

            //判斷資料是否為null
            if (war.ID != 0 && war.Rarity == RowRarity && Idx >= 0)
            {
                SetWarriorData(ref seekWarriorInfoItem[i], war, true);
            }
            else
            {
                SetWarriorData(ref seekWarriorInfoItem[i], war, false);
            }

            // Seek rows never use the item icons, and their probability text is cleared because
            // show is false.
            SetItemOff(ref ItemIcon[i]);
            SeekDataSetButtonListeners(ref seekWarriorInfoItem[i].BtnWarrior, i);
            SetProbability(ref ProbabilityAy[i], 0, false, false);

        }

        SetItemBG(ref Image_BG, RowRarity);


    }

    private void SetWarriorData(ref SeekWarriorInfoUnit.SeekWarriorInfoItem unit, sWarriorType war, bool isShow)
    {
        if (isShow)
        {
            SetWarriorActive(ref unit, isShow);
            //設定icon
            SetWarriorIcon(ref unit, war);
        }
        else
        {
            SetWarriorActive(ref unit, isShow);
        }
    }

    #endregion

    #region Search/Prize

    private void SetWarriorIcon(ref SeekWarriorInfoUnit.SeekWarriorInfoItem unit, sWarriorType war)
    {
        unit.WarriorName.text = GText.Get(war.Name);
        // Rarity is shifted up by one for the colour and icon lookups, so rarity 2 uses level 3.
        unit.WarriorName.color = GColor.GetColorLv((byte)(war.Rarity + 1));
        unit.WarriorIcon.overrideSprite = GFunction.GetWarriorIcon(war.ID);
        //ColorLv
        unit.WarriorValue.overrideSprite = GFunction.GetColorLvIcon((byte)(war.Rarity + 1));

        unit.WarriorStar.overrideSprite = GFunction.GetRankStarIcon((byte)(war.Rarity + 1));
    }

    private void SetWarriorActive(ref SeekWarriorInfoUnit.SeekWarriorInfoItem unit, bool show)
    {
        unit.WarriorName.gameObject.SetActive(show);
        //ColorLv
        unit.WarriorValue.gameObject.SetActive(show);
        unit.WarriorIcon.gameObject.SetActive(show);

        unit.WarriorStar.gameObject.SetActive(show);
    }

    #endregion

    #region Prize

    private void SetItemBG(ref Image unit, byte Rarity, bool isWarriorType = true)
    {
        // Item ColorLv runs one above warrior Rarity, so ColorLv 3 becomes 2 and gets
        // GetColorRarityBG(3), the same as a rarity-2 warrior. Values outside 0 to 4 after the
        // shift leave the colour unchanged; this includes ColorLv 0, which wraps to 255 as a byte.
        if (!isWarriorType) Rarity--;   //道具要扣掉1因rarity="0"的關係

        switch (Rarity)
        {
            case 0:
                unit.color = GColor.GetColorRarityBG((byte)(Rarity + 1));
                break;
            case 1:
                unit.color = GColor.GetColorRarityBG((byte)(Rarity + 1));
                break;
            case 2:
                unit.color = GColor.GetColorRarityBG((byte)(Rarity + 1));
                break;
            case 3:
                unit.color = GColor.GetColorRarityBG((byte)(Rarity + 1));
                break;
            case 4:
                unit.color = GColor.GetColorRarityBG((byte)(Rarity + 1));
                break;
        }
    }

    private void SetAllPrizeData(int ItemStartNum)
    {
        int Idx = 0;
        bool isWarriorType = true;
        bool IsEqual = false;

        for (int i = 0; i < ItemIcon.Length; i++)
        {
            Idx = ItemStartNum + i;
            ProbabilityData pdData = Singleton<WarriorGroupInfoSys>.GetInstance().GetProbabilityData(Idx); //一個Item1個機率

            // The first cell decides both the row rarity and whether the background uses the
            // warrior or the item scale.
            if (i == 0)
            {
                if (pdData.isWarriorType())
                {
                    RowRarity = pdData.warrior.Rarity;
                    isWarriorType = true;
                }
                else
                {
                    RowRarity = pdData.rewardInfo.ColorLv;
                    isWarriorType = false;
                }
            }


            if (pdData.isWarriorType())
            {
                // Warrior cells compare Rarity and item cells compare ColorLv against RowRarity,
                // so in a row mixing both, the comparison crosses the two scales.
                if (pdData.warrior.Rarity == RowRarity && Idx >= 0)
                {
                    SetWarriorData(ref seekWarriorInfoItem[i], pdData.warrior, true);
                    // IsEqual is true only for hidden cells; it is passed as close so that their
                    // probability text is cleared.
                    IsEqual = false;
                }
                else
                {
                    SetWarriorData(ref seekWarriorInfoItem[i], pdData.warrior, false);
                    IsEqual = true;
                }

                SetItemOff(ref ItemIcon[i]);
            }
            else if (pdData.rewardInfo.ID != 0 && pdData.rewardInfo.ColorLv == RowRarity && Idx >= 0)
            {
                SetWarriorActive(ref seekWarriorInfoItem[i], false);

                SetPrizeData(ref ItemIcon[i], pdData.rewardInfo);
                IsEqual = false;
            }
            else
            {
                SetWarriorActive(ref seekWarriorInfoItem[i], false);

                SetItemOff(ref ItemIcon[i]);
                IsEqual = true;
            }


            // Listeners are set on every cell, including hidden ones.
            PDDataSetButtonListeners(ref ItemIcon[i].Button, i);
            SetProbability(ref ProbabilityAy[i], pdData.Probability, Singleton<WarriorGroupInfoSys>.GetInstance().IsShowProbability, IsEqual);
        }

        //背框(勇者/道具禁用原色)
        SetItemBG(ref Image_BG, RowRarity, isWarriorType);
    }

    private void SetPrizeData(ref sItemIcon Item, RewardSys.sRewardInfo info)
    {
        //設定圖示
        ItemIconManager.ProcessReward(ref Item, info, false, false);
    }


    private void SetItemOff(ref sItemIcon Item)
    {
        Item.MuitlImage.gameObject.SetActive(false);
        Item.GetCard.SetActive(false);
        Item.EffectAnimation.Hide();
        Item.Num.text = string.Empty;
    }

    #endregion

    /// <summary>
    /// Probability is a fraction, shown as a percentage inside the GText 39580 format. Whole
    /// percentages print plainly (0.25 gives 25); otherwise up to four decimals are kept, so
    /// 0.12345 gives 12.345. A value of 0.07, whose product is 7.000000000000001, takes the decimal
    /// branch yet prints 7. The text is cleared when show is false or close is true.
    /// </summary>
    private void SetProbability(ref Text Text_Probability, double Probability, bool show = true, bool close = false)
    {
        if (show && !close)
        {
            string value;
            if ((Probability * 100) % 1 > 0)
            {
                //有小數點再顯示
                value = (Probability * 100).ToString("#0.####");
            }
            else
            {
                value = (Probability * 100).ToString();
            }

            Text_Probability.text = string.Format(GText.Get(39580), value);
        }
        else
        {
            Text_Probability.text = string.Empty;
        }
    }

    /// <summary>
    /// The title shows only on the row that starts the seek section or the prize section; any other
    /// row hides it. With Show set, the section percentage times 100 is appended in ###.####
    /// format: 0.05 gives 5, but values under 1 percent lose the leading zero, so 0.005 gives .5.
    /// </summary>
    private void SetTitleText(bool Show)
    {
        SetObjTitle(true);

        if (ItemStartNum == Singleton<WarriorGroupInfoSys>.GetInstance().SeekPDListRowIdx)
        {
            if (Show)
            {
                string title = (Singleton<WarriorGroupInfoSys>.GetInstance().SeekPercent * 100).ToString("###.####");
                TextTitle.text = GText.Get(39581) + title;
            }
            else
            {
                TextTitle.text = GText.Get(39581);
            }

        }
        else if (ItemStartNum == Singleton<WarriorGroupInfoSys>.GetInstance().PrizePDListRowIdx)
        {
            if (Show)
            {
                string title = (Singleton<WarriorGroupInfoSys>.GetInstance().PrizePercent * 100).ToString("###.####");
                TextTitle.text = GText.Get(39582) + title;
            }
            else
            {
                TextTitle.text = GText.Get(39582);
            }

        }
        else
        {
            SetObjTitle(false);
        }
    }

    private void SetObjTitle(bool bol)
    {
        Obj_Title.SetActive(bol);
    }


    #endregion

    //抽卡用
    private void SeekDataSetButtonListeners(ref Button btn, int idx)
    {
        // idx is the cell's position within the row, not a data index.
        GFunction.SetButtonListen(ref btn, Button_WarriorIconOnClick, idx);
    }

    //icon用
    private void PDDataSetButtonListeners(ref Button btn, int idx)
    {
        GFunction.SetButtonListen(ref btn, Button_IconOnclick, idx);
    }


    /// <summary>
    /// 點勇者ICON -> 提示
    /// </summary>
    /// <param name="idx"></param>
    private void Button_WarriorIconOnClick(int idx)
    {
        // The warrior is looked up again at click time; ID 0 means an empty cell and is ignored.
        sWarriorType war = Singleton<WarriorGroupInfoSys>.GetInstance().GetWarriorData(ItemStartNum + idx);
        if (war.ID != 0)
        {
            //彈出勇者UI(簡易版)            
            Singleton<WarriorSys>.Instance.OpenSimpleRoleUI(war.ID, null);
        }
    }

    /// <summary>
    /// 點激活獎勵/勇者卡Item -> 提示
    /// </summary>
    /// <param name="idx"></param>
    private void Button_IconOnclick(int idx)
    {
        // Checked in order: a warrior entry opens its role UI; a reward flagged isWarrior opens
        // the role UI for the reward's ID; anything else shows the item hint.
        ProbabilityData pdData = Singleton<WarriorGroupInfoSys>.GetInstance().GetProbabilityData(ItemStartNum + idx);

        if (pdData.isWarriorType())
        {
            //彈出勇者UI(簡易版)
            Singleton<WarriorSys>.Instance.OpenSimpleRoleUI(pdData.warrior.ID,null);
        }
        else if (pdData.isWarrior)
        {
            //道具是勇者卡，彈出勇者UI(簡易版)
            Singleton<WarriorSys>.Instance.OpenSimpleRoleUI(pdData.rewardInfo.ID,null);
        }
        else
        {
            //彈出道具提示UI
            GFunction.ItemHint(pdData.rewardInfo.ID);
        }


    }

}
