/*
 * Shows one faction card in a faction list and reports clicks back to its owner. Awake binds the
 * labels and join button left empty in the inspector, looking them up by child name, then creates
 * the touch event. The owner registers a callback and a key with SetClickEvent. OnClicEvent later
 * calls that callback with this GameObject and the key, so the owner can tell which card was
 * pressed. The label properties read and write the Text components directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 军团方框
/// </summary>
public class FactionInfoUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
{
    #region Field
    //Add图示档
    private TouchEvent2 m_ClickEvent;
    //单位结构
    [Serializable]
    public struct SFactionInfoUnit
    {
        public Text txtFactionID;
        public Text txtFactionName;
        public Text txtFactionLevel;
        public Text txtCountry;
        public Text txtNumberOfMembers;
        public Text txtFactionLeader;
        public Text txtFactionLimit;
        public Text txtAnnotation;
        public Button btnJoinFaction;
        public Text txtJoinFaction;
        /// <summary>
        /// ID reads and writes the label text as a string; no number is stored here.
        /// </summary>
        public string ID
        {
            get { return txtFactionID.text; }
            set { txtFactionID.text = value; }
        }
        public string Name
        {
            get { return txtFactionName.text; }
            set { txtFactionName.text = value; }
        }
        public string Level
        {
            get { return txtFactionLevel.text; }
            set { txtFactionLevel.text = value; }
        }
        public string Country
        {
            get { return txtCountry.text; }
            set { txtCountry.text = value; }
        }
        public string NumberOfMembers
        {
            get { return txtNumberOfMembers.text; }
            set { txtNumberOfMembers.text = value; }
        }
        public string FactionLeader
        {
            get { return txtFactionLeader.text; }
            set { txtFactionLeader.text = value; }
        }
        public string FactionLimit
        {
            get { return txtFactionLimit.text; }
            set { txtFactionLimit.text = value; }
        }
        public string Annotation
        {
            get { return txtAnnotation.text; }
            set { txtAnnotation.text = value; }
        }
        /// <summary>
        /// Exposes the join button reference itself; its setter replaces the reference held in this
        /// struct.
        /// </summary>
        public Button JoinFaction
        {
            get { return btnJoinFaction; }
            set { btnJoinFaction = value; }
        }
        /// <summary>
        /// Changes the caption of the join button, not the button itself.
        /// </summary>
        public string JoinFactionBtnName
        {
            get { return txtJoinFaction.text; }
            set { txtJoinFaction.text = value; }
        }
    }
    //单位ITEM
    [SerializeField]
    public SFactionInfoUnit m_Item = new SFactionInfoUnit();
    #endregion Field

    #region Method
    #endregion Method

    #region Function
    //取得Unit
    public GameObject Unit { get { return gameObject; } }
    #endregion Function

    #region 通用生命周期函数

    /// <summary>
    /// Init must run before SetClickEvent, since SetClickEvent writes into m_ClickEvent without a
    /// null check.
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


    #region 将Object对象绑定到按钮事件上

    //单位载入完成，此处初始化Item对象
    public void OnLoadComplete()
    {
        // Inspector references win; only null slots are looked up by child name.
        if (m_Item.txtFactionID == null) m_Item.txtFactionID = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtFactionID");
        if (m_Item.txtFactionName == null) m_Item.txtFactionName = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtFactionName");
        if (m_Item.txtFactionLevel == null) m_Item.txtFactionLevel = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtFactionLevel");
        if (m_Item.txtCountry == null) m_Item.txtCountry = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtCountry");
        if (m_Item.txtNumberOfMembers == null) m_Item.txtNumberOfMembers = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtNumberOfMembers");
        if (m_Item.txtFactionLeader == null) m_Item.txtFactionLeader = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtFactionLeader");
        if (m_Item.txtFactionLimit == null) m_Item.txtFactionLimit = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtFactionLimit");
        if (m_Item.txtAnnotation == null) m_Item.txtAnnotation = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtAnnotation");
        if (m_Item.btnJoinFaction == null) m_Item.btnJoinFaction = ComponentUtil.GetComponentInChild<Button>(gameObject, "btnJoinFaction");
        // The caption is searched from the unit root rather than under btnJoinFaction.
        if (m_Item.txtJoinFaction == null)  m_Item.txtJoinFaction = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtJoinFaction");
    }

    #endregion 将Object对象绑定到按钮事件上

    #region IUnitSetup 单位事件

    //初始化
    private void Init()
    {
        // Created once; a second Init keeps the existing event and its registered callback.
        if (m_ClickEvent == null) m_ClickEvent = new TouchEvent2();
    }

    #endregion IUnitSetup

    #region 分组处理函数

    //设定点击事件
    public void SetClickEvent(OnClickEvent3 clickEvent, int iReturnKey)
    {
        // A null callback is ignored and leaves any earlier callback and key in place.
        if (clickEvent == null) return;
        // Example: SetClickEvent(cb, 3), then a click calls cb(gameObject, 3).
        m_ClickEvent.TagIndex = iReturnKey;
        m_ClickEvent.OnObjTagIndexClick = clickEvent;
    }

    //点击事件
    public void OnClicEvent()
    {
        // A click before any callback was registered does nothing.
        if (m_ClickEvent != null && m_ClickEvent.OnObjTagIndexClick != null)
        {
            m_ClickEvent.OnObjTagIndexClick(gameObject, m_ClickEvent.TagIndex);
        }
    }
    #endregion 分组处理函数

    #region IUnitSetup 单位事件

    //更新
    public void UpdateUnit(int count)
    {

    }

    #endregion IUnitSetup
}
