/*
 * Shows the player's warriors in a two-column infinite scroll list and decides what a click on
 * each entry does, based on which screen opened the list. OnShow sets the mode and asks WarriorSys
 * to rebuild its filtered warrior list. InitDragPanel then sizes the scroller from that list, and
 * the scroller calls SetData for each visible row and column to fill an entry and bind its click
 * handler. The tab buttons re-filter by quality through ChangeShowKind. LeftBtn and CloseUI leave
 * the page, first restoring the default list for the rank and star modes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class UI016_RoleList : BaseUGUI
{
    /// <summary>
    /// The numeric values 1 to 11 are the same codes that OnShow(int[]) reads from pageAy[0], so
    /// reordering members would break callers that pass those numbers.
    /// </summary>
    public enum eUIKind
    {
        Warrior = 1,                //武將
        Formation,                  //佈陣
        Formation_Change,           //佈陣，但不覆蓋原本的武將
        Rank_Up,                    //武將升階
        Formation_LvUp,             //陣型升級    
        WarriorStar,                //武將升星
        Faction_Dispatch,           //軍隊
        defultPublic,               //預設公開挑選
        InternalAffairs_Build,      //內政
        Pet,                        //寵物馴化對象
        Pet_Ties,                   //寵物繫綁武將
    }

    /// <summary>
    /// Holds references that ResetBtn finds under each "WarriorUnitN" child: Text1, Text2 and Text3
    /// go to Lv, Name and State, and Icon goes to Icon.
    /// </summary>
    public struct WarriorUnit
    {
        public GameObject self;
        public Text Lv;
        public Text Name;
        public Text State;
        public Image Icon;
    }

    #region Var
    [SerializeField]
    InfiniteScrollSys mScrollSys;
    /// <summary>
    /// Sets the default length of mAptBtnObj.
    /// </summary>
    public const int APT_BTN_COUNT = 6;
    /// <summary>
    /// Each scroll row holds this many entries; SetData and ResetBtn both use it to turn a row and
    /// column into a flat index.
    /// </summary>
    public const byte WAR_ROW_COUNT = 2;                // 個界面一列數量
    /// <summary>
    /// The float copy lets InitDragPanel divide without integer truncation, so it must be kept
    /// equal to WAR_ROW_COUNT.
    /// </summary>
    public const float FLOAT_WAR_ROW_COUNT = 2f;

    //角色啊
    byte mNowManIdx = 0;
    /// <summary>
    /// The quality filter chosen by the tabs; OnShow resets it to All, and the Faction_Dispatch
    /// mode can set it from the caller.
    /// </summary>
    WarriorSys.ShowAptKind mShowAptKind;

	[UnityEngine.SerializeField]
	UnityEngine.UI.Button[] mAptBtnObj = new UnityEngine.UI.Button[APT_BTN_COUNT];
    public Text mLeftBtnText;
    public Text mWarriorNumText;

    /// <summary>
    /// The warrior being ranked or starred. Set from pageAy[1] in modes 4 and 6 and passed back to
    /// WarriorSys when the tabs re-filter.
    /// </summary>
    public byte mNowRankIdx = 0;
    /// <summary>
    /// The current mode. It decides click behaviour in SetData and the back and filter behaviour in
    /// LeftBtn, CloseUI and ChangeShowKind.
    /// </summary>
    eUIKind mUIKind = eUIKind.Warrior;
    /// <summary>
    /// The slot on the rank-up or star-up page that a picked warrior fills; it is passed to
    /// SetRankUP.
    /// </summary>
    byte RankSelectPos;
    /// <summary>
    /// The index in FormationSys.mFormaLvUpAy that a click in Formation_LvUp mode writes to.
    /// </summary>
    byte FormationLvPos;
    /// <summary>
    /// The arms limit that Faction_Dispatch mode passes to UpdateWarriorArmsList.
    /// </summary>
    byte ArmsLimit;
    /// <summary>
    /// True when Faction_Dispatch was opened with a fixed quality; the tabs are then disabled and
    /// ChangeShowKind returns without re-filtering.
    /// </summary>
    bool AptPageBtnActive;
    #endregion

    #region New

    WarriorUnit[] mWarriorUnit;
    public MultiGroupManager mTagGroup;

    public Text mNowWarText;
    #endregion

    #region Handle
    /// <summary>
    /// 武將狀態
    /// </summary>
    /// <param name="count"></param>
    /// <param name="num"></param>
    /// <param name="unit"></param>
    public void SetData(int count, int num, ref RoleListUnit.SRoleListUnit unit)
    {
        // Flattens row and column into a list position, narrowed to a byte. For example, row 3,
        // column 1 gives 3 * 2 + 1 = 7.
        byte index = (byte)(count * WAR_ROW_COUNT + num);
        byte manIdx = byte.MaxValue;
        unit.Dot.SetActive(false);

        // A default sSaveMan has ID 0. Positions past the list end, or a list slot holding
        // byte.MaxValue, keep that default and fall into the hidden branch below.
        sSaveMan temp = new sSaveMan();
        if (index < Singleton<WarriorSys>.Inst.GetWarriorDataCount())
        {
            manIdx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx(index);
            if (manIdx != byte.MaxValue)
            {
                temp = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
            }
        }

        // An empty slot hides both the warrior and the null placeholder.
        if (temp.ID == 0)
        {
            unit.WarriorObj.SetActive(false);
            unit.NullObj.SetActive(false);
        }
        else
        {
            unit.WarriorObj.SetActive(true);
            unit.NullObj.SetActive(false);
            sWarriorType warTemp = Singleton<GData>.Inst.GetWarriorData(temp.ID);

            unit.Icon.sprite = GFunction.GetWarriorIcon(temp.ID);
            unit.Name.color = GFunction.GetWarColorLv(warTemp.Rarity);
            unit.Apt.sprite = GFunction.GetColorLvIcon((byte)(warTemp.Rarity + 1));
            unit.Level.text = string.Format(GText.Get(20008), temp.Level.Lv);
            unit.Nation.color = GColor.GetNationColor(warTemp.Nation);
            unit.Job.text = GFunction.GetJobStr(warTemp.Job);
            unit.Rank.sprite = GFunction.GetRankStarIcon(temp.Rank);
            unit.Ran2.sprite = GFunction.GetLvRankIcon(warTemp.Rank);
            // The player's own character shows the player name and hides the nation panel. Every
            // other warrior shows the table name and nation.
            if (Singleton<WarriorSys>.Inst.IsPlayer(manIdx))     //自己
            {
                unit.Nation.transform.parent.gameObject.SetActive(false);
                unit.Name.text = Singleton<GPlayerData>.Inst.Name;
            }
            else
            {
                unit.Nation.transform.parent.gameObject.SetActive(true);
                unit.Rank.transform.parent.gameObject.SetActive(true);
                unit.Name.text = GText.Get(warTemp.Name);
                unit.Nation.text = GFunction.GetNationStr(warTemp.Nation);
            }

            Button btn = unit.WarriorObj.GetComponent<Button>();
            // The same unit can be filled by a later call, so old listeners are removed first;
            // otherwise one click would fire the handlers of several warriors.
            btn.onClick.RemoveAllListeners();
            switch (mUIKind)        //每種UI點擊後的行為
            {
                case eUIKind.Warrior:
                    // The dot flag is cleared before GetWarriorDot runs for this entry.
                    Singleton<TrainOverviewSys>.Inst.ClearDotFlag();
                    unit.Dot.SetActive(Singleton<WarriorSys>.Inst.GetWarriorDot(manIdx, true));
                    btn.onClick.AddListener(delegate { Singleton<WarriorSys>.Inst.OpenWarriorUI(manIdx); });
                    break;
                case eUIKind.Formation:
                    // Only states 0 and 1 are recalculated. The state becomes 1 if the warrior is
                    // in the current team's batMan, otherwise 0. This changes only the local copy,
                    // which feeds the state text and colour at the end of the method.
                    if (temp.State == 0 || temp.State == 1)
                    {
                        byte nowTeamIdx = Singleton<FormationSys>.Inst.GetNowTeampTeam();
                        sBattlePosAy nowFormation = Singleton<FormationSys>.Inst.GetFormation(nowTeamIdx);
                        for (int i = 0; i < nowFormation.batMan.Length; i++)
                        {
                            if (manIdx == nowFormation.batMan[i].WIdx)
                            {
                                temp.State = 1;
                                break;
                            }
                            else
                            {
                                temp.State = 0;
                            }
                        }
                        btn.onClick.AddListener(delegate { Singleton<FormationSys>.Inst.SetNewFormation(manIdx); });
                    }
                    break;
                case eUIKind.Formation_Change:
                    // Same state check as Formation, but a click calls SetChangeFormation instead
                    // of SetNewFormation.
                    if (temp.State == 0 || temp.State == 1)
                    {
                        byte nowTeamIdx = Singleton<FormationSys>.Inst.GetNowTeampTeam();
                        sBattlePosAy nowFormation = Singleton<FormationSys>.Inst.GetFormation(nowTeamIdx);
                        for (int i = 0; i < nowFormation.batMan.Length; i++)
                        {
                            if (manIdx == nowFormation.batMan[i].WIdx)
                            {
                                temp.State = 1;
                                break;
                            }
                            else
                            {
                                temp.State = 0;
                            }
                        }
                        btn.onClick.AddListener(delegate { Singleton<FormationSys>.Inst.SetChangeFormation(manIdx); });
                    }
                    break;
                // Rank-up and star-up both send the picked warrior and the target slot to
                // SetRankUP.
                case eUIKind.Rank_Up:
				case eUIKind.WarriorStar:
					btn.onClick.AddListener(delegate { Singleton<WarriorSys>.Inst.SetRankUP(manIdx, RankSelectPos); });
					break;
				case eUIKind.Formation_LvUp:
					// The level-up window is looked up once per SetData call and captured by the
					// handler below.
					UI028_FormationLvUp _ui028 = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UGUIManager.WindowID.FormationLvup) as UI028_FormationLvUp;
					btn.onClick.AddListener(delegate
					{
						// Empties every level-up slot that already holds this warrior, refreshing
						// that slot and hiding its model, so that after the write below the
						// warrior sits only in FormationLvPos.
						for (int i = 0; i < Singleton<FormationSys>.Inst.mFormaLvUpAy.Length; i++)
						{
							if (Singleton<FormationSys>.Inst.mFormaLvUpAy[i].WIdx == manIdx)
							{
								Singleton<FormationSys>.Inst.mFormaLvUpAy[i].WIdx = 255;
								_ui028.UpdateUI((byte)i);
                                RenderTextureManager.HideModel(i);
							}
						}
						Singleton<FormationSys>.Inst.mFormaLvUpAy[FormationLvPos].WIdx = manIdx;
						// Returns to the previous page once the slot is filled.
						MonoSingleton<UGUIManager>.Inst.LastPage();
					});
					break;
				case eUIKind.InternalAffairs_Build:
					// manIdx is a local of this call, so each listener captures the index of its
					// own entry; the extra copies here and below hold the same value.
					byte BuildManIdx = manIdx;
					btn.onClick.AddListener(delegate
					{
						Singleton<InternalAffairsSys>.Inst.SelectWarriorCallBack(BuildManIdx);
						MonoSingleton<UGUIManager>.Inst.LastPage();
					});
					break;
				case eUIKind.Faction_Dispatch:      //佈陣選角
					byte CallManIdx = manIdx;
					btn.onClick.AddListener(delegate
					{
						// The selection is stored on WarriorSys before the event fires, so
						// listeners read it from mLastRoleListSelect.
						Singleton<WarriorSys>.Inst.mLastRoleListSelect = CallManIdx;
						Singleton<WarriorSys>.Inst.CilckWarriorEvent.Invoke();
					});
					break;
				case eUIKind.defultPublic:          //佈陣選角
					byte WarIndex = manIdx;
					btn.onClick.AddListener(delegate
					{
						Singleton<WarriorSys>.Inst.mLastRoleListSelect = WarIndex;
						Singleton<WarriorSys>.Inst.CilckWarriorEvent.Invoke();
					});
					break;
                // Pet and Pet_Ties both hand the warrior index to PetSys.OnSelectWarrior.
                case eUIKind.Pet:
                    byte manIdx_pet = manIdx;
                    btn.onClick.AddListener(delegate { Singleton<PetSys>.Inst.OnSelectWarrior(manIdx_pet); });
                    break;
                case eUIKind.Pet_Ties:
                    byte manIdx_ties = manIdx;
                    btn.onClick.AddListener(delegate { Singleton<PetSys>.Inst.OnSelectWarrior(manIdx_ties); });
                    break;
            }

			// Runs for every filled entry, so in the Formation modes it shows the recalculated
			// state.
			unit.State.text = GFunction.GetStateStr(temp.State);
			unit.State.color = GColor.GetStateColor(temp.State);
		}
    }

    /// <summary>
    /// The scroller is initialised once, when the UI resource finishes loading.
    /// </summary>
    protected override void OnLoadComplete()
    {
        mScrollSys.Init();
    }

    public void InitDragPanel()
    {
        // Rows are rounded up so an odd count gets a half-filled last row. For example, 5 warriors
        // / 2f = 2.5 gives 3 rows.
        int warListTotalCount = Singleton<WarriorSys>.Inst.GetWarriorDataCount();
        int count = Mathf.CeilToInt(warListTotalCount / FLOAT_WAR_ROW_COUNT);
        mScrollSys.CommonExpand(count);
        // Clears the flag on WarriorSys once the scroller has been resized for the current list.
        Singleton<WarriorSys>.Inst.UpdateRoleListFlag = false;
    }
    #endregion


    #region New Handle
    /// <summary>
    /// Caches the entry widgets of each row object. Row i, child WarriorUnit(j+1) goes to slot i *
    /// 2 + j; for example, row 1, column 0 goes to slot 2.
    /// </summary>
    public void ResetBtn(GameObject[] objAy)
    {
        mWarriorUnit = new WarriorUnit[objAy.Length * 2 + 1];
        for (int i = 0; i < objAy.Length; i++)
        {
            for (int j = 0; j < WAR_ROW_COUNT; j++)
            {
                GameObject holderObj = GameObjectUtil.FindChildGameObjectByName(objAy[i], string.Format("WarriorUnit{0}", j + 1));
                // A missing child or sub-part is skipped, which leaves that field or slot at its
                // default.
                if (holderObj == null) continue;

                mWarriorUnit[i * WAR_ROW_COUNT + j].self = holderObj;
                GameObject objTemp = GameObjectUtil.FindChildGameObjectByName(holderObj, "Text1");
                if (objTemp)
                {
                    mWarriorUnit[i * WAR_ROW_COUNT + j].Lv = objTemp.GetComponent<Text>();
                }
                objTemp = GameObjectUtil.FindChildGameObjectByName(holderObj, "Text2");
                if (objTemp)
                {
                    mWarriorUnit[i * WAR_ROW_COUNT + j].Name = objTemp.GetComponent<Text>();
                }
                objTemp = GameObjectUtil.FindChildGameObjectByName(holderObj, "Text3");
                if (objTemp)
                {
                    mWarriorUnit[i * WAR_ROW_COUNT + j].State = objTemp.GetComponent<Text>();
                }
                objTemp = GameObjectUtil.FindChildGameObjectByName(holderObj, "Icon");
                if (objTemp)
                {
                    mWarriorUnit[i * WAR_ROW_COUNT + j].Icon = objTemp.GetComponent<Image>();
                }
            }
        }
    }

    /// <summary>
    /// Every mode goes back one page. Rank_Up and WarriorStar first rebuild the full list, Normal
    /// and NoPlayer respectively, so the next screen does not see the filtered list.
    /// </summary>
    public void LeftBtn()
    {
        switch (mUIKind)
        {
            case eUIKind.Warrior:
                GoLastUI();
                break;
            case eUIKind.Formation:     //選武將
                GoLastUI();
                break;
            case eUIKind.Formation_Change:     //選武將
                GoLastUI();
                break;
            case eUIKind.Rank_Up:       //升階
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
                GoLastUI();
                break;
            case eUIKind.WarriorStar:       //升星
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.NoPlayer);
                GoLastUI();
                break;
            case eUIKind.Formation_LvUp:           //陣型升級選武將
            case eUIKind.Faction_Dispatch:
            case eUIKind.defultPublic:
                MonoSingleton<UGUIManager>.Inst.LastPage();
                break;
            case eUIKind.Pet:
                GoLastUI();
                break;
            case eUIKind.Pet_Ties:
                GoLastUI();
                break;
            default:
                MonoSingleton<UGUIManager>.Inst.LastPage();
                break;
        }
    }

    void GoLastUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    /// <summary>
    /// Restores the list in the same way as LeftBtn for the rank and star modes. It then sends the
    /// formation to FormationSys in every mode before going back.
    /// </summary>
    public void CloseUI()
    {
        switch (mUIKind)
        {
            case eUIKind.Rank_Up:
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
                break;
            case eUIKind.WarriorStar:
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.NoPlayer);
                break;
        }
        Singleton<FormationSys>.Inst.SendFormation();
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    /// <summary>
    /// Maps the tab button's name to a quality filter; B01 and any unknown name both mean All.
    /// </summary>
    public void ChangeShowKind(GameObject obj)
    {
        switch (obj.name)
        {
            case "B01":
            default:
                mShowAptKind = WarriorSys.ShowAptKind.All;
                break;
            case "B02":
                mShowAptKind = WarriorSys.ShowAptKind.GREEN;
                break;
            case "B03":
                mShowAptKind = WarriorSys.ShowAptKind.BLUE;
                break;
            case "B04":
                mShowAptKind = WarriorSys.ShowAptKind.PURPLE;
                break;
            case "B05":
                mShowAptKind = WarriorSys.ShowAptKind.GOLD;
                break;
            case "B06":
                mShowAptKind = WarriorSys.ShowAptKind.RED;
                break;
        }

        // Each mode rebuilds its list with its own filter. Rank and star keep the rank target; the
        // arms and internal-affairs modes use their own queries.
        switch (mUIKind)
        {
            case eUIKind.Rank_Up:
            case eUIKind.WarriorStar:
                Singleton<WarriorSys>.Inst.UpdateWarriorList(mNowRankIdx, mShowAptKind);   //依品質、等級ID 改變武將顯示狀況
                break;
            case eUIKind.Formation_LvUp:
            case eUIKind.defultPublic:
                Singleton<WarriorSys>.Inst.UpdateWarriorList(mShowAptKind, WarriorSys.ShowKind.NoUse, WarriorSys.OutListKind.NoPlayer);   //依品質、等級ID 改變武將顯示狀況
                break;
            case eUIKind.Faction_Dispatch:
                // While the quality is fixed by the caller, the click is ignored and the list,
                // scroll and tab states are left as they are.
                if (AptPageBtnActive)
                {
                    return;
                }
                Singleton<WarriorSys>.Inst.UpdateWarriorArmsList(mShowAptKind, ArmsLimit, true);
                break;
            case eUIKind.InternalAffairs_Build:
                Singleton<WarriorSys>.Inst.UpdateInternalAffairsBuildWarriorList(Singleton<InternalAffairsSys>.Inst.mSelectBuildCountry,
                                                                                 Singleton<InternalAffairsSys>.Inst.mSelectBuildJobKind,
                                                                                 mShowAptKind, WarriorSys.ShowKind.NoUse, WarriorSys.OutListKind.NoPlayer);
                break;
            default:
                Singleton<WarriorSys>.Inst.UpdateWarriorList(mShowAptKind, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);   //依品質、等級ID 改變武將顯示狀況
                break;
        }
        // After the list changes, the scroller is resized and sent back to the top before its data
        // is refreshed.
        InitDragPanel();
        mScrollSys.MoveToSomeOneForOneUnit(0);
        mScrollSys.RefreshData();
        UpdateAptPageBtn();
        UpdateNoWarriorText();
    }

    /// <summary>
    /// In the shown code this always re-enables every tab.
    /// </summary>
    void UpdateAptPageBtn()
    {
        AptPageBtnInteractable(true);
    }

    void AptPageBtnInteractable(bool flag)
    {
        // One tab per ShowAptKind value: tab 0 is All and the following tabs match the quality
        // values in order.
        byte _max = GUtil.ToByte(Enum.GetValues(typeof(WarriorSys.ShowAptKind)).Length); /// 頁籤結構對應Tagindex點選時改變狀態
        for (byte i = 0; i < _max; i++)                                                                           /// 01:全部, 02..06等於 品質enum
        {
            mTagGroup.SetButtonInteractable(i, flag);
        }
    }

    /// <summary>
    /// 更新武將持有量
    /// </summary>
    void UpdateWarriorNum()
    {
        // Fills the stored format text with the current warrior count and the possession limit.
        mWarriorNumText.text = string.Format(GText.Get(20146),
                                             Singleton<GPlayerData>.Inst.GetWarriorCount(),
                                             Singleton<GPlayerData>.Inst.WarriorPossessionLimit);
    }
    #endregion

    #region Callback
    /// <summary>
    /// A plain show always resets to Warrior mode with no filter. It then scrolls to the row given
    /// by GetIdxByWarIdx for NowRoleListIdx / 2. For example, index 5 uses integer division to give
    /// 2.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            mTagGroup.OnTabBtnClickEvent(0);
            mNowManIdx = Singleton<WarriorSys>.Inst.NowRoleListIdx;

            mUIKind = eUIKind.Warrior;
            mShowAptKind = WarriorSys.ShowAptKind.All;
            UpdateAptPageBtn();
            Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
            UpdateUIBtn();
            InitDragPanel();
            mScrollSys.MoveToSomeOneForOneUnit(Singleton<WarriorSys>.Inst.GetIdxByWarIdx((ushort)Mathf.FloorToInt(mNowManIdx / 2)));
            mScrollSys.RefreshData();
            UpdateWarriorNum();
            UpdateNoWarriorText();
        }
    }

    /// <summary>
    /// pageAy[0] picks the mode, and the later elements carry mode-specific data. An unknown code
    /// leaves mUIKind and the list from the previous opening.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        mTagGroup.OnTabBtnClickEvent(0);
        mShowAptKind = WarriorSys.ShowAptKind.All;
        UpdateAptPageBtn();

        // Each case sets the mode and its parameters and rebuilds the WarriorSys list. Case 6 does
        // not rebuild it and uses whatever list WarriorSys already holds.
        switch (pageAy[0]) // eUIkind
        {
            case 1:         //選武將的下一頁是武將詳細資訊
                mUIKind = eUIKind.Warrior;
                mNowManIdx = (byte)pageAy[1];
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
                break;
            case 2:         //選武將給佈陣
                mUIKind = eUIKind.Formation;
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
                break;
            case 3:         //選武將給佈陣但不替換原有的，會新拿一個位置
                mUIKind = eUIKind.Formation_Change;     
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
                break;
            case 4:         //選武將升階,選到武將會直接替換並回到RankUP頁面
                mUIKind = eUIKind.Rank_Up;
                mNowRankIdx = (byte)pageAy[1];  //升階武將
                RankSelectPos = (byte)pageAy[2];
                Singleton<WarriorSys>.Inst.UpdateWarriorList(mNowRankIdx, WarriorSys.ShowAptKind.All);
                break;
            case 5:         //陣型升級選武將
                mUIKind = eUIKind.Formation_LvUp;
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.NoUse, WarriorSys.OutListKind.NoPlayer);
                mNowManIdx = 0;
                FormationLvPos = (byte)pageAy[1];
                break;
			case 6:         //武將升星,到武將會直接替換並回到WarStar頁面
				mUIKind = eUIKind.WarriorStar;
				mNowRankIdx = (byte)pageAy[1];  //升星武將
				mNowManIdx = Singleton<WarriorSys>.Inst.NowRoleListIdx;
				RankSelectPos = (byte)pageAy[2];
				break;
            case 7: //出征軍隊武將List
                mUIKind = eUIKind.Faction_Dispatch;
                mNowManIdx = (byte)pageAy[1];
                // pageAy[2] is cast straight to a quality filter. Any value other than All locks
                // the tabs on that quality.
                mShowAptKind = (WarriorSys.ShowAptKind)pageAy[2];
                ArmsLimit = (byte)pageAy[3];
                AptPageBtnActive = mShowAptKind != WarriorSys.ShowAptKind.All;
                Singleton<WarriorSys>.Inst.UpdateWarriorArmsList(mShowAptKind, ArmsLimit, true);
                // Selects the tab whose index equals the quality value, which matches the tab
                // order set up in AptPageBtnInteractable.
                mTagGroup.OnTabBtnClickEvent(GUtil.ToInt(mShowAptKind));
                AptPageBtnInteractable(!AptPageBtnActive);
				break;
			case 8://優先佈陣武將狀況
				mUIKind = eUIKind.defultPublic;
				Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.NoUse, WarriorSys.OutListKind.NoPlayer);
				mNowManIdx = (byte)pageAy[1];
				break;
			case 9: //內政武將List
				mUIKind = eUIKind.InternalAffairs_Build;
				Singleton<WarriorSys>.Inst.UpdateInternalAffairsBuildWarriorList(Singleton<InternalAffairsSys>.Inst.mSelectBuildCountry,
                                                                                 Singleton<InternalAffairsSys>.Inst.mSelectBuildJobKind,
                                                                                 mShowAptKind, WarriorSys.ShowKind.NoUse, WarriorSys.OutListKind.NoPlayer);
				break;
            case 10:
                mUIKind = eUIKind.Pet;
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
                break;
            case 11:
                mUIKind = eUIKind.Pet_Ties;
                // pageAy[1] is narrowed to a byte and passed to the list query as a one-element
                // array.
                byte petId = (byte)pageAy[1];
                Singleton<WarriorSys>.Inst.UpdateWarriorForWarAyList(new ushort[] { petId });
                break;
        }

        UpdateUIBtn();
        InitDragPanel();
        // Here mNowManIdx is used directly as the scroll target, unlike the halved and mapped
        // index used in OnShow(bool).
        mScrollSys.MoveToSomeOneForOneUnit(mNowManIdx);
        mScrollSys.RefreshData();
        UpdateWarriorNum();
        UpdateNoWarriorText();
    }

	/// <summary>
	/// 更新武將List文字
	/// </summary>
	public void UpdateNoWarriorText()
    {
        // The empty-list text appears only when WarriorSys reports zero warriors in the current
        // list.
        if (Singleton<WarriorSys>.Inst.GetWariiorNum() == 0)
        {
            mNowWarText.gameObject.SetActive(true);
        }
        else
        {
            mNowWarText.gameObject.SetActive(false);
        }
    }

    //設定換UI左邊的Btn顯示字體
    void UpdateUIBtn()
    {
        // In the shown code both branches set the same text id, so every mode gets the same
        // left-button label.
        switch(mUIKind)
        {
            case eUIKind.Warrior:
			case eUIKind.Formation:
			case eUIKind.Formation_Change:
			case eUIKind.Rank_Up:
				mLeftBtnText.text = GText.Get(20003);
                break;
            default:
				mLeftBtnText.text = GText.Get(20003);
                break;
        }
    }
    #endregion

    /// <summary>
    /// Identifies the UI resource this window loads from.
    /// </summary>
    public override string ResName
    {
        get
        {
            return "UI016";
        }
    }
}
