/*
 * Drives one row of the faction member list. Awake binds labels left empty in the inspector by
 * child name and takes the MultiGroupManager from this object. It then resets ID to 0, so the
 * owner assigns ID after Awake. A click asks FactionSys to show the member with that ID, and
 * ShowNormalColor sets the colour state at index 0 of the manager. The string properties write
 * straight into the Text components.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FactionMemberInfoUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
{
    #region Field
    //ID
    private uint m_ID;

    //群组管理器
    public MultiGroupManager m_colGroupManager;

    //单位结构
    [Serializable]
    public struct SMembersInfoUnit
    {
        public Button btnSimpleInfo;
        public Text txtMemberName;
        public Text txtLevel;
        public Text txtJob;
        public Text txtRank;
        public Text txtContributionWeek;
        public Text txtContributionToday;
        public Text txtState;
        /// <summary>
        /// Because the fields are component references, setting Name through a copy of this struct
        /// still updates the label.
        /// </summary>
        public string Name
        {
            get { return txtMemberName.text; }
            set { txtMemberName.text = value; }
        }
        public string Level
        {
            get { return txtLevel.text; }
            set { txtLevel.text = value; }
        }
        public string Job
        {
            get { return txtJob.text; }
            set { txtJob.text = value; }
        }
        public string Rank
        {
            get { return txtRank.text; }
            set { txtRank.text = value; }
        }
        public string ContributionWeek
        {
            get { return txtContributionWeek.text; }
            set { txtContributionWeek.text = value; }
        }
        public string ContributionToday
        {
            get { return txtContributionToday.text; }
            set { txtContributionToday.text = value; }
        }
        public string State
        {
            get { return txtState.text; }
            set { txtState.text = value; }
        }
    }
    //单位ITEM
    [SerializeField]
    public SMembersInfoUnit m_Item = new SMembersInfoUnit();
    #endregion Field

    #region Method
    #endregion Method

    #region Function
    //取得Unit
    public GameObject Unit { get { return gameObject; } }
    //ID
    public uint ID
    {
        get { return m_ID; }
        set { m_ID = value; }
    }
    #endregion Function

    #region 通用生命周期函数

    /// <summary>
    /// Bind first, then clear ID; an ID set before Awake is overwritten with 0.
    /// </summary>
    protected override void Awake()
    {
        OnLoadComplete();
        Init();
    }

    protected override void Start()
    {
        string name = gameObject.name; 
    }

    #endregion 通用生命周期函数


    #region IUnitSetup 单位事件

    //单位载入完成，此处初始化Item对象
    public void OnLoadComplete()
    {
        // The group manager comes from this GameObject and the labels come from children with the
        // field's name, each only when left null in the inspector.
        if (m_colGroupManager == null) m_colGroupManager = gameObject.GetComponent<MultiGroupManager>();
        if (m_Item.btnSimpleInfo == null) m_Item.btnSimpleInfo = ComponentUtil.GetComponentInChild<Button>(gameObject, "btnSimpleInfo");
        if (m_Item.txtMemberName == null) m_Item.txtMemberName = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtMemberName");
        if (m_Item.txtLevel == null) m_Item.txtLevel = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtLevel");
        if (m_Item.txtJob == null) m_Item.txtJob = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtJob");
        if (m_Item.txtRank == null) m_Item.txtRank = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtRank");
        if (m_Item.txtContributionWeek == null) m_Item.txtContributionWeek = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtContributionWeek");
        if (m_Item.txtContributionToday == null) m_Item.txtContributionToday = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtContributionToday");
        if (m_Item.txtState == null) m_Item.txtState = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtState");
    }

    //初始化
    private void Init()
    {
        // 0 is the unset ID; clicking before ID is assigned passes 0 to FactionSys.
        m_ID = 0;
    }

    #endregion IUnitSetup

    #region 分组处理函数

    //显示正常颜色，此处底线取代IUnitSetup.ShowNormalColor
    public void ShowNormalColor(bool ShowNormalColor)
    {
        // Only index 0 of the manager is set, with the flag passed through unchanged;
        // m_colGroupManager must be bound.
        m_colGroupManager.SetObjectManagerColor(0, ShowNormalColor);
    }

    //点击事件
    public void OnClicEvent()
    {
        // Reads ID at click time, so a later reassignment of ID changes which member opens.
        Singleton<FactionSys>.Inst.ShowMemberInfoClickEvent(ID);
    }
    #endregion 分组处理函数

    #region IUnitSetup 单位事件

    //更新单位讯息
    public void UpdateUnit(int count)
    {
    }
    #endregion IUnitSetup
}
