/*
 * Runs the raven-raid screen: a row of target slots, each holding a name, a power value, a
 * fortress level, a reward line and a rendered hero model, plus a scrollable history of raids
 * against the player. OnLoadComplete must run before OnShow, because it builds the m_MolelAy slot
 * array that OnShow fills from InternalAffairsSys.RobbableInfoList and then uses to select slot 0.
 * Clicking a slot moves the arrow and light over it, but only when the slot holds a target. The
 * history list is an InfiniteScrollSys sized to RobLogInfo, and UpdateUnit writes the text for
 * each row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 內政-摸烏鴉介面
/// </summary>
public class UI142_InternalAffairs_Raven : BaseUGUI
{
    /// <summary>
    /// A serializable struct, so array elements, the template m_Model and values from Array.Find
    /// are separate copies; changing a copy does not change the array element.
    /// </summary>
    [System.Serializable]
    public struct SMolde
    {
        public Transform m_ThisTrans;
        public Text m_TextPlayerName;
        public Text m_TextCityLV;
        public Text m_TextSource;
        public Text m_TextPower;
        public Transform m_TransModel;
        public Button m_BtnModel;

        public int m_Index { get; set; }

        /// <summary>
        /// Zero marks an empty slot, and Click_Model ignores empty slots. A filled slot holds its
        /// 1-based position in RobbableInfoList, set by SetData.
        /// </summary>
        public ushort m_HeroIndex { get; set; }

        /// <summary>
        /// Resolves the child widgets through fixed relative paths, so every clone must keep this
        /// hierarchy. Slot 0 never calls this and relies on the fields set on m_Model.
        /// </summary>
        public void BulidPath()
        {

            m_TextPlayerName = m_ThisTrans.Find("Text/PlayerName").GetComponent<Text>();
            m_TextCityLV = m_ThisTrans.Find("Text/CityLV").GetComponent<Text>();
            m_TextSource = m_ThisTrans.Find("Text/Source").GetComponent<Text>();
            m_TextPower = m_ThisTrans.Find("Text/txtPower").GetComponent<Text>();
            m_TransModel = m_ThisTrans.Find("ModelPos");
            m_BtnModel = m_ThisTrans.Find("B01").GetComponent<Button>();

        }
    }

    public SMolde m_Model;
    public Vector2[] m_ModelPosition;
    SMolde[] m_MolelAy;
    /// <summary>
    /// Set to -1 when there is no selection, and reset to -1 in Click_Close.
    /// </summary>
    int m_SelectIndex = -1;
    string m_TextureStr = "T_028";
    public RawImage m_TexturePic;
    public Transform m_TransHistoryUI;
    public InfiniteScrollSys m_ScrollSys;
    public Transform m_ModelArrow;
    public RawImage m_ModelLight;
    string m_HistoryStr = "你被{0}掠奪了{1}×{2}";
    string m_LightPicName = "T_002";

    public Text Text_AtkTime;    
    public override string ResName
    {
        get { return "UI142"; }
    }

	protected override void OnLoadComplete()
    {
        InstModelObj();
        LoadTexturePic();
        m_ScrollSys.Init();
    }

	protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            SetData();
            Click_Model(m_MolelAy[0].m_ThisTrans);
            D.log("OnShow is true");
        }
        else
        {
            D.log("OnShow is false");
        }
    }

    /// <summary>
    /// 建立進入點
    /// </summary>
    void InstModelObj()
    {
        // Creates one slot per configured position. With three positions, slot 0 reuses the
        // template and slots 1 and 2 are clones, named Model0 to Model2.
        m_MolelAy = new SMolde[m_ModelPosition.Length];
        for (byte i = 0; i < m_ModelPosition.Length; i++)
        {
            if (i == 0)
            {
                m_MolelAy[i] = m_Model;
            }
            else
            {
                m_MolelAy[i] = new SMolde();
                m_MolelAy[i].m_ThisTrans = Object.Instantiate(m_Model.m_ThisTrans);
                m_MolelAy[i].BulidPath();
            }
            // m_Index is later passed to RenderTextureManager.ShowModel_Complete and read back by
            // Click_Model.
            m_MolelAy[i].m_Index = i;
            // Setting parent keeps the clone's world transform, so the template's local scale is
            // copied back right after. Without that step, clones made at the root could end up
            // with a different scale.
            m_MolelAy[i].m_ThisTrans.parent = m_Model.m_ThisTrans.parent;
            m_MolelAy[i].m_ThisTrans.localScale = m_Model.m_ThisTrans.localScale;
            m_MolelAy[i].m_ThisTrans.localPosition = m_ModelPosition[i];
            m_MolelAy[i].m_ThisTrans.name = "Model" + i;
        }
    }

    void LoadTexturePic()
    {
        TextureManager.Load(m_TextureStr, m_TexturePic);
        TextureManager.Load(m_LightPicName, m_ModelLight);
    }
    void SetScrollUI()
    {
        m_ScrollSys.CommonExpand(Singleton<InternalAffairsSys>.Inst.RobLogInfo.Count);
        m_ScrollSys.MoveToSomeOneForMutil(1, 1);
        m_ScrollSys.RefreshData();
    }

    /// <summary>
    /// Row callback for the history list. An iCount at or past the log length returns early and
    /// leaves iText unchanged.
    /// </summary>
    public void UpdateUnit(int iCount, ref Text iText)
    {
        if (Singleton<InternalAffairsSys>.Inst.RobLogInfo.Count <= iCount)
        {
            System.Diagnostics.Debug.Assert(true, "iCount is no data");
            return;
        }
        // Resolves the raided land from the log entry's FIdx and FLIdx. Its level-1 land data
        // gives mRavenNum, which is used as the prize id, and only the first reward of that prize
        // is shown.
        sFortressLandInfo _FortressLandInfo = Singleton<InternalAffairsSys>.Inst.GetFortressLandInfo(Singleton<InternalAffairsSys>.Inst.RobLogInfo[iCount].FIdx,
                                                                                                    Singleton<InternalAffairsSys>.Inst.RobLogInfo[iCount].FLIdx);
        sInternalAffairsLandData landData = Singleton<GData>.Inst.GetInternalAffairsLandData(_FortressLandInfo.ID, 1);
        string _ItemName = GFunction.GetItemName(Singleton<GData>.Inst.GetPrize(landData.mRavenNum).Reward[0].ItemID);

        // GText 350602 gets five arguments, and the second is always an empty string.
        string _Str = string.Format(GText.Get(350602),
                                    Singleton<InternalAffairsSys>.Inst.RobLogInfo[iCount].PlayerName,
                                    string.Empty,
                                    _FortressLandInfo.GetName(),
                                    _ItemName,
                                    Singleton<GData>.Inst.GetPrize(landData.mRavenNum).Reward[0].Num);
        // The shown log line is the localized _Str built above.
        iText.text = _Str;
        D.log(iText.text);
    }

    void SetData()
    {
        for (byte i = 0; i < m_MolelAy.Length; i++)
        {
            // Slots beyond the target list have their text cleared and their model hidden.
            if (Singleton<InternalAffairsSys>.Inst.RobbableInfoList.Count <= i)
            {
                m_MolelAy[i].m_TextPlayerName.text = string.Empty;
                m_MolelAy[i].m_TextPower.text = string.Empty;
                m_MolelAy[i].m_TextCityLV.text = string.Empty;
                m_MolelAy[i].m_TextSource.text = string.Empty;
                m_MolelAy[i].m_TransModel.gameObject.SetActive(false);
                m_MolelAy[i].m_HeroIndex = 0;
                continue;
            }
            m_MolelAy[i].m_TransModel.gameObject.SetActive(true);
            m_MolelAy[i].m_TextPlayerName.text = Singleton<InternalAffairsSys>.Inst.RobbableInfoList[i].PlayerName;
            m_MolelAy[i].m_TextPower.text = Singleton<InternalAffairsSys>.Inst.RobbableInfoList[i].BattlePoint.ToString();
            m_MolelAy[i].m_TextCityLV.text = Singleton<InternalAffairsSys>.Inst.RobbableInfoList[i].FortressLv.ToString();
            // The land id here is the target's FLIdx itself, looked up at level 1. UpdateUnit
            // instead looks up the land's ID first.
            sInternalAffairsLandData landData = Singleton<GData>.Inst.GetInternalAffairsLandData(Singleton<InternalAffairsSys>.Inst.RobbableInfoList[i].FLIdx, 1);
            string _ItemName = GFunction.GetItemName(Singleton<GData>.Inst.GetPrize(landData.mRavenNum).Reward[0].ItemID);
            m_MolelAy[i].m_TextSource.text = string.Format(GText.Get(350604), _ItemName, Singleton<GData>.Inst.GetPrize(landData.mRavenNum).Reward[0].Num);

            // The model coroutine is started and not awaited, so the slot's text and m_HeroIndex
            // are set before the model appears. The struct is passed as a copy taken at this
            // point.
            CoroutineMgr.StartCoroutineEx(ShowHeroModel(m_MolelAy[i], Singleton<InternalAffairsSys>.Inst.RobbableInfoList[i].ClsassID, 1));
            m_MolelAy[i].m_HeroIndex = (ushort)(i+1);
        }
    }
    /// <summary>
    /// 獲取此index 的 英雄模型
    /// </summary>
    /// <param name="iModelData"></param>
    /// <param name="iWarriorID"></param>
    /// <param name="iLevel"></param>
    /// <returns></returns>
    public IEnumerator ShowHeroModel(SMolde iModelData, ushort iWarriorID, byte iLevel)
    {
        // A warrior id or level of zero ends the coroutine without rendering anything.
        if (iWarriorID == 0 || iLevel == 0)
        {
            System.Diagnostics.Debug.Assert(true, "iWarriorID  == 0");
            yield break;
        }
        sWarriorType _WarriorData = Singleton<GData>.Inst.GetWarriorData(iWarriorID);
        // The level is 1-based: level 1 reads EvoModule[0]. A module id of 0 falls back to a
        // default appearance built from the warrior's Sex with ECareer.None.
        ushort _ID = _WarriorData.EvoModule[iLevel - 1];

        Appearance apperance = null;
        if (_ID != 0) { apperance = new Appearance(_ID, _WarriorData, iLevel - 1); }
        else { apperance = new Appearance(0, (EGender)_WarriorData.Sex, ECareer.None); }
        // Waits until ShowModel_Complete has finished before this coroutine ends.
        yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(iModelData.m_Index,
                                                                   iModelData.m_TransModel,
                                                                   apperance
                                                                    )).coroutine;
    }
    public void SetAtkTime()
    {
        // Fills GText 350605 with the current raven count followed by the maximum.
        Text_AtkTime.text = string.Format(GText.Get(350605), Singleton<InternalAffairsSys>.Inst.NowRavenTime.ToString(), Singleton<InternalAffairsSys>.Inst.RavenMaxTime.ToString());
    }
    /// <summary>
    /// 更新人名城市Lv
    /// </summary>
    public void RefreshUI()
    {
        // Rewrites every slot from the current RobbableInfoList and restarts a model coroutine for
        // each filled slot.
        SetData();
    }
    /// <summary>
    /// 更新烏鴉紀錄
    /// </summary>
    public void RefreshRobLog()
    {
        // Resizes the list to the current log count before RefreshData, so rows past a shorter log
        // are not requested.
        m_ScrollSys.CommonExpand(Singleton<InternalAffairsSys>.Inst.RobLogInfo.Count);
        m_ScrollSys.MoveToSomeOneForMutil(1, 1);
        m_ScrollSys.RefreshData();
    }
    /// <summary>
    /// 打開歷史紀錄
    /// </summary>
    public void Click_History()
    {
        m_TransHistoryUI.gameObject.SetActive(true);        
        // The panel is activated first and then the list is rebuilt with the current log.
        SetScrollUI();
        D.log("Click_History");
    }
    /// <summary>
    /// 關閉歷史紀錄
    /// </summary>
    public void Click_CloseHistory()
    {
        m_TransHistoryUI.gameObject.SetActive(false);
        D.log("Click_CloseHistory");
    }
    /// <summary>
    /// 刷新 掠奪目標
    /// </summary>
    public void Click_ReFresh()
    {
        D.log("Click_ReFresh");
        // Only asks InternalAffairsSys for a new target list. Slots are redrawn only when
        // RefreshUI or SetData runs.
        Singleton<InternalAffairsSys>.Inst.RefreshRobbableList();
    }
    /// <summary>
    /// 掠奪
    /// </summary>
    public void Click_ChangeHero()
    {       
        D.log("Click_ChangeHero");
    }
    /// <summary>
    /// 摸烏鴉
    /// </summary>
    public void Click_Raven()
    {       
        
        D.log("Click_Raven");
    }
    /// <summary>
    /// 離開
    /// </summary>
    public void Click_Close()
    {
        m_SelectIndex = -1;
        // The selection is cleared before LastPage, so the next OnShow starts from slot 0.
        MonoSingleton<UGUIManager>.Inst.LastPage();
        D.log("Click_Close");
    }
    /// <summary>
    /// 點擊點按下的index 撞下身邊的SMolde
    /// </summary>
    /// <param name="iObj"></param>
    public void Click_Model(Transform iObj)
    {
        if (iObj == null)
        {
            System.Diagnostics.Debug.Assert(true, "TranslObj is null");
            return;
        }
        // The match is by Transform reference. If nothing matches, Find returns a default struct
        // with m_Index 0 and m_HeroIndex 0, so the method stops after setting the selection to 0.
        SMolde _Molde = System.Array.Find(m_MolelAy, x => x.m_ThisTrans == iObj);
        m_SelectIndex = _Molde.m_Index;

        // The selection index is stored even for an empty slot, but the arrow and light stay where
        // they are.
        if (_Molde.m_HeroIndex == 0)
        {
            return;
        }

        // Only x follows the slot; y is kept. Assigning a Vector2 also sets local z to 0. For
        // example, a slot at x = 200 puts the arrow at (200, its current y, 0).
        m_ModelArrow.localPosition = new Vector2(iObj.localPosition.x, m_ModelArrow.localPosition.y);
        m_ModelLight.transform.localPosition = new Vector2(iObj.localPosition.x, m_ModelLight.transform.localPosition.y);
        D.log("Click_Model : {0} \n Index ; {1}", iObj.name, m_SelectIndex);
    }
}
