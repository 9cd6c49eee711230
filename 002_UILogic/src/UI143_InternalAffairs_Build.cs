/*
 * Drives a Unity screen that manages one fortress area: a city-info tab plus one tab per land
 * slot, each showing a build page or a stage page taken from a shared pool. OnShow reads the area
 * and slot, maps each land slot to a pool page through SetPageCount, and opens the info tab. Tab
 * clicks pick the page, then fill it: the build carousel, or for stage pages a sub-tab for
 * garrison heroes, income or level requirements. Land state codes decide which button action runs.
 * While a land is on a timer, Update polls the countdown and sends a protocol request when it
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
//建築物內政臺
public partial class UI143_InternalAffairs_Build : BaseUGUI
{
	/// <summary>
	/// 1-based area number; m_CityData indexes FortressAy with m_AreaID - 1, so it must be set
	/// before any city data is read.
	/// </summary>
	private int m_AreaID = 0;
	/// <summary>
	/// 1-based land slot of the open tab; 0 means the city-info tab, and land reads use
	/// LandAy[m_AreaIndex - 1].
	/// </summary>
	private int m_AreaIndex = 0;
	/// <summary>
	/// Reads and writes go straight to the shared InternalAffairsSys data, so this screen keeps no
	/// copy of the fortress.
	/// </summary>
	private sFortressInfo m_CityData
	{
		get { return Singleton<InternalAffairsSys>.Inst.m_InternalAffairsData.FortressAy [m_AreaID - 1]; }
		set { Singleton<InternalAffairsSys>.Inst.m_InternalAffairsData.FortressAy [m_AreaID - 1] = value; }
	}
	//內政建築物Post技能By庭院
	public int m_BuildMaxSlideCount{get{return Singleton<GData>.Inst.GetInternalAffairsBuildShowDataPageCount();}}//最大頁面數
    /// <summary>
    /// Index of the item the build carousel has scrolled to; Click_RLBtn keeps it within 0 to
    /// m_BuildMaxSlideCount - 1.
    /// </summary>
    public int m_BuildSetIndex { get { return m_ScrollBuildSys.NowItemNo(); } }//選取物
	//----------------------PageArray---------------------
	public GameObject[]m_PageArray;//頁面陣列
    public GameObject[] m_PageBtnAy;//按鈕陣列
    public Text[] m_PageNameAy;
	/// <summary>
	/// Pool of page objects, in the same order as EPage; its index is the page kind passed to
	/// SetPageBtn.
	/// </summary>
	public GameObject[]m_AllObj;//所有頁面
	/// <summary>
	/// Values match m_AllObj indices, so BtnIndex on m_AllObj can be cast to this enum.
	/// </summary>
	private enum EPage : byte
	{ 
		PageInfo,
		PageBuild,
		PageStage,
	}
	/// <summary>
	/// Last tab accepted by Click_Page, used to restore the tab highlight when a click on an
	/// unopened land is turned away.
	/// </summary>
	public int m_SetPage = 0;
	public MultiGroupManager m_BtnMag;//按鈕陣列
	/// <summary>
	/// Sub-page objects in ESmallPage order; Click_SmallPage uses the clicked object's index here
	/// as the sub-page kind.
	/// </summary>
	public GameObject[]m_BtnPageArray;//子頁面陣列
	public MultiGroupManager m_SmallBtnMag;//子按鈕陣列

	/// <summary>
	/// Values match m_BtnPageArray indices.
	/// </summary>
	private enum ESmallPage : byte
	{ 
		SmallPageStagnation,
		SmallPageStageInfo,
		SmallPageLVUPInfo,
	}
	//----------------------BTN---------------------
	[Header("基礎建設資訊")]
    //SmallPage
	public Text m_SmallPage_1;
	public Text m_SmallPage_2;
	public Text m_SmallPage_3;
	//城市資訊
    public RawImage m_CityTexture;//貼圖
    public Text m_TextCityName;//地名
    public Text m_BtnCityUp;//升等按鈕
    public GameObject m_CityNeedObj;//升等所需物
    public Text m_TextCityUpNeed;
    public Text m_BtnSpaceUp;//擴充按鈕
    public GameObject m_SpaceNeedObj;//擴充所需物
    public Text m_TextBuildUpNeed;
    public Text m_TitleCitySup;//城市加成效果
    public Text[] m_TextCityExplainAy;
    public Text m_CitySpace;//擴充地區
    public Text m_TextUseSpace;//目前使用地區
    public Text m_TextMaxSpace;//最高擴充地區

	//建物地區資訊--Select
    public Text m_BuildTitle;//建物地區選單
    public InfiniteScrollSys m_ScrollBuildSys;//建物地區物件群
    public GameObject m_BuildBtnObj;//建物地區物件
	
    public Text m_LandName;//地區名稱
    public Text m_LandReward;//地區獲得
    public Text m_BuildExplain;//說明
    public Text m_BuildRank;//官階限制
    public Text m_BuildSpent;//花費
    public Text m_BuildSpace;//使用土地
    public Text m_BuildMaxCount;//擴充上限
    public Text m_BuildNeedItem;//需求所需物
    public RawImage m_BuildTexture;//圖片
    public Text m_TextBuildName;//物件名稱-武將庭院...
    //建物地區資訊--State
    public Text m_BtnLandUp;//升級按鈕
    public Text m_BtnLandBreak;//解體按鈕
    public Text m_TextNeedTime;//升級時間
    public GameObject m_ExpObj;
    public Text m_TextExp;//經驗值
    public Image m_ExpBar;//經驗值
    public Text m_TextBtnLandUp;//按鈕文字
	
	//建物地區名稱
	private bool m_IsBuildLvUp = false;
	/// <summary>
	/// m_IsBuildLvUp above is set only by SetBuildExp and decides whether Click_StageUp allows a
	/// level-up.
	/// </summary>
	public Text m_ExplainTitle;//庭院簡介
	public Text m_StageExplain;//簡介內容
	//---------------HeroInfo-------------------
	public Text m_HeroInto;//武將陣容
	/// <summary>
	/// Groups the widgets of one hero portrait; the fields are component references, so writes made
	/// through a copy of the struct still reach the scene.
	/// </summary>
	[System.Serializable]
		public struct sWarIconInfoObj
	{
		public Image WarIcon;//圖片
		public Text Nation;
		public Text Name;
		public Image Star;
		public Image Apt;
	}
	//General
	public GameObject m_OneHeroObj;
	public sWarIconInfoObj m_OneHeroInfo;
	public Text m_TextOneFire;
	public Text m_TextOneSpeed;
	public Text m_TextConutryName;
	public Text m_TextCount;
	public GameObject m_OneHeroInfoObj;
	public GameObject m_OneHeroNationObj;
	//Captain
	public GameObject m_ThreeHeroObj;
	/// <summary>
	/// Needs at least as many entries as a land's Garrison array, because SetThreeHeroStagnationUI
	/// indexes the two arrays together.
	/// </summary>
	public sWarIconInfoObj[] m_ThreeHeroInfo;
	public Text m_TextThreeFire;

	
	//---------------LevelUpInfo Or PointInfo-------------------
	public InfiniteScrollSys m_ScrollLvUpSys;//戰力物件群
	public Text m_LandNameLvInfo;//地名
	public Text m_LandlvItem;//級
	public InfiniteScrollSys m_ScrollPointSys;//開發事項物件群
	public Text m_LandNameBuildInfo;//地名
	public Text m_LandNameLBuildTime;//建造時間
	public Text m_LandRewardBuildItem;//建造效果
	public Text m_DownInfo;//升1級需求物

	/// <summary>
	/// Level table of the current building, loaded by SetSmallPageBtn; the scroll row callbacks
	/// index it by row number.
	/// </summary>
	private List<sInternalAffairsLandData> m_SameBuildList;

	//---------------CDSetting-------------------
	private bool m_IsUpLandData = false;

	/// <summary>
	/// Only logs missing arrays; it does not stop the screen from running.
	/// </summary>
	void Start()
	{
		if( m_PageArray == null )
		{	
			Debug.LogError( "PageArray is null" );
		}
		if( m_BtnPageArray == null )
		{
			Debug.LogError( "m_BtnPageArray is null" );
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// m_IsUpLandData is set by SetBuildBtnStr and cleared by hiding, page changes and timer
		// expiry, so the countdown is polled only while a timed land is on screen.
		if( m_IsUpLandData )
		{
			SetLandUpdateTime();
		}	
	}
	
	//---------------以下為Coding Zone-------------------
    void SetLandUpdateTime()
    {
         // Once the timer is up the protocol request is sent and polling stops, so the request
         // goes out only once until SetBuildBtnStr turns polling back on.
         if (Singleton<InternalAffairsSys>.Inst.GetTimeUP(m_AreaID, m_AreaIndex))
         {
             Singleton<InternalAffairsSys>.Inst.SetProtocol_25_29((byte)m_AreaID, (byte)m_AreaIndex);
             m_IsUpLandData = false;
         }
         else
         {
             // Until then the remaining-time text is refreshed every frame.
             m_TextNeedTime.text = Singleton<InternalAffairsSys>.Inst.GetWaitTime(m_AreaID, m_AreaIndex);
         }
    }
    public override string ResName
    {
        get
        {
            return "UI143";
        }
    }
    /// <summary>
    /// Buttons are created before the texts are set; neither step depends on area data, so both run
    /// once at load and not on each show.
    /// </summary>
    protected override void OnLoadComplete()
    {
        BuildInstObj();
        SetUIText();
    }
    protected override void OnShow(bool isShow)
    {
        if (isShow == true )
        {
            D.log("OnShow is true");
        }
        else
        {
			// Hiding stops the countdown polling so no expiry request is sent for a screen that is
			// not visible.
			m_IsUpLandData = false;
            D.log("OnShow is false");
        }
        base.OnShow(isShow);
    }
    /// <summary>
    /// Expects iparams[0] = area ID and iparams[1] = land slot.
    /// </summary>
    protected override void OnShow(int[] iparams)
    {
        // With fewer than two values the method returns before base.OnShow, so the screen state is
        // left as it was.
        if (iparams.Length > 1)
        {
            m_AreaID = iparams[0];
        }
        else
        {
            D.error("沒有參數");
            return;
        }

        // The slot is taken only when more than two values arrive; with exactly two, m_AreaIndex
        // keeps its previous value.
        if (iparams.Length > 2)
        {
            m_AreaIndex = iparams[1];
        }
        // Order matters: the info tab is opened first, then the land tabs are mapped to pool pages
        // for this area.
        m_SetPage = 0;
        DefaultFirstPage();
        SetPageCount();
        base.OnShow(iparams);
    }
    /// <summary>
    /// Selects tab 0 in the button group, shows only m_PageArray[0] and fills the city info.
    /// </summary>
    void DefaultFirstPage()
    {
        SetPage(0, m_BtnMag);
        OpenPage(m_PageArray, m_PageArray[0]);
        SetPageBtn(0);
    }
    void SetPageCount()
    {
        // Example: with three lands and a four-entry m_PageArray, lands 0 to 2 map to slots 1 to
        // 3; a fourth land would hit the length check and stop the loop.
        for (byte i = 0; i < m_CityData.LandAy.Length; i++)
        {
            if (m_PageArray.Length <= i + 1)
            {
                D.warn("null Obj");
                break;
            }
            // A state of 0 leaves the slot's page object unchanged and hides its button.
            if( m_CityData.LandAy[i].State > 0 )
            SetUIPage(m_CityData.LandAy[i].State, i + 1);
            m_PageBtnAy[i + 1].SetActive(m_CityData.LandAy[i].State > 0);
        }
    }
    /// <summary>
    /// iIndex is the tab slot, one above the land index, which is why the default branch reads
    /// LandAy[iIndex - 1].
    /// </summary>
    private void SetUIPage(byte iStateID, int iIndex)
    {
        switch ((InternalAffairsSys.EBtnPicType)iStateID)
        {
            case InternalAffairsSys.EBtnPicType.NotBuild:
            case InternalAffairsSys.EBtnPicType.Open:
                // Unbuilt and open lands share the build page and are labelled by their state
                // text.
                m_PageArray[iIndex] = m_AllObj[GUtil.ToByte(EPage.PageBuild)];
                m_PageNameAy[iIndex].text = Singleton<InternalAffairsSys>.Inst.m_TextLandState[iStateID];
                break;
            case InternalAffairsSys.EBtnPicType.Building:
                m_PageArray[iIndex] = m_AllObj[GUtil.ToByte(EPage.PageStage)];
                m_PageNameAy[iIndex].text = Singleton<InternalAffairsSys>.Inst.m_TextLandState[iStateID];
                break;
            // Any other state is a built land: stage page, labelled with the building's name.
            default:
                m_PageArray[iIndex] = m_AllObj[GUtil.ToByte(EPage.PageStage)];
                m_PageNameAy[iIndex].text = m_CityData.LandAy[iIndex - 1].GetName();
                break;
        }
    }

	//城市/建築寫的UI說明
	void SetExplainText(sInternalAffairsTownData iCityData)
	{
		// Buff values come from the town's value entry and the garrison soldier type from its NPC
		// ID.
		sInternalAffairsBuffData Iabd = Singleton<GData>.Inst.GetInternalAffairsBuff(iCityData.mGetTownValue);
		sWarriorType soldier = Singleton<GData>.Inst.GetWarriorData(iCityData.mMinionNpcID);
		//faturue
		sFeatures[] kindAy = Iabd.mValueAy;
		// Three (effect, percent) pairs fill the six format slots. Example: values {10, 0} give
		// [effect, "10%", "", "", null, null]; slots past the feature count stay null, and
		// string.Format prints null as empty.
		string[] strLog = new string[6];

		for ( byte i = 0 ; i < kindAy.Length && i < 3 ; ++i )
		{
			// A feature with no positive value leaves its pair blank rather than showing "0%".
			if ( kindAy[i].Value > 0 )
			{
				strLog[ i * 2 ] = GFunction.ItemEffect(kindAy[i].Kind);
				strLog[ i * 2 + 1] = kindAy[i].Value.ToString() + "%";
			}
			else
			{
				strLog[ i * 2 ] = string.Empty;
				strLog[ i * 2 + 1] = string.Empty;
			}
		}
		m_TextCityExplainAy[0].text = GText.Get(350922);

		// The array is passed as the format's argument list, so text 350923 can refer to slots {0}
		// to {5}.
		m_TextCityExplainAy[1].text = string.Format(GText.Get(350923),strLog);
		m_TextCityExplainAy[2].text = GText.Get(350924);
		m_TextCityExplainAy[3].text = string.Format(GText.Get(350925),GText.Get(soldier.Name),iCityData.mMinionCount.ToString());
	}

    public void ReSetCityInfo()
    {
        SetCityInfo();
    }
    /// <summary>
    /// Init runs before CommonExpand, and the view jumps back to item 0 before data is refreshed,
    /// so each open starts at the first item.
    /// </summary>
    void SetScrollUI(InfiniteScrollSys iSys , int iMaxCount)
    {
        iSys.Init();
        iSys.CommonExpand(iMaxCount);
        iSys.MoveToSomeOneForOneUnit(0);
        iSys.RefreshData();
    }

    public void UpdateUnit_Build(int iCount)
    {
    }


    void ReSetSelect()
    {
        Singleton<InternalAffairsSys>.Inst.BuildReSetSelect();
    }
    /// <summary>
    /// Fills the details of the carousel's current selection: building rules from GData by selected
    /// ID, costs from the selected land data.
    /// </summary>
    public void ShowSelectBuildContent()
    {
        sInternalAffairsBuildData m_BuildData = Singleton<GData>.Inst.GetInternalAffairsBuild(Singleton<InternalAffairsSys>.Inst.GetSelectID());
        sInternalAffairsLandData m_LandData = Singleton<InternalAffairsSys>.Inst.GetSelect();

        m_BuildExplain.text = Singleton<InternalAffairsSys>.Inst.StrLandExplain(m_LandData);
        m_BuildRank.text = string.Format(GText.Get(350727), m_BuildData.mBuildRank);
        m_BuildSpent.text = string.Format(GText.Get(350728), m_LandData.mNeedSpentCoin);
        m_BuildSpace.text = string.Format(GText.Get(350729), m_LandData.mLandSpentSpace);
        m_BuildMaxCount.text = string.Format(GText.Get(350730), m_BuildData.mBuildCount);
        m_BuildNeedItem.text = Singleton<InternalAffairsSys>.Inst.GetItemNameStr(m_LandData.mNeedItem) + "×" + m_LandData.mNeedItemCount;
        // The required-item line is hidden when no item is needed.
        m_BuildNeedItem.gameObject.SetActive(m_LandData.mNeedItemCount > 0);
    }
    public void MoveUpData()
    {
        m_ScrollBuildSys.RefreshData();
    }

    /// <summary>
    /// Lays out nine building buttons on a grid, 123 units apart horizontally and 135 vertically,
    /// with cell offsets from m_Jiugongge.
    /// </summary>
    void BuildInstObj()
    {
        Vector3 defpos = new Vector3();
        for (byte i = 0; i < 9; i++)
        {
            GameObject _InsObj ;
            // Cell 0 reuses the template itself, so the template is moved as well.
            if (i == 0)
                _InsObj = m_BuildBtnObj;
            else
            {
                // Copies keep the template's parent, and their local position, scale and name are
                // set right after.
                _InsObj = (GameObject)GameObject.Instantiate(m_BuildBtnObj);
                _InsObj.transform.parent = m_BuildBtnObj.transform.parent;
            }
            // X is measured from the template's current x, which cell 0 has already shifted.
            // Example: template x 0 and cell 0 offset -1 put the template at -123; a cell with
            // offset 1 then lands at 0. Y uses the grid value alone.
            defpos.Set(m_BuildBtnObj.transform.localPosition.x + Singleton<InternalAffairsSys>.Inst.m_Jiugongge[i, 0] * 123, Singleton<InternalAffairsSys>.Inst.m_Jiugongge[i, 1] * 135, 0f);
            _InsObj.transform.localPosition = defpos;
            // Scale is reset to one after reparenting.
            _InsObj.transform.localScale = Vector3.one;
            _InsObj.name = string.Format(Singleton<InternalAffairsSys>.Inst.GetBuildName, i);



        }
    }
    private void SetUIText()
    {
        //SmallPage title
        m_SmallPage_1.text = GText.Get(350739);
        m_SmallPage_2.text = GText.Get(350758);
        m_SmallPage_3.text = GText.Get(350759);
		//Other text

        m_BtnCityUp.text = GText.Get(350684);//替換閒置武將按鈕
        m_BtnSpaceUp.text = GText.Get(350685);//擴充按鈕
        m_TitleCitySup.text = GText.Get(350687);//地區管理>捷報速度及佔領速度
        m_CitySpace.text = GText.Get(350688);//擴充城市面積

        m_BuildTitle.text = GText.Get(350724);//建地區設施
        m_LandName.text = GText.Get(350725);//名稱
        m_LandReward.text = GText.Get(350726);//獲得

        m_LandNameLvInfo.text = GText.Get(350743);
        m_LandlvItem.text = GText.Get(350747);
        m_LandNameBuildInfo.text = GText.Get(350743);
        m_LandNameLBuildTime.text = GText.Get(350744);
        m_LandRewardBuildItem.text = GText.Get(350745);
        m_DownInfo.text = GText.Get(350746);

        m_BtnLandUp.text = GText.Get(350735);
        m_BtnLandBreak.text = GText.Get(350736);
        m_ExplainTitle.text = GText.Get(350738);
        m_HeroInto.text = GText.Get(350739);
    }
    void SetBuildUI(byte iBuildID, byte iIndex)
    {
        SetBuildUIInfo(iBuildID, iIndex);
        SetHero(iBuildID);
    }

    /// <summary>
    /// Example: 30 of 120 fills the bar to 0.25 and leaves level-up blocked; 120 of 120 allows it.
    /// </summary>
    public void SetBuildExp(uint iExp, uint iMaxExp)
    {
        if (iMaxExp > 0)
        {
            m_TextExp.text = iExp.ToString() + "/" + iMaxExp.ToString();
            SetExpBar = (float)iExp / (float)iMaxExp;
            m_IsBuildLvUp = iExp >= iMaxExp;
        }
        else
        {
            // A zero maximum shows a fixed text and hides the bar; m_IsBuildLvUp keeps its
            // previous value in this case.
            m_TextExp.text = GText.Get(230940);
        }
        m_ExpBar.gameObject.SetActive((iMaxExp != 0));

    }
    float SetExpBar { set { m_ExpBar.fillAmount = value; } }
    /// <summary>
    /// The label follows the state of the land passed in, while the timer logic below reads the
    /// open slot m_AreaIndex.
    /// </summary>
    public void SetBuildBtnStr(sFortressLandInfo iLandData)
    {
        switch ((InternalAffairsSys.EBtnPicType)iLandData.State)
        {

            case InternalAffairsSys.EBtnPicType.LvUping:
            case InternalAffairsSys.EBtnPicType.ReBuild:
            case InternalAffairsSys.EBtnPicType.Building:
                m_TextBtnLandUp.text = GText.Get(350734);
                break;
			case InternalAffairsSys.EBtnPicType.BuildBreak:
				m_TextBtnLandUp.text = GText.Get(350824);
				break;
			default:
                m_TextBtnLandUp.text = GText.Get(350735);
                break;

        }
        // Requires m_AreaIndex to be 1 or more.
        InternalAffairsSys.EBtnPicType type = (InternalAffairsSys.EBtnPicType)m_CityData.LandAy[m_AreaIndex - 1].State;

        bool IsBuild = Singleton<InternalAffairsSys>.Inst.LandCDState(type);
		// Lands in a timed state, or ready to harvest, turn on the per-frame countdown in Update.
		m_IsUpLandData = IsBuild || type == InternalAffairsSys.EBtnPicType.Harvest; 
        // While a timer runs the countdown replaces the experience display.
        m_ExpObj.SetActive(!IsBuild);
        m_TextNeedTime.gameObject.SetActive(IsBuild);

        m_TextNeedTime.text = Singleton<InternalAffairsSys>.Inst.GetWaitTime(m_AreaID, m_AreaIndex);
    }
    private enum EHeroAmount : byte
    {
        One,//一個 general
        Three,//三個 captain
    }
    private void SetHero(byte iBuildID)
    {
        // A hero count of 0 maps to One and 1 to Three; any other value matches no case in
        // SetHeroStagnationType, so neither panel is changed.
        EHeroAmount e = (EHeroAmount)Convert.ToByte(Singleton<GData>.Inst.GetInternalAffairsBuild(iBuildID).GetBuildHeroCount);
        SetHeroStagnationType(e);


    }
    void SetHeroStagnationType(EHeroAmount iEType)
    {
        switch (iEType)
        {
            case EHeroAmount.One:
                m_OneHeroObj.SetActive(true);
                m_ThreeHeroObj.SetActive(false);
                SetOneHeroStagnationUI();
                D.log("一個");
                break;

            case EHeroAmount.Three:
                m_OneHeroObj.SetActive(false);
                m_ThreeHeroObj.SetActive(true);
                SetThreeHeroStagnationUI();
                D.log("三個");
                break;
        }
    }
    private void SetOneHeroStagnationUI()
    {
        // A slot index of 0 is the info tab and has no land to read.
        if (m_AreaIndex == 0)
        {
            D.log("SetOneHeroStagnationUI m_AreaIndex fail");
            return;
        }
        byte m_KeepManIdx = m_CityData.LandAy[m_AreaIndex - 1].Garrison[0];
        // Garrison value 0 means an empty slot: a placeholder portrait is shown and the hero
        // details are hidden.
        if (m_KeepManIdx == 0)
        {
            m_OneHeroInfo.WarIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk036");
            m_OneHeroInfo.Name.text = GText.Get(350737);
            m_OneHeroInfo.Star.gameObject.SetActive(false);
            m_OneHeroInfo.Apt.sprite = GFunction.GetColorLvIcon(0);
            m_OneHeroInfo.Nation.text = string.Empty;
            m_OneHeroInfo.Name.color = GColor.Game_Color_0;
            m_OneHeroInfoObj.SetActive(false);
            return;
        }
        sSaveMan _sm = Singleton<GPlayerData>.Inst.GetWarrior(m_KeepManIdx);
        sWarriorType _wt = Singleton<GData>.Inst.GetWarriorData(_sm.ID);

        SetHeroHead(_sm, m_OneHeroInfo);
        m_OneHeroInfoObj.SetActive(true);
        sManTemp _smt = Singleton<GPlayerData>.Inst.GetManTemp(m_KeepManIdx);

        // The rate is floored to a whole percent, e.g. 0.456 shows as 45.
        float rateFire = Singleton<InternalAffairsSys>.Inst.GetFortressRate(_smt.BattlePoint, 1);
        m_TextOneFire.text = string.Format(GText.Get(350740), _smt.BattlePoint);
        m_TextOneSpeed.text = string.Format(GText.Get(350741), Mathf.FloorToInt(rateFire * 100));

        // 國家佔領
		byte nowNationSymbol = Singleton<InternalAffairsSys>.Inst.m_InternalAffairsData.NationSymbol;
		// Nation symbol 0 means no nation occupation, so the nation row is hidden.
		if (nowNationSymbol == 0)
        {
            m_OneHeroNationObj.SetActive(false);
            return;
        }
        m_OneHeroNationObj.SetActive(true);
        m_TextConutryName.text = GFunction.GetNationStr((byte)(nowNationSymbol - 1));
        // The symbol is one above the nation index. A hero of the occupying nation shows a count
        // of 2 in normal color, any other hero shows 0 in color 94.
        if ((nowNationSymbol - 1) == _wt.Nation)
        {
            m_TextConutryName.color = GColor.Game_Color_0;
            m_TextCount.text = string.Format(GText.Get(350742),2);
        }
        else
        {
            m_TextConutryName.color = GColor.Game_Color_94;
            m_TextCount.text = string.Format(GText.Get(350742),0);
        } 
    }
    /// <summary>
    /// Unlike the single-hero version, there is no check for m_AreaIndex 0, so it must be called
    /// with a land tab open.
    /// </summary>
    private void SetThreeHeroStagnationUI()
    {
		uint _fire = 0;
        for (byte i = 0; i < m_CityData.LandAy[m_AreaIndex - 1].Garrison.Length; i++)
		{
			//為0無武將
			if (m_CityData.LandAy[m_AreaIndex - 1].Garrison[i] == 0)
			{
				m_ThreeHeroInfo[i].WarIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk036");
				m_ThreeHeroInfo[i].Name.text = GText.Get(350737);
				m_ThreeHeroInfo[i].Star.gameObject.SetActive(false);
				m_ThreeHeroInfo[i].Apt.sprite = GFunction.GetColorLvIcon(0);
				m_ThreeHeroInfo[i].Nation.text = string.Empty;
				m_ThreeHeroInfo[i].Name.color = GColor.Game_Color_0;
			}
			else
			{
				sSaveMan _sm = Singleton<GPlayerData>.Inst.GetWarrior(m_CityData.LandAy[m_AreaIndex - 1].Garrison[i]);
				
				sManTemp _smt = Singleton<GPlayerData>.Inst.GetManTemp(m_CityData.LandAy[m_AreaIndex - 1].Garrison[i]);


				SetHeroHead(_sm,m_ThreeHeroInfo[i]);
				// Total power counts only occupied slots, e.g. 1200, empty, 800 gives 2000.
				_fire += _smt.BattlePoint;

			}
		}
        m_TextThreeFire.text = _fire.ToString();
    }

    private void SetHeroHead(sSaveMan man, sWarIconInfoObj infoObj)
    {
        sWarriorType _wt = Singleton<GData>.Inst.GetWarriorData(man.ID);
        infoObj.Name.text = GText.Get(_wt.Name);
        infoObj.Name.color = GFunction.GetWarColorLv(_wt.Rarity);
        infoObj.WarIcon.sprite = GFunction.GetWarriorIcon(_wt.ID);
        infoObj.Star.sprite = GFunction.GetRankStarIcon(man.Rank);
        infoObj.Nation.text = GFunction.GetNationStr(_wt.Nation);
        // Color level 0 is the placeholder used for empty slots, so a hero's rarity is shown one
        // level higher.
        infoObj.Apt.sprite = GFunction.GetColorLvIcon((byte)(_wt.Rarity + 1));
        infoObj.Nation.color = GColor.GetNationColor(_wt.Nation);
    }


    /// <summary>
    /// Row callback for the level-requirement list; iCount indexes m_SameBuildList, which must be
    /// loaded first.
    /// </summary>
    public void UpdateUint_LevelUpInfo(int iCount, ref InternalAffairs_LevelUpInfo.LevelUpInfo iObjData)
    {
        iObjData.m_TextLevel.text = string.Format(GText.Get(350683), m_SameBuildList[iCount].GetLandName, m_SameBuildList[iCount].mBuildLv);
        string c = Singleton<InternalAffairsSys>.Inst.GetItemNameStr(3) + "×" + m_SameBuildList[iCount].mNeedSpentCoin + " " + Singleton<InternalAffairsSys>.Inst.GetItemNameStr(m_SameBuildList[iCount].mNeedItem) + "×" + m_SameBuildList[iCount].mNeedItemCount + " ";
        // A prerequisite building is added only when one is set; its class name comes from
        // m_BuildClassName by that ID.
        if (m_SameBuildList[iCount].mNeedBuild > 0)
        {
            c += string.Format(GText.Get(350683), Singleton<InternalAffairsSys>.Inst.m_BuildClassName[m_SameBuildList[iCount].mNeedBuild], m_SameBuildList[iCount].mNeedBuildLv) + "×" + m_SameBuildList[iCount].mNeedBuildCount;
        }
        iObjData.m_TextLevelNeed.text = c;//效果
    }
    public void UpdateUint_PointInfo(int iCount, ref InternalAffairs_PointInfo.PointInfo iObjData)
    {
        iObjData.m_TextLv.text = string.Format(GText.Get(350683), string.Empty, m_SameBuildList[iCount].mBuildLv);
        // mRewardTime is multiplied by 60 before it is formatted as a time.
        iObjData.m_TextTime.text = string.Format(GText.Get(350914),Singleton<InternalAffairsSys>.Inst.GetBuildTimeStr(m_SameBuildList[iCount].mRewardTime * 60,false));
        iObjData.m_TextItem.text = Singleton<InternalAffairsSys>.Inst.GetRewardStr(m_SameBuildList[iCount].mRewardNum);//總和
    }

    List<sInternalAffairsLandData> GetSameBuildList(byte iBuildID)
    {
        return Singleton<GData>.Inst.GetInternalAffairsLandSameBuildList(iBuildID);
    }

    //修改訊息 -> protocol 50 訊息回傳後刷新 21 -> 3
    public void Protocol_Back_ReSetUI(int iBuildIdx)
    {
        // The tabs are remapped first, so m_PageArray[iBuildIdx] points to the page for the land's
        // new state before Click_Page opens it.
        SetPageCount();
        Click_Page(iBuildIdx);
        SetPage(iBuildIdx, m_BtnMag);
    }

    //-------------------------hideObj----------------------------------
    void OpenPage(GameObject[] iObjArray, GameObject iObj)
    {

        // If iObj is not in the array the index is -1 and every element is hidden.
        int _nowBtn = BtnIndex(iObjArray, iObj);
        //開啟or關閉
        for (byte i = 0; i < iObjArray.Length; i++)
        {
            iObjArray[i].SetActive(i == _nowBtn);
        }
    }
    int BtnIndex(GameObject[] iObjArray, GameObject iObj)
    {
        return Array.IndexOf(iObjArray, iObj);
    }

    //-------------------------hideObj_End----------------------------------

    void SetPage(int iIndex, MultiGroupManager iMBtn)
    {
        // Moves only the tab group's selection; which page is shown is handled separately.
        iMBtn.OnTabBtnClickEvent(iIndex);
    }

    /// <summary>
    /// ikind is a pool index from m_AllObj. The stage page needs no setup here, since Click_Page
    /// opens its sub-page after updating the land fields.
    /// </summary>
    private void SetPageBtn(int ikind)
    {
        switch ((EPage)ikind)
        {
            case EPage.PageInfo:
                m_PageNameAy[0].text = Singleton<InternalAffairsSys>.Inst.m_TextLandState[0];
                SetCityInfo();
                break;
            case EPage.PageBuild:
                ReSetSelect();
                SetScrollUI(m_ScrollBuildSys, m_BuildMaxSlideCount);
                ShowSelectBuildContent();
                break;
            case EPage.PageStage:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Every branch uses m_BuildID, so Click_Page must have set it for the current land first.
    /// </summary>
    private void SetSmallPageBtn(int ikind)
    {
        switch ((ESmallPage)ikind)
        {
            case ESmallPage.SmallPageStagnation:
                SetBuildUI(m_BuildID, (byte)m_AreaIndex);
                break;
            case ESmallPage.SmallPageStageInfo:
                m_SameBuildList = GetSameBuildList(m_BuildID);
                SetScrollUI(m_ScrollPointSys, m_SameBuildList.Count);
                break;
            case ESmallPage.SmallPageLVUPInfo:
                m_SameBuildList = GetSameBuildList(m_BuildID);
                SetScrollUI(m_ScrollLvUpSys, m_SameBuildList.Count);
                break;
            default:
                break;
        }
    }
    //-------------------------------Btn------------------------------
    byte m_BuildID = 1;
    /// <summary>
    /// i is the tab slot: 0 for city info, k for land k - 1.
    /// </summary>
    public void Click_Page(int i)
    {
		if( i > 0 )
		{
			// A land in state 1 is not opened yet: the tab is refused, an open-land price prompt
			// is shown, and the highlight goes back to the previous tab.
			if (IsNoBuild(m_CityData.LandAy[i - 1].State))
			{
                Singleton<InternalAffairsSys>.Inst.CheckPriceOpenLand(m_AreaID, i);
				SetPage(m_SetPage, m_BtnMag);
				return;
			}	
		}

		// Any running countdown stops; the stage page turns it on again through SetBuildBtnStr if
		// needed.
		m_IsUpLandData = false;
        m_SetPage = i;
        // m_PageArray[i] is one of the pool pages, so it is looked up in m_AllObj to show it and
        // get its kind.
        OpenPage(m_AllObj, m_PageArray[i]);
        int ikind = BtnIndex(m_AllObj, m_PageArray[i]);
        SetPageBtn(ikind);
        // The info tab leaves the last land slot and building ID unchanged.
        if (i > 0)
        {
			m_BuildID = m_CityData.LandAy[i - 1].ID;
            m_AreaIndex = i;
        }
        //custome
        if (ikind == 2)
        {
            // Kind 2 is the stage page; its first sub-page opens only after m_BuildID and
            // m_AreaIndex are set, so it reads the land that was just clicked.
            SetPage(0, m_SmallBtnMag);
            Click_SmallPage(m_BtnPageArray[0]);
        }

        D.log("Click_Page : " + m_PageArray[i].name);
    }

    void SetPageData(int iIndex)
    {
        D.log("你點到了 : " + iIndex);
    }

	bool IsNoBuild(byte iType)
	{
		return iType == 1;
	}

    /// <summary>
    /// iObj must be one of m_BtnPageArray; its index picks the sub-page content.
    /// </summary>
    public void Click_SmallPage(GameObject iObj)
    {
		m_IsUpLandData = false;
        OpenPage(m_BtnPageArray, iObj);
        int ikind = BtnIndex(m_BtnPageArray, iObj);
        SetSmallPageBtn(ikind);

        D.log("Click_SmallPage : " + iObj.name);
    }
    public void Click_Page_Info()
    {
        D.log("Click_Page_Info");
    }
    public void Click_CityUp()
    {
        sInternalAffairsTownData[] castleAy = Singleton<GData>.Inst.GetInternalAffairsTownKindAy(((byte)m_AreaID));
        // The town table holds one entry per level, and the entry at the current level gives the
        // renown cost to rise. Example: level 2 of 5 reads castleAy[2]; level 5 shows the maximum
        // message.
        if(m_CityData.Lv >= castleAy.Length)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(350825));
            D.log( "已經最高等了");
        }
        else
        {
            uint iCastleLvUpVulue = castleAy[m_CityData.Lv].mTownUpNeedRenown;
            Singleton<InternalAffairsSys>.Inst.CheckBox_CityUp(m_AreaID, m_CityData.Lv, iCastleLvUpVulue);
        }
        D.log("Click_CityUp");
    }
    public void Click_BuildSpace()
    {
        sInternalAffairsTownData[] castleAy = Singleton<GData>.Inst.GetInternalAffairsTownKindAy(((byte)m_AreaID));

        // Expansion is capped at 5, and the cost is read from the town entry at the current
        // expansion count, so the table needs an entry for each count below 5.
        if (m_CityData.ExpandCount >= 5)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(350826));
            D.log("已經最大次數了");
        }
        else
        {
            uint iCastleSpaceLvUpVulue = castleAy[m_CityData.ExpandCount].mSpaceUpNeedRenown;
            Singleton<InternalAffairsSys>.Inst.CheckBox_SpaceUp(m_AreaID, m_CityData.GetAllSpace(), iCastleSpaceLvUpVulue);
        }
        D.log("Click_BuildSpace");
    }
    public void Click_Page_Build()
    {
        D.log("Click_Page_Build");
    }

    public void Click_Build()
    {
        Singleton<InternalAffairsSys>.Inst.Check_BuildNeed(m_AreaID, m_AreaIndex);
        D.log("Click_Build");
    }
    public void Click_Select_Build(GameObject iObj)
    {
        D.log("Click_Select_Build : " + iObj.name);
    }

    /// <summary>
    /// iRow is the direction: positive moves right, negative moves left.
    /// </summary>
    public void Click_RLBtn(int iRow)
    {
        // Example: with 4 items at index 3, a move right is refused; at index 0, a move left is
        // refused.
        if ((iRow > 0 && m_BuildSetIndex < m_BuildMaxSlideCount - 1) || (iRow < 0 && m_BuildSetIndex > 0))
        {
            m_ScrollBuildSys.MoveToSomeOneForOneUnitByDoTween( m_BuildSetIndex + iRow );
			m_ScrollBuildSys.RefreshData();
        }
        else
        {
            D.log("Out Of Range");
        }
    }

    //-------------------------------Btn------------------------------
    public void Click_Page_Stage()
    {
        D.log("Click_Page_Stage");
    }
    //升等
    public void Click_StageUp()
    {
        // Checks run in order: level cap, timer states 3 and 7, state 8, state 6, then experience.
        // A land at maximum level gets the cap message whatever its state.
        sFortressLandInfo _LandData = m_CityData.LandAy[m_AreaIndex - 1];
		if( _LandData.Lv >= Singleton<GData>.Inst.GetInternalAffairsLandSameBuildList(m_CityData.LandAy[m_AreaIndex - 1].ID).Count)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error,GText.Get(350825));
            D.log( "最高等");
		}	
		else if (_LandData.State == 3 || _LandData.State == 7)
        {
            // In states 3 and 7 the button offers to finish the timer early instead of levelling
            // up.
            Singleton<InternalAffairsSys>.Inst.CheckPriceFinishBuild(m_AreaID, m_AreaIndex);
            D.log( "建造中 || 升級中");
        }
        else if (_LandData.State == 8)
        {
            Singleton<InternalAffairsSys>.Inst.Check_ReBuild(m_AreaID, m_AreaIndex);
            D.log("已毀損,是否重建");
        }
		else if( _LandData.State == 6 )
		{
			// A land with income waiting asks first whether to give it up, then goes on to the
			// level-up check through the delegate.
			Singleton<InternalAffairsSys>.Inst.Check_SkipReward(m_AreaID,m_AreaIndex , new InternalAffairsSys.D_SkipReward( Singleton<InternalAffairsSys>.Inst.Check_LandLvUp ) );
			D.log("可收益,是否放棄");
		}
        else if (!m_IsBuildLvUp)
        {
            // Experience is checked last, using the flag SetBuildExp set for this land.
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(350836));
            D.log( "經驗不足");
        }
        else
        {
            Singleton<InternalAffairsSys>.Inst.Check_LandLvUp(m_AreaID, m_AreaIndex);
            D.log( "升級");
        }
        D.log("Click_StageUp");
    }
    //解體
    public void Click_StageBroken()
    {
        // State 6 asks first whether to give up the waiting income, passing BreakBuildSure to run
        // after; other states go straight to removal.
        sFortressLandInfo _LandData = m_CityData.LandAy[m_AreaIndex - 1];
		if( _LandData.State == 6 )
		{
			Singleton<InternalAffairsSys>.Inst.Check_SkipReward(m_AreaID,m_AreaIndex, new InternalAffairsSys.D_SkipReward( BreakBuildSure ) );
			D.log("可收益,是否放棄");
		}
		else
		{
			BreakBuildSure(m_AreaID, m_AreaIndex);
		}
    }
    /// <summary>
    /// iBuildID here is the 1-based land slot, which is why the garrison is read from
    /// LandAy[iBuildID - 1].
    /// </summary>
    private void BreakBuildSure(int iCityID , int iBuildID)
    {
        Singleton<InternalAffairsSys>.Inst.CheckPriceRemoveBuild(iCityID, iBuildID);
        // The land's garrison warriors are passed on to be released as part of the removal.
        Singleton<InternalAffairsSys>.Inst.SetWarIdxRemoveBuild(m_CityData.LandAy[iBuildID-1].Garrison);
        D.log("Click_StageBroken");
    }
    //武將陣容
    public void Click_HeroStagnation()
    {
        D.log("Click_HeroStagnation");
    }


    //建築物簡介
    public void Click_BuildInfo()
    {
        D.log("Click_BuildInfo");
    }
    //升等資訊
    public void Click_LevelUpInfo()
    {
        D.log("Click_LevelUpInfo");
    }
    /// <summary>
    /// 0-based portrait slot from the last click; sent on as a 1-based slot number.
    /// </summary>
    public byte mClickWarIconIdxTemp;//用來設定訊息用
    public void Click_WarriorIcon(int index)
    {
        //空的先Work,派遣封鎖
        D.log("Clieck_WarriorIcon : " + index);

        // Warriors cannot be changed while income waits (state 6) or while a timer runs (states 3
        // and 7).
        sFortressLandInfo _LandData = m_CityData.LandAy[m_AreaIndex - 1];
		
		mClickWarIconIdxTemp = (byte)index;
		if (_LandData.State == 6)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(350819));
			return;
		}
		else if(_LandData.State == 7 || _LandData.State == 3)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(350917));
			return;
		}

		sInternalAffairsBuildData _BuildData = Singleton<GData>.Inst.GetInternalAffairsBuild(m_CityData.LandAy[m_AreaIndex - 1].ID);
		// Fills WarriorSys's list with unassigned warriors that match the building's country and
		// job; an empty list stops here with a message.
		Singleton<WarriorSys>.Inst.UpdateInternalAffairsBuildWarriorList(_BuildData.mBuildCountry, _BuildData.mBuildJob, WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.NoUse, WarriorSys.OutListKind.NoPlayer , false );

		if( Singleton<WarriorSys>.Inst.GetWarriorDataCount() == 0 )
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(350970));
			return;
		}
		// Saves area, land, 1-based slot, current occupant and building limits for the
		// warrior-select page to use.
		Singleton<InternalAffairsSys>.Inst.SetSelectWarriorMsgTemp((byte)m_AreaID,(byte)m_AreaIndex,(byte)(mClickWarIconIdxTemp+1),m_CityData.LandAy[m_AreaIndex - 1].Garrison[mClickWarIconIdxTemp]
		,_BuildData.mBuildCountry,_BuildData.mBuildJob);

        // State 5 first shows a confirmation box whose callback opens the select page; other
        // states open it directly.
        if (_LandData.State == 5)
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(350909), GText.Get(350908), null, 0, null, 0, string.Empty, Click_WarriorIcon_MsgCallBack, 0, string.Empty);
            return;
        }
        Click_WarriorIcon_MsgCallBack(null, 0);
    }
    /// <summary>
    /// Opens the warrior-select page; the box arguments are not used.
    /// </summary>
    public void Click_WarriorIcon_MsgCallBack(GameObject obj, int tagIndex)
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(16, new int[]{9, 1});
    }

    /// <summary>
    /// Goes back to the previous page in the UI stack.
    /// </summary>
    public void Click_Close()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
        D.log("Click_Close");
    }
}
