/*
 * Runs a talent-tree window with up to five page buttons, a scrolling grid of talent cells four
 * per row, a left panel for the selected talent, and a totals view. GetArrayData fills TempArray
 * with the current page's talents for the player's job, and ReScroll sizes the grid from it.
 * SetData fills one grid row from TempArray, and a cell click goes through ClickRightPanelBtn into
 * reShowLeft, which reads NowTanlent and the player's levels. BtnHandle sends every button click
 * by GameObject name, and a Learn request stays blocked by onSocket until Rcv_036 clears it.
 * Points spent are not stored; GetTotalUseSkillPoint recomputes them from the levels and
 * NEED_STAR_NUM on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UI033_OfficeTalent : BaseUGUI
{
	/// <summary>
	/// One attribute row of the left panel; UpObj is hidden once the talent is at its level limit,
	/// and ValueNew is then left blank.
	/// </summary>
	[Serializable]
	public struct ValueText
	{
		public Text Attr;
        public Text ValueOld;
        public Text ValueNew;
        public GameObject Obj;
        public GameObject UpObj;
    }

    /// <summary>
    /// A value and label pair in the totals view; entry i of mVeiwPageOb shows the stat kind
    /// ObjNumTransToKind(i).
    /// </summary>
    [Serializable]
    public struct ValueTextSmall
    {
        public Text Value;
        public Text Attr;
    }

    /// <summary>
    /// Reset price, set by the SetClearGoldValue query callback; the reset failure message shows
    /// this price minus FakeAndGoldMoney.
    /// </summary>
    public uint mNeedClearJobSkillGold;
    public Button UpdateBtn;
    /// <summary>
    /// Indexed by page 0 to 4, and BtnHandle loops over exactly five entries, so the array needs at
    /// least five.
    /// </summary>
    public Button[] PgaeButton;
    /// <summary>
    /// OnShow indexes PgaeButton with the same index it uses here, so PgaeButton must be at least
    /// as long as BtnName.
    /// </summary>
    public Text[] BtnName = new Text[5];
    public Text SkillName;
    public Text SkillLv;
    public Text SkillInfor;
    public Image SkillImage;
    public Image SkillIBackGround;
    /// <summary>
    /// reShowLeft indexes effect.Column with the same index, so this array should not be longer
    /// than an effect's column list.
    /// </summary>
    public ValueText[] ValueObj;
    public Text JobPoint;
    public Text CoinText;
    public Text NeedJobPoint;
    public Text NeedCoin;
    /// <summary>
    /// Needs at least four entries: reShowLeft clears and colours indices 0 to 3 and writes one
    /// entry for each non-empty requirement.
    /// </summary>
    public Text[] LimitText;
    public GameObject TanlentBounsPage;
    public GameObject LimitGroup;
    public GameObject UpdateGroup;
    /// <summary>
    /// Highlight Image of the selected cell. Null means nothing is chosen yet, and SetData then
    /// takes the first visible cell's highlight.
    /// </summary>
    public Image LastSelcet;
    public GameObject mPlane;
    public GameObject mEffectObj;
	/// <summary>
	/// Current page index 0 to 4, passed to GetJobSkill wherever levels of this page are read.
	/// </summary>
	private byte mFivePage;
	/// <summary>
	/// Talent shown in the left panel. It is set by a cell click or a page switch and read by
	/// reShowLeft and the Learn request.
	/// </summary>
	private sOfficeTanlent NowTanlent;
	/// <summary>
	/// Cells per grid row. SetData takes the cell index as row * 4 + k and looks for the talent
	/// whose PagePos is one higher.
	/// </summary>
	private byte UNIT_RIGHT_NUM = 4;
	private byte nowPos;
	/// <summary>
	/// Points needed to go from level k to k + 1. Reaching level L costs the sum of the first L
	/// entries, so level 3 costs 2 + 3 + 4 = 9; there are entries only up to level 10.
	/// </summary>
	private byte[] NEED_STAR_NUM = new byte[10] { 2, 3, 4, 5, 6, 6, 7, 7, 8, 8 };
	private ushort NEED_COIN_BASE = 2000;
	/// <summary>
	/// Pixel step per column or row difference used in GetSize to size connector lines.
	/// </summary>
	private byte LINE_RANG_WIDTH = 88;
	/// <summary>
	/// Totals-view labels are written only on the first open; the values are recomputed on every
	/// open.
	/// </summary>
	private bool firstOpenView = true;
    /// <summary>
    /// Talents of the current page, in dictionary order. ReScroll takes the last entry's PagePos as
    /// the grid size, so it expects that entry to hold the highest position.
    /// </summary>
    private List<sOfficeTanlent> TempArray = new List<sOfficeTanlent>();
    /// <summary>
    /// Set when a Learn request goes out and cleared in Rcv_036; while set, further Learn clicks
    /// send nothing.
    /// </summary>
    private bool onSocket;
    /// <summary>
    /// Set by reShowLeft and read by the Learn branch of BtnHandle, so reShowLeft must have run for
    /// the current talent first.
    /// </summary>
    private bool NotEnoughPoint;
    private bool NotEnoughMoney;
    /// <summary>
    /// Battle points before a learn or reset, paired with newPower in ShowSys.AddPowerStep to show
    /// the change.
    /// </summary>
    private uint oldPower;
    private uint newPower;
    /// <summary>
    /// The 26 entries match the 26 cases of ObjNumTransToKind.
    /// </summary>
    public ValueTextSmall[] mVeiwPageOb = new ValueTextSmall[26];
    [SerializeField]
    private InfiniteScrollSys mScrollSys;
    /// <summary>
    /// Per-entry totals for the totals view, allocated again on each open so sums never carry over.
    /// </summary>
    private ushort[] mTotalAy;

    protected override void OnShow(bool isShow)
    {
        // When the window hides, the training overview's red-dot flag is recomputed and stored for
        // this target.
        if (!isShow)
        {
            bool flag = Singleton<TrainOverviewSys>.Inst.GetTrainDot(TrainOverviewSys.eTarget.OfficeTalent);
            Singleton<TrainOverviewSys>.Inst.SetDotFlag(TrainOverviewSys.eTarget.OfficeTalent, flag);
        }
    }

    /// <summary>
    /// The order matters: the grid must be filled before BtnHandle so a highlight exists. BtnHandle
    /// on the first page button then repeats the page load through the player-level check for that
    /// button's name.
    /// </summary>
    protected override void OnShow(int[] pageAy)
	{
        SendGetSPMsg();
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.TalentRestLv, SetClearGoldValue);
        mScrollSys.Init();
        LastSelcet = null;
        GetArrayData(0);
        ReScroll(true);
        BtnHandle(PgaeButton[0].gameObject);
		TanlentBounsPage.SetActive(false);
		// For each page, the talents are scanned for one with that OfficeType and a non-zero
		// PageName. On a match the button is labelled and the loop breaks, so tt keeps the
		// matching entry.
		sOfficeTanlent tt = new sOfficeTanlent();
		for (int i = 0; i < BtnName.Length; i++)
		{
			for (int j = 0; j < Singleton<GData>.Inst.OfficeTanlent.Count; j++)
			{
				tt = Singleton<GData>.Inst.GetTanlentData((ushort)j);
				if (i == tt.OfficeType && tt.PageName != 0)
				{
					PgaeButton[i].gameObject.SetActive(true);
					BtnName[i].text = GText.Get((uint)tt.PageName);
					break;
				}
			}
			// If no match broke the loop, tt is the last talent scanned, which fails this test, so
			// the button shows "--" and is hidden; an empty table leaves tt at its default with
			// PageName 0.
			if (tt.PageName == 0 || i != tt.OfficeType)
			{
				BtnName[i].text = "--";
				PgaeButton[i].gameObject.SetActive(false);
			}
		}
	}

    /// <summary>
    /// Only the entry for the reset sale sets the price; if it appears more than once, the last one
    /// wins.
    /// </summary>
    public void SetClearGoldValue(bool isSucess, EUISell[] id)
    {
        for (int i = 0; i < id.Length; i++)
        {
            if (id[i] == EUISell.TalentRestLv)
            {
                mNeedClearJobSkillGold = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[i]);
            }
        }
    }

    private void SendGetSPMsg()
    {
        GSocket.SendMsg(4, 60);
    }

	/// <summary>
	/// ClickRightPanelBtn enables img without a null check, so LastSelcet must already hold a
	/// highlight, as SetData sets one for the first visible cell.
	/// </summary>
	public void OnShowUI()
	{
		UpdatePage();
		ClickRightPanelBtn(NowTanlent, LastSelcet);
	}

	/// <summary>
	/// Passes a row width of 4 and the last talent's PagePos, or 0 for an empty page. With rePos
	/// false the move call is skipped, so a refresh after learning or a reset keeps the scroll
	/// position.
	/// </summary>
	private void ReScroll(bool rePos = true)
	{
        if (TempArray.Count == 0)
        {
            mScrollSys.OneRowMuitItemExpand(4, 0);
        }
        else
        {
            mScrollSys.OneRowMuitItemExpand(4, TempArray[TempArray.Count - 1].PagePos);
        }
        if (rePos)
        {
            mScrollSys.MoveToSomeOneForMutil(4, 1);
        }
        mScrollSys.RefreshData();
    }

	private void UpdatePage()
	{
        // Both values are cast to int, so spending more than is owned gives a negative result,
        // which shows as 0 instead of wrapping around.
        int jobskill = (int)Singleton<GPlayerData>.Inst.JobSkillPoint - (int)GetTotalUseSkillPoint();
        if (jobskill < 0)
            JobPoint.text = "0";
        else
        JobPoint.text = jobskill.ToString();
        CoinText.text = Singleton<GPlayerData>.Inst.Money.ToString();
    }

    private void reShowLeft()
	{
		sSkillType SkillType;
        SkillType = new sSkillType();
        SkillType = Singleton<GData>.Inst.GetSkillData(NowTanlent.SkillID);
        sShareEffect effect = Singleton<GData>.Inst.GetSkillEffectData(SkillType.EffectID);
        // Levels are stored per page in slot PagePos - 1, so PagePos is 1-based.
        byte lv = Singleton<GPlayerData>.Inst.GetJobSkill(mFivePage).lv[NowTanlent.PagePos - 1];
        SkillImage.sprite = GFunction.GetSkillIcon(SkillType.Icon);
        SkillInfor.text = GText.Get(SkillType.Info);
		SkillName.text = GText.Get(SkillType.Name);
        SkillLv.text = lv + "/" + NowTanlent.Lvlimlt;

        // The loop stops at the first column whose Column2 is zero and hides only that row.
        for (int i = 0; i < ValueObj.Length; i++)
        {
            if (effect.Column[i].Column2 == 0)
            {
                ValueObj[i].Obj.SetActive(false);
                break;
            }
            else
            {
                ValueObj[i].Obj.SetActive(true);
                ValueObj[i].Attr.text = GFunction.ItemEffect((byte)effect.Column[i].Column2);
                ValueObj[i].UpObj.SetActive(true);

                // The value at level L is Column3 + Column4 * (L - 1). With Column3 10, Column4 5
                // and lv 2, the row shows 15 then 20; at lv 0 it shows 0 then 10.
                if (lv == 0)
                {
                    ValueObj[i].ValueOld.text = "0";
                    ValueObj[i].ValueNew.text = effect.Column[i].Column3.ToString();
                }
                else if(lv >= NowTanlent.Lvlimlt)
                {
                    ValueObj[i].ValueOld.text = (effect.Column[i].Column3 + effect.Column[i].Column4 * (lv - 1)).ToString();
                    ValueObj[i].ValueNew.text = string.Empty;
                    ValueObj[i].UpObj.SetActive(false);
                }
                else
                {
                    ValueObj[i].ValueOld.text = (effect.Column[i].Column3 + effect.Column[i].Column4 * (lv - 1)).ToString();
                    ValueObj[i].ValueNew.text = (effect.Column[i].Column3 + effect.Column[i].Column4 * lv).ToString();
                }
            }

        }
        // The next level costs NEED_STAR_NUM[lv]; from level 10 on there is no entry and the field
        // stays blank.
        if (lv < NEED_STAR_NUM.Length)
        {
            NeedJobPoint.text = NEED_STAR_NUM[lv].ToString();
        }
        else {
            NeedJobPoint.text = string.Empty;
        }

        uint coin = 0;
        // NeedMoney is read only below the talent's level limit; at the limit the cost shows 0.
        if (lv < NowTanlent.Lvlimlt)
        {
            coin = NowTanlent.NeedMoney[lv];
        }
        NeedCoin.text = coin.ToString();

		// otherTree and count are packed over the non-empty requirements only, so the third
		// non-empty requirement lands in LimitText[2] even if an empty one comes before it.
		bool[] otherTree = new bool[4];
        byte count = 0, notEnoughCount = 0;
        for (byte i = 0; i < 4; i++)
        {
            LimitText[i].text = string.Empty;
        }

        for (byte i = 0; i < NowTanlent.Require.Length; i++)
        {
            if (NowTanlent.Require[i].Id != 0 || NowTanlent.Require[i].Lv != 0)
            {
                sOfficeTanlent tempOfficeTanlent = new sOfficeTanlent();
                // A requirement Id is matched against PagePos on the same page, and that talent's
                // own level is compared with the required Lv.
                tempOfficeTanlent = TempArray.Find(t =>
                {
                    return t.PagePos == NowTanlent.Require[i].Id;
                });
                sSkillType type = Singleton<GData>.Inst.GetSkillData(tempOfficeTanlent.SkillID);
                LimitText[count].text = GText.Get(type.Name) + "Lv." + NowTanlent.Require[i].Lv;

                if (Singleton<GPlayerData>.Inst.GetJobSkill(mFivePage).lv[tempOfficeTanlent.PagePos - 1] < NowTanlent.Require[i].Lv)
                {
                    otherTree[count] = false;
                    notEnoughCount++;
                }
                else
                {
                    otherTree[count] = true;
                }
                count++;
            }
        }

        // Any unmet requirement hides the upgrade group. Slots past count stay false and get the
        // unmet colour, but their text is empty.
        if (notEnoughCount > 0)
		{
			LimitGroup.SetActive(true);
			UpdateGroup.SetActive(false);
            for (int l = 0; l < 4; l++)
            {
                if (!otherTree[l])
                {
                    LimitText[l].color = GColor.Game_Color_31;
                }
                else
                {
                    LimitText[l].color = GColor.Game_Color_11;
                }
            }
		}
		else
		{
			LimitGroup.SetActive(false);
			UpdateGroup.SetActive(true);
            NotEnoughMoney = false;
            NotEnoughPoint = false;
			// Point and money checks run only below level 10; the two flags feed the Learn branch
			// and the button sprite.
			if (lv < NEED_STAR_NUM.Length)
			{
                
                if (Singleton<GPlayerData>.Inst.JobSkillPoint - GetTotalUseSkillPoint() < NEED_STAR_NUM[lv])
                {
                    NeedJobPoint.color = GColor.Game_Color_31;
                    NotEnoughPoint = true;
                }
                else
                {
                    NeedJobPoint.color = GColor.Game_Color_21;
                }
                coin = NowTanlent.NeedMoney[lv];
                if (Singleton<GPlayerData>.Inst.Money < coin)
                {
                    NeedCoin.color = GColor.Game_Color_31;
                    NotEnoughMoney = true;
                }
                else
                {
                    NeedCoin.color = GColor.Game_Color_21;
                }
            }

            if (NotEnoughPoint || NotEnoughMoney)
            {
                UpdateBtn.gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
            }
            else
            {
                UpdateBtn.gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
            }

            // At level 10 both groups are hidden, so no cost or requirement shows for a finished
            // talent.
            if (lv == 10)
            {
                UpdateGroup.SetActive(false);
                LimitGroup.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Fills grid row count. Each cell k owns four line slots k * 4 to k * 4 + 3, one for each
    /// column a required talent can sit in; every line starts hidden and dimmed.
    /// </summary>
    public void SetData(int count, ref SkillTreeUnit.SSkillTreeUnit[] unit, ref Image[] line)
    {
        bool[] otherTree = new bool[line.Length];
        bool[] haveLine = new bool[line.Length];
        for (int i = 0; i < otherTree.Length; i++)
        {
            otherTree[i] = false;
            haveLine[i] = false;
            line[i].gameObject.SetActive(false);
        }

        for (int k = 0; k < unit.Length; k++)
        {
            sOfficeTanlent temp = new sOfficeTanlent();
			// The cell index is row * 4 + k, and the talent looked up has PagePos one higher. Row
			// 2, cell 3 gives index 11 and PagePos 12.
			byte SkillAyIdx = (byte)(count * UNIT_RIGHT_NUM + k);

            unit[k].Select.enabled = false;
            temp = new sOfficeTanlent();

            
            temp = TempArray.Find(t => { return t.PagePos == (SkillAyIdx + 1); });
            sSkillType skillType = new sSkillType();
            // Find returns a default struct with ID 0 when no talent sits here, and the cell is
            // then hidden.
            if (temp.ID != 0)
            {
				// A refresh keeps the previous highlight. With nothing selected, the first visible
				// cell's highlight becomes LastSelcet without being enabled here.
				if (LastSelcet == unit[k].Select)
                    unit[k].Select.enabled = true;
				if (LastSelcet == null)
                    LastSelcet = unit[k].Select;

                unit[k].obj.SetActive(true);
                unit[k].Num.text = Singleton<GPlayerData>.Inst.GetJobSkill(mFivePage).lv[temp.PagePos - 1] + "/" + temp.Lvlimlt;
                skillType = Singleton<GData>.Inst.GetSkillData(temp.SkillID);
                if (GFunction.GetSkillIcon(skillType.Icon) != null)
                {
                    unit[k].Image.sprite = GFunction.GetSkillIcon(skillType.Icon);
                }
                else
                {
                    unit[k].Image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk118");
                }
                unit[k].Image.color = Color.white;

                byte CountObj = 0;
                //計算雙支線的上的廣度
                for (byte m = 0; m < 4; m++)
                {
                    if (temp.Require[m].Lv != 0)
                    {
                        CountObj++;
                    }
                    else
                    {
                        break;
                    }
                }

                int SkillIndex = 0;

                // l runs from 0 to CountObj and skips 0, so requirements 0 to CountObj - 1 are
                // handled.
                for (int l = 0; l <= CountObj; l++)
                {
                    if (l - 1 >= 0)
                    {
                        // The required talent's column is Id % 4 with 0 read as 4. An Id of 6 in
                        // cell 1 uses slot 1 * 4 + 2 - 1 = 5; an Id of 8 uses column 4 and slot 7.
                        SkillIndex = temp.Require[l - 1].Id % 4;
                        if (SkillIndex == 0)
                            SkillIndex = 4;

                        haveLine[k * 4 + SkillIndex - 1] = true;
                        // A met requirement makes its line white; an unmet one dims the cell icon
                        // instead.
                        if (Singleton<GPlayerData>.Inst.GetJobSkill(mFivePage).lv[temp.Require[l - 1].Id - 1] >= temp.Require[l - 1].Lv)
                        {
                            otherTree[k * 4 + SkillIndex - 1] = true;
                        }
                        else
                        {
                            unit[k].Image.color = GColor.Game_Color_91;
                        }
                    }
                }
                // Cells are reused on every refresh, so old listeners are removed. The lambda
                // captures this iteration's temp and img.
                unit[k].btn.onClick.RemoveAllListeners();
                Image img = unit[k].Select;
                unit[k].btn.onClick.AddListener(() =>
                {
                    ClickRightPanelBtn(temp, img);
                });
            }
            else
            {
                unit[k].obj.SetActive(false);

            }

        }
        // Only lines some cell needs are shown. Met lines move to the end of their parent so they
        // draw above dimmed ones.
        for (int j = 0; j < otherTree.Length; j++)
        {
            if (haveLine[j])
            {
                line[j].gameObject.SetActive(true);
            }
            if (otherTree[j])
            {
                line[j].color = Color.white;
                line[j].transform.SetAsLastSibling();
            }
            else
            {
                line[j].color = GColor.Game_Color_91;
            }
        }

    }

	/// <summary>
	/// Moves the highlight from the old cell to img and refreshes the left panel for temp.
	/// </summary>
	void ClickRightPanelBtn(sOfficeTanlent temp, Image img)
	{
		if (LastSelcet!= null)
			LastSelcet.enabled = false;
		img.enabled = true;
		LastSelcet = img;
		NowTanlent = temp;
        reShowLeft();

	}
    public void BtnHandle(GameObject obj)
	{
		switch (obj.name)
		{
		case "B01":
		case "B02":
		case "B03":
		case "B04":
		case "B05":
                // The third character of "B01" to "B05" is the page number. "B03" gives 3, so page
                // index 2, checked against that page's required player level.
                if (Singleton<GPlayerData>.Inst.Lv < GConst.TALENT_NEED_PAGE_LIMIT[byte.Parse(obj.name.Substring(2, 1)) - 1])
            {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.RedWord, string.Format(GText.Get(20376), GConst.TALENT_NEED_PAGE_LIMIT[byte.Parse(obj.name.Substring(2, 1)) - 1]));
                    return;
                }
				mFivePage = (byte)(byte.Parse(obj.name.Substring(2, 1)) - 1);
				// All five buttons are reset to clickable and dimmed, then the chosen page is made
				// unclickable and white.
				for (byte i = 0; i < 5; i++)
				{
					PgaeButton[i].interactable = true;
					PgaeButton[i].gameObject.GetComponent<Image>().color = GColor.Game_Color_91;
				}
				PgaeButton[mFivePage].interactable = false;
				PgaeButton[mFivePage].gameObject.GetComponent<Image>().color = Color.white;
				GetArrayData(mFivePage);
				// Cleared before ReScroll so filling the new page's rows picks its first visible
				// cell as the highlight.
				LastSelcet = null;
				ReScroll(true);
				// The first talent of the page is selected when the page has any.
				if (TempArray.Count > 0)
				{
					NowTanlent = TempArray[0];
					OnShowUI();
					reShowLeft();
				}
			break;
		case "Learn":
                // A point shortage opens a box whose confirm goes to another page; a money
                // shortage shows a hint; otherwise the talent ID is pushed before the send.
                if (NotEnoughPoint)
                {
                    Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(100127), GText.Get(100126), null, 0, null, 0, GText.Get(20002), (Obj, Num) =>
                    {
                        MonoSingleton<UGUIManager>.Inst.NextPage(42);
                    }, 0, GText.Get(20001), TextAnchor.MiddleCenter);
                    return;
                }
                else if (NotEnoughMoney)
                {
                    GFunction.NotEnoughHint(ItemSys.eItemValueKind.Money_3);
                    return;
                }
                else
                {
                    if (!onSocket)
                    {
                        oldPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
                        onSocket = true;
                        TPacket.PushWord(NowTanlent.ID);
                        GSocket.SendMsg(4, 36);
                    }
                }

                break;
		case "Rest":
                // With nothing spent, the reset is refused; otherwise a confirm box calls
                // SendClearMsg, and oldPower is recorded first for the power display.
                if (GetTotalUseSkillPoint() == 0)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.RedWord, GText.Get(100611));
                    return;
                }
                else
                {
                    oldPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
                    Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(20716), string.Format(GText.Get(20725), GetTotalUseSkillPoint(), Singleton<GPlayerData>.Inst.FakeMoney), null, 0, SendClearMsg, 0, GText.Get(20001));
                }
						break;
		case "Veiw":
                BounsVeiw(true);
						break;
		case "CloseVeiw":
                BounsVeiw(false);
						break;
		}
	}

	/// <summary>
	/// 對話方塊回調確認方法
	/// </summary>
	/// <param name="Obj"></param>
	/// <param name="Num"></param>
    public void SendClearMsg(GameObject Obj, int Num)
    {
        // The consume result arrives in ClearJobSkillResult.
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.TalentRestLv, ClearJobSkillResult);
    }

    public void ClearJobSkillResult(bool success, EUISell id)
    {
        // On success, local levels are cleared and the view refreshed without moving the scroll.
        // On failure, the box shows the shortfall and its button retries through SendClearMsg.
        if (success)
        {
            Singleton<GPlayerData>.Inst.ClearAllJobSkillData();
            OnShowUI();
            ReScroll(false);
            Singleton<GPlayerData>.Inst.CountManTemp(0);
            newPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
            Singleton<ShowSys>.Inst.AddPowerStep(oldPower, newPower);
            Singleton<ShowSys>.Inst.Show();
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), string.Format(GText.Get(28002), mNeedClearJobSkillGold - Singleton<GPlayerData>.Inst.FakeAndGoldMoney), null, 0, SendClearMsg, 0, GText.Get(20004));
        }


    }

    private void OpenGoldStore()
    {
        Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }

    public void Rcv_036()
    {
        // Reply to the Learn request: the flag is cleared, then counters, left panel and grid are
        // refreshed and the power change is shown.
        MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, (ushort)GConst.EParticle_UI.SkillEnhance, false, mEffectObj.transform);
        onSocket = false;
        UpdatePage();
        reShowLeft();
        ReScroll(false);
        newPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
        Singleton<ShowSys>.Inst.AddPowerStep(oldPower, newPower);
        Singleton<ShowSys>.Inst.Show();
    }

	private void BounsVeiw(bool open)
	{
		if (open)
		{
			TanlentBounsPage.SetActive(true);
			mTotalAy = new ushort[mVeiwPageOb.Length];

			if (firstOpenView)
			{
				for (byte i = 0; i < mVeiwPageOb.Length; i++)
				{
					byte id = ObjNumTransToKind(i);
					// Entries 0 to 14 use the plain effect label and later entries the percent
					// label.
					if (i < 15)
					{
                        mVeiwPageOb[i].Attr.text = GFunction.ItemEffect(id);
                    }
					else
					{
                        mVeiwPageOb[i].Attr.text = GFunction.ItemEffectPercent(id);
                    }
				}
				firstOpenView = false;
			}
			sSaveMan sma = Singleton<GPlayerData>.Inst.GetWarrior(0);
			sWarriorType PlayerWarrior = Singleton<GData>.Inst.GetWarriorData(sma.ID);
			// Sums across all pages for talents of the player's job with a level above 0, using
			// the same per-level formula as reShowLeft.
			foreach (KeyValuePair<ushort, sOfficeTanlent> data in Singleton<GData>.Inst.OfficeTanlent)
			{
                sOfficeTanlent d = data.Value;
				if (d.OfficeID == PlayerWarrior.Job)
				{
                    sJobSkillPage jobSkillData = Singleton<GPlayerData>.Inst.GetJobSkill(d.OfficeType);
                    byte lv = jobSkillData.lv[d.PagePos - 1];
					if (lv != 0)
					{
                        sSkillType skillType = new sSkillType();
                        
                        skillType = Singleton<GData>.Inst.GetSkillData(d.SkillID);
                        sShareEffect effect = Singleton<GData>.Inst.GetSkillEffectData(skillType.EffectID);
                        for (int col = 0; col < effect.Column.Length; col++)
                        {
                            if (effect.Column[col].Column2 != 0)
                            {
                                // A kind missing from the table maps to entry 0 and adds there.
                                // The sum is truncated to ushort.
                                mTotalAy[KindTransToObjNum((byte)effect.Column[col].Column2)] += (ushort)(effect.Column[col].Column3 + effect.Column[col].Column4 * (lv - 1));
                            }
                        }
					}
				}
			}
			for (int j = 0; j < mVeiwPageOb.Length; j++)
			{
                mVeiwPageOb[j].Value.text = mTotalAy[j].ToString();
			}
		}
		else
		{
			TanlentBounsPage.SetActive(false);
		}
	}

	/// <summary>
	/// 根據 battltabel 呈現的順序 轉換為 enum ,0~25
	/// </summary>
	/// <param name="kind"></param>
	public byte ObjNumTransToKind(byte kind)
	{
		byte k = 0;
        // The switch is on kind + 1, so display index 0 hits case 1; indices above 25 fall to
        // default and give 0.
        switch (kind + 1)
        {
            case 1:
                k = 9;
                break;
            case 2:
                k = 6;
                break;
            case 3:
                k = 7;
                break;
            case 4:
                k = 10;
                break;
            case 5:
                k = 1;
                break;
            case 6:
                k = 2;
                break;
            case 7:
                k = 3;
                break;
            case 8:
                k = 4;
                break;
            case 9:
                k = 5;
                break;
            case 10:
                k = 21;
                break;
            case 11:
                k = 23;
                break;
            case 12:
                k = 12;
                break;
            case 13:
                k = 13;
                break;
            case 14:
                k = 17;
                break;
            case 15:
                k = 25;
                break;
            case 16:
                k = 37;
                break;
            case 17:
                k = 34;
                break;
            case 18:
                k = 35;
                break;
            case 19:
                k = 38;
                break;
            case 20:
                k = 29;
                break;
            case 21:
                k = 30;
                break;
            case 22:
                k = 31;
                break;
            case 23:
                k = 32;
                break;
            case 24:
                k = 33;
                break;
            case 25:
                k = 49;
                break;
            case 26:
                k = 51;
                break;
            default:
                break;
        }
		return k;
    }

	/// <summary>
	/// Reverse lookup by linear scan over all display indices; a kind with no match returns 0.
	/// </summary>
	public byte KindTransToObjNum(byte kind)
	{
		byte transKind = 0;
		for (byte i = 0; i < mVeiwPageOb.Length; i++)
		{
            if (ObjNumTransToKind(i) == kind)
            {
                transKind = i;
            }
		}

		return transKind;
    }

    /// <summary>
    /// Pages 0 to 4 are summed, and a talent at level L adds NEED_STAR_NUM[0] through
    /// NEED_STAR_NUM[L - 1]; level 2 adds 2 + 3 = 5. Levels must not exceed 10, the table's length.
    /// </summary>
    public ushort GetTotalUseSkillPoint()
    {
        ushort count = 0;
        for (byte j = 0; j < 5; j++)
        {
            sJobSkillPage JobPlayerData = Singleton<GPlayerData>.Inst.GetJobSkill(j);
            for (int i = 0; i < JobPlayerData.lv.Length; i++)
            {
                if (JobPlayerData.lv[i] == 0)
                {
                    continue;
                }
                else
                {
                    for (int k = 0; k < JobPlayerData.lv[i]; k++)
                    {
                        count += NEED_STAR_NUM[k];
                    }
                }
            }

        }
        return count;
    }

	/// <summary>
	/// kind 0 是國民(軍或警), 獨立的以Job作為ID 為type 下去判斷
	/// </summary>
	/// <param name="kind"></param>
	private void  GetArrayData(byte kind)
	{
        // Keeps only talents whose OfficeType is the page, whose OfficeID is non-zero and whose
        // OfficeID equals the player's job; the rest only logs the result.
        sSaveMan sma = Singleton<GPlayerData>.Inst.GetWarrior(0);
        sWarriorType PlayerWarrior = Singleton<GData>.Inst.GetWarriorData(sma.ID);
        TempArray.Clear();

        TempArray = new List<sOfficeTanlent>();
        foreach (KeyValuePair<ushort, sOfficeTanlent> data in Singleton<GData>.Inst.OfficeTanlent)
        {
            sOfficeTanlent d = data.Value;
            if (kind == d.OfficeType)
            {
                if (d.OfficeID != 0)
                {
                    if (d.OfficeID == PlayerWarrior.Job)
                    {
                      TempArray.Add(d);
                    }

                }
            }
        }
        D.log("---------------LOG----------------");
        D.log("最大數" + TempArray.Count);
        for (int i = 0; i < TempArray.Count; i++)
        {
            D.log(i + ".  職業:" + TempArray[i].OfficeID + "   分頁:" + TempArray[i].OfficeType + "   位置:" + TempArray[i].PagePos);
        }
        D.log("---------------END----------------");
    }

    private void GetSize(float a, float b, ref Image img, int pos)
    {
        // Positions map to columns 1 to 4 by % 4 with 0 read as 4, and to rows by Ceil(pos / 4).
        // For a = 6 and b = 1: columns 2 and 1, one row apart, giving size 105 by 43, mirrored
        // because s1 > s2.
        float s1 = Mathf.Abs(a % 4) == 0 ? 4 : Mathf.Abs(a % 4);
        float s2 = Mathf.Abs(b % 4) == 0 ? 4 : Mathf.Abs(b % 4);
        float s3 = Mathf.Ceil(a / 4) - Mathf.Ceil(b / 4);
		float s4 = Mathf.Abs(s1 - s2);
        // The same column gets a fixed vertical piece; other columns get a bent piece sized by the
        // column and row gaps.
        if (s4 == 0)
        {
			img.transform.parent.SetSiblingIndex(pos);
            img.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Lg_02");
            img.rectTransform.sizeDelta = new Vector2(36, 56);
            img.transform.localPosition = new Vector3(-17.6f, 21.8f, 0);
			img.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
			img.transform.parent.SetSiblingIndex(pos+1);
            img.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Lg_01");
            img.rectTransform.sizeDelta = new Vector2(17 + LINE_RANG_WIDTH * (Mathf.Abs(s4)), -45 + LINE_RANG_WIDTH * (s3));
            if (s1 > s2)
            {
                img.transform.localScale = new Vector3(-1, 1, 1);
                img.transform.localPosition = new Vector3(8.63f, 28, 0);
            }
            else
            {
                img.transform.localPosition = new Vector3(-7.5f, 28, 0);
                img.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }



    private void OpenPurchaseEvent(GameObject Obj, int Num)
	{
        MonoSingleton<UGUIManager>.Inst.NextPage(78);
	}

	public void close_UI()
	{
		MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }

    public void Last_UI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    /// <summary>
    /// Resource name used to load this window.
    /// </summary>
    public override string ResName
    {
		get { return "UI033"; }

    }


    }
