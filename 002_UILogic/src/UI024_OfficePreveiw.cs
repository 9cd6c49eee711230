/*
 * Shows a warrior's office rank ladder: a left tab bar, a summary page of bonuses summed over the
 * ranks the warrior has reached, and a scrolling list of ranks for the chosen tab. OnShow looks up
 * the warrior from pageAy[2] and works out the first rank id for the warrior's job. It then fills
 * the summary and selects the tab matching the current office level. BtnHandle sets mPage, and
 * RePage either shows the summary page or sizes the scroll list for that tab's slice of ranks,
 * scrolling once to the warrior's own rank. SetData fills one row by turning its row index into a
 * rank id through startPos_RightPage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UI024_OfficePreveiw : BaseUGUI
{
    [Serializable]
    public struct BtnObj
    {
        public Button Btn;
        public Image Select;
    }

    [Serializable]
    public struct ValueText
    {
        public Text Attr;
        public Text Value;
    }

    [SerializeField]
    public InfiniteScrollSys mScrollSys;

    public GameObject lastPage;
    public GameObject RightPage;

    byte lasstPress = 0;

    /// <summary>
    /// First rank id in this warrior's ladder: the job's rank start plus one.
    /// </summary>
    ushort startPos = 0;
    /// <summary>
    /// Rank id of the first row on the selected tab, so row n shows rank startPos_RightPage + n.
    /// </summary>
    int startPos_RightPage = 0;
    private bool isPlayer;
    private byte mNowManIdx = 0;
    public ValueText[] mValueTextAy;
    public BtnObj[] LeftBtn;

    private sSaveMan man;
    private sWarriorType war;
    /// <summary>
    /// Set in OnShow and cleared after the first RePage, so only the first tab shown scrolls to the
    /// warrior's rank.
    /// </summary>
    bool mGuide;
    /// <summary>
    /// Zero-based tab index: 0 is the summary page, and 1 to 3 are rank list tabs.
    /// </summary>
    byte mPage;

    public override string ResName { get { return "UI024"; } }
    protected override void OnShow(int[] pageAy)
    {
        mNowManIdx = (byte)pageAy[2];
        isPlayer = Singleton<WarriorSys>.Inst.IsPlayer(mNowManIdx);
        man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);
        war = Singleton<GData>.Inst.GetWarriorData(man.ID);
        startPos = (ushort)(GFunction.GetWarRankStart(war.Job, isPlayer) + 1);
        mScrollSys.Init();
        UpdateValue();
        mGuide = true;
        // Levels 0–3 open tab 1, levels 4–6 tab 2 and levels 7–9 tab 3; any other level selects no
        // tab and leaves the page as it was.
        switch ((byte)(Singleton<GData>.Inst.GetRankData(man.Officer).OfficeLevel))
        {
            case 0:
            case 1:
            case 2:
            case 3:
                {
                    BtnHandle(LeftBtn[1].Btn.gameObject);
                    break;
                }
            case 4:
            case 5:
            case 6:
                {
                    BtnHandle(LeftBtn[2].Btn.gameObject);
                    break;
                }
            case 7:
            case 8:
            case 9:
                {
                    BtnHandle(LeftBtn[3].Btn.gameObject);
                    break;
                }
        }

    }
    public void BtnHandle(GameObject btn)
    {
        // Reads the second and third characters of the object name as the tab number; a name whose
        // characters there are "03" gives mPage 2.
        byte idx = byte.Parse(btn.name.Substring(1, 2));

        mPage = (byte)(idx - 1);
        for (int i = 0; i < LeftBtn.Length; i++)
        {
            LeftBtn[i].Btn.interactable = true;
            LeftBtn[i].Select.enabled = false;
        }
        // The chosen tab is made non-interactive and marked selected, so pressing it again does
        // nothing.
        LeftBtn[mPage].Btn.interactable = false;
        LeftBtn[mPage].Select.enabled = true;
        RePage();
    }
    void RePage()
    {
        D.log("頁面:" + mPage);
        if (mPage == 0)
        {
            lastPage.SetActive(true);
            RightPage.SetActive(false);
        }
        else
        {
            lastPage.SetActive(false);
            RightPage.SetActive(true);
            byte poolMax = 1;
            byte offset = 0;
            // Tab 1 holds 6 rows from offset 0, tab 2 holds 9 rows from offset 6 and tab 3 holds
            // 12 rows from offset 15, so the tabs cover consecutive ranks without overlap.
            switch (mPage)
            {
                case 1:
                    poolMax = 2;
                    offset = 0;
                    break;
                case 2:
                    poolMax = 3;
                    offset = 6;
                    break;
                case 3:
                    poolMax = 4;
                    offset = 15;
                    break;
            }
            startPos_RightPage = (ushort)startPos + offset;
            mScrollSys.CommonExpand((byte)(poolMax * 3));
            byte count = 0;
            if (man.Officer != 1 && mGuide)
            {
                // The byte cast wraps if the officer id is below startPos, giving a large value
                // that the cap below turns into 4.
                byte officerOffset = (byte)(man.Officer - startPos);
                if (mPage == 1)
                {
                    if (officerOffset > 4) count = 4;
                    else count = (byte)(man.Officer - startPos);
                }
                else
                {
                    // The target row is capped at rows minus three: on tab 2 an officer at
                    // startPos_RightPage + 8 scrolls to row 2, but one at + 14 scrolls to row 6.
                    if (man.Officer - startPos_RightPage > poolMax * 3 - 3) count = (byte)(poolMax * 3 - 3);
                    else count = (byte)(man.Officer - startPos_RightPage);
                }
                mGuide = false;
            }
            // Once the guide has been used, count stays 0 and the list opens at its first row.
            mScrollSys.MoveToSomeOneForOneUnit(count);
            mScrollSys.RefreshData();
        }
    }

    public void SetData(int count, ref WarriorRankUnit.SWarriorRankUnit Unit)
    {
        sRankType ris = Singleton<GData>.Inst.GetRankData((ushort)(count + startPos_RightPage)); ;
        Unit.Title.text = GFunction.GetRankLvStr(ris.OfficeLevel) + GText.Get(ris.StringNum);
        Unit.Mask.SetActive(cheackRank(ris.ID, count));
        for (int i = 0; i < Unit.Prop.Length; i++)
        {
            if (ris.Prop[i].Kind == 0)
            {
                Unit.Prop[i].text = string.Empty;
            }
            else
            {
                string value = ris.Prop[i].Value.ToString();
                // Kind 37 is stored in tenths and shown as a percentage, so a value of 125 shows
                // as "12.5%".
                if (ris.Prop[i].Kind == 37)
                {
                    value = (Math.Round(ris.Prop[i].Value / 10d, 1)).ToString() + "%";
                }
                Unit.Prop[i].text = GFunction.ItemEffect(ris.Prop[i].Kind) + " +" + value;
            }
        }

    }

    /// <summary>
    /// Returns true, keeping the mask on, unless the warrior's rank is at or past both the row
    /// position counted from startPos and RankId; the ushort values are promoted to int, so the
    /// differences can be negative.
    /// </summary>
    bool cheackRank(ushort RankId, int pos)
    {
        bool igo = true;
        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(man.ID);

        ushort warRank = 0;
        warRank = GFunction.GetWarRank(war.Job, man.Officer, GFunction.CheckIsPlayer(man.ID));
        if (warRank - startPos >= pos && warRank - startPos >= 0 && warRank - RankId >= 0)
        {
            igo = false;
        }
        return igo;
    }

    Dictionary<int, uint> mVaule;
    void UpdateValue()
    {
        mVaule = new Dictionary<int, uint>();
        // Display order of bonus kinds; entry i labels and fills mValueTextAy[i].
        byte[] idx = new byte[] { 9, 10, 6, 8, 7, 11, 1, 2, 3, 4, 5, 15, 16, 17, 18, 37 };
        sRankType ris;
        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(man.ID);

        ushort warRank = 0;
        warRank = GFunction.GetWarRank(war.Job, man.Officer, GFunction.CheckIsPlayer(man.ID));
        // Rank 1 skips the summing, so every summary value stays "0".
        if (warRank != 1)
        {
            uint sum = 0;
            // Walks down from the current rank to startPos, adding each rank's first three bonuses
            // into per-kind totals and skipping kind 0.
            for (ushort i = warRank; i >= startPos; i--)
            {
                ris = Singleton<GData>.Inst.GetRankData(i);
                for (byte j = 0; j < 3; j++)
                {
                    if (ris.Prop[j].Kind == 0) continue;
                    if (mVaule.ContainsKey(ris.Prop[j].Kind))
                    {
                        sum = mVaule[ris.Prop[j].Kind] + ris.Prop[j].Value;
                        mVaule[ris.Prop[j].Kind] = sum;
                    }
                    else
                    {
                        mVaule[ris.Prop[j].Kind] = (uint)ris.Prop[j].Value;
                    }
                }
            }
        }
        string value;
        for (int i = 0; i < mValueTextAy.Length; i++)
        {
            value = "0";
            mValueTextAy[i].Attr.text = GFunction.ItemEffect(idx[i]);
            mValueTextAy[i].Value.text = value;
            if (mVaule.ContainsKey(idx[i]))
            {
                if (idx[i] == 37)
                {
                    value = "+" + (Math.Round(mVaule[idx[i]] / 10d, 1)).ToString() + "%";
                    // For the percentage kind, the label is replaced by a fixed text entry, and
                    // the value is in tenths as in SetData.
                    mValueTextAy[i].Attr.text = GText.Get(69999);
                }
                else
                {
                    value = "+" + mVaule[idx[i]].ToString();
                }
            }
            mValueTextAy[i].Value.text = value;
        }
        // The totals exist only while the texts are written; a later call builds them again.
        mVaule = null;
    }

    public void Close_UI()
    {
        // Asks the UI manager to close UI 24, the id this panel is registered under.
        MonoSingleton<UGUIManager>.Inst.CloseUI(24, true);
    }

}
