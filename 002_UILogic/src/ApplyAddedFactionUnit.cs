/*
 * Drives one row in a list of pending faction applications. Awake binds any reference left empty
 * in the inspector, then resets the ID to 0, so the owner must assign ID after Awake has run or
 * the value is lost. OnClicEvent hands the ID to FactionSys. A click value of 0 opens the member
 * info, and any other value goes with the ID to SendAgreeApplyFaction. SetAllBtnShowNormalColor
 * switches the interactable state of every button held by the MultiGroupManager on the same
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ApplyAddedFactionUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
{
    #region Field
    //Add图示档
    private TouchEvent2 m_ClickEvent;
    //ID
    private uint m_ID;

    //群组管理器
    public MultiGroupManager m_colGroupManager;

    //单位结构
    [Serializable]
    public struct SAddedFactionMembersUnit
    {
        public Button btnSimpleInfo;
        public Text txtMemberName;
        public Text txtLevel;
        public Text txtJob;
        public Text txtRecommend;
        public Button btnAddConfirm;
        public Button btnAddedCancel;
        /// <summary>
        /// The fields hold references to Text components, so writing Name through a copy of this
        /// struct still changes the label shown on screen.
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
        public string Recommend
        {
            get { return txtRecommend.text; }
            set { txtRecommend.text = value; }
        }
    }
    //单位ITEM
    [SerializeField]
    public SAddedFactionMembersUnit m_Item = new SAddedFactionMembersUnit();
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
    /// OnLoadComplete runs before Init, so references are bound before the ID is cleared.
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
        // Each lookup fills only a slot left null in the inspector; the group manager is taken
        // from this same GameObject, the rest from children named like the field.
        if (m_colGroupManager == null) m_colGroupManager = gameObject.GetComponent<MultiGroupManager>();
        if (m_Item.btnSimpleInfo == null) m_Item.btnSimpleInfo = ComponentUtil.GetComponentInChild<Button>(gameObject, "btnSimpleInfo");
        if (m_Item.txtMemberName == null) m_Item.txtMemberName = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtMemberName");
        if (m_Item.txtLevel == null) m_Item.txtLevel = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtLevel");
        if (m_Item.txtJob == null) m_Item.txtJob = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtJob");
        if (m_Item.txtRecommend == null) m_Item.txtRecommend = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtRecommend");
        if (m_Item.btnAddConfirm == null) m_Item.btnAddConfirm = ComponentUtil.GetComponentInChild<Button>(gameObject, "btnAddConfirm");
        if (m_Item.btnAddedCancel == null) m_Item.btnAddedCancel = ComponentUtil.GetComponentInChild<Button>(gameObject, "btnAddedCancel");
    }

    //初始化
    private void Init()
    {
        m_ID = 0;
    }

    #endregion IUnitSetup

    #region 分组处理函数

    //关闭所有按键
    public void SetAllBtnShowNormalColor(bool Interactable)
    {
        // Button index i is the position in BtnColorManagerAy, so that array's length decides how
        // many buttons SetButtonInteractable touches; m_colGroupManager must already be bound.
        for (int i = 0, nsum = m_colGroupManager.m_ButtonGroup.BtnColorManagerAy.Length; i < nsum; i++)
        {
            m_colGroupManager.SetButtonInteractable(i, Interactable);
        }
    }

    //点击事件
    public void OnClicEvent(int Click)
    {
        // Only 0 means show info; with Click = 2 the call becomes SendAgreeApplyFaction(ID, 2),
        // and negative values take the same path.
        if (Click == 0)
        {
            //显示帮众资讯
            Singleton<FactionSys>.Inst.ShowMemberInfoClickEvent(ID);
        }
        else
        {
            Singleton<FactionSys>.Inst.SendAgreeApplyFaction(ID, Click);
        }
    }
    #endregion 分组处理函数

    #region IUnitSetup 单位事件

    //更新单位讯息
    public void UpdateUnit(int count)
    {
    }
    #endregion IUnitSetup
}
