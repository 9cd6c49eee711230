/*
 * Drives one row of the faction activity list. Awake binds widget references left empty in the
 * inspector, including one icon slot per m_ItemReward entry, and creates the touch event. The
 * owner sets ID to the activity type and GoID to the jump target; setting GoID also shows or hides
 * the action button. OnClicEvent checks type-specific conditions and then asks FactionSys to go to
 * GoID. OnItemHintClicEvent looks up the activity's reward list and opens the hint for one reward.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FactionActivityUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
{
    #region Field
    //Add图示档
    private TouchEvent2 m_ClickEvent;
    //ID
    public ushort ID;
    /// <summary>
    /// Target passed to GoToMissionMission; 0 means no target and hides the action button.
    /// </summary>
    private uint mGoID;
    //单位结构
    [Serializable]
    public struct SFactionActivityUnit
    {
        public Text txtActivityType;
        public Image imgActivityIcon;
        public Text txtActivityKind;
        public Text txtActivityCount;
        public Text txtActivityInfo;
        public RectTransform rtRewardPanel;
        public Button btnActivityImplement;
        public Text txtActivityImplement;
        public GameObject objActivityDot;
        /// <summary>
        /// Must be assigned in the inspector: its length decides how many imgRewardBG_ slots
        /// OnLoadComplete binds.
        /// </summary>
        public sItemIcon[] m_ItemReward;
        public string Type
        {
            get { return txtActivityType.text; }
            set { txtActivityType.text = value; }
        }
        public Sprite Icon
        {
            get { return imgActivityIcon.sprite; }
            set { imgActivityIcon.sprite = value; }
        }
        public string Name
        {
            get { return txtActivityKind.text; }
            set { txtActivityKind.text = value; }
        }
        public string Count
        {
            get { return txtActivityCount.text; }
            set { txtActivityCount.text = value; }
        }
        public string Info
        {
            get { return txtActivityInfo.text; }
            set { txtActivityInfo.text = value; }
        }
        /// <summary>
        /// Reads and toggles the reward panel's own active flag, not whether it is visible in the
        /// hierarchy.
        /// </summary>
        public bool ShowReward
        {
            get { return rtRewardPanel.gameObject.activeSelf; }
            set { rtRewardPanel.gameObject.SetActive(value); }
        }
        public Button btnImplement
        {
            get { return btnActivityImplement; }
            set { btnActivityImplement = value; }
        }
        public string txtImplement
        {
            get { return txtActivityImplement.text; }
            set { txtActivityImplement.text = value; }
        }
        public bool ActivityDot
        {
            get { return objActivityDot.activeSelf; }
            set { objActivityDot.SetActive(value); }
        }
    }
    //单位ITEM
    [SerializeField]
    public SFactionActivityUnit m_Item = new SFactionActivityUnit();
    #endregion Field

    #region Method

    #endregion Method

    #region Function
    //取得Unit
    public GameObject Unit { get { return gameObject; } }
    //ID
    public uint GoID
    {
        get { return mGoID; }
        // GoID = 0 hides btnActivityImplement and any other value shows it, so the button
        // reference must be bound in Awake before this setter runs.
        set
        {
            mGoID = value;
            m_Item.btnImplement.gameObject.SetActive(mGoID != 0);
        }
    }
    #endregion Function

    #region 通用生命周期函数

    /// <summary>
    /// OnLoadComplete runs before Init; Init only creates the touch event when none exists.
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
        if (m_Item.txtActivityType == null) m_Item.txtActivityType = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtActivityType");
        if (m_Item.imgActivityIcon == null) m_Item.imgActivityIcon = ComponentUtil.GetComponentInChild<Image>(gameObject, "imgActivityIcon");
        if (m_Item.txtActivityKind == null) m_Item.txtActivityKind = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtActivityKind");
        if (m_Item.txtActivityCount == null) m_Item.txtActivityCount = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtActivityCount");
        if (m_Item.txtActivityInfo == null) m_Item.txtActivityInfo = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtActivityInfo");
        if (m_Item.rtRewardPanel == null) m_Item.rtRewardPanel = ComponentUtil.GetComponentInChild<RectTransform>(gameObject, "rtRewardPanel");
        if (m_Item.btnActivityImplement == null) m_Item.btnActivityImplement = ComponentUtil.GetComponentInChild<Button>(gameObject, "btnActivityImplement");
        // Searched under the action button, so it relies on the line above having bound
        // btnActivityImplement.
        if (m_Item.txtActivityImplement == null) m_Item.txtActivityImplement = ComponentUtil.GetComponentInChild<Text>(m_Item.btnActivityImplement.gameObject, "txtActivityImplement");
        for (int i = 0, nsum = m_Item.m_ItemReward.Length; i < nsum; i++)
        {
            // PadLeft to width 1 never changes a number string, so i = 0 gives imgRewardBG_0 and i
            // = 10 gives imgRewardBG_10.
            string RewardObjName = string.Format("imgRewardBG_{0}", i.ToString().PadLeft(1, '0'));
            if (m_Item.m_ItemReward[i].Button == null) m_Item.m_ItemReward[i].Button = ComponentUtil.GetComponentInChild<Button>(gameObject, RewardObjName);
            // Self is derived from the Button bound just above, and the icon is then searched
            // under Self, so these three steps must stay in this order.
            if (m_Item.m_ItemReward[i].Self == null) m_Item.m_ItemReward[i].Self = m_Item.m_ItemReward[i].Button.gameObject;
            if (m_Item.m_ItemReward[i].Icon == null) m_Item.m_ItemReward[i].Icon = ComponentUtil.GetComponentInChild<Image>(m_Item.m_ItemReward[i].Self, "imgRewardIcon");
        }
    }

    //初始化
    private void Init()
    {
        if(m_ClickEvent == null) m_ClickEvent = new TouchEvent2();
    }

    #endregion IUnitSetup

    #region 分组处理函数
    //点击事件
    public void OnClicEvent()
    {
        // CelebrityFame needs celebrity data and LegionActivity needs a member rank of 0. Failing
        // either check shows a message and skips the jump; other types jump directly.
        if (ID == (ushort)ActivityData.EActDropType.CelebrityFame)
        {
            if (Singleton<FactionActivitySys>.Inst.HasCelebrityData == false)
            {
                //需接触传奇英雄
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Normal, GText.Get(210540));
                return;
            }
        }
        else if (ID == (ushort)ActivityData.EActDropType.LegionActivity)
        {
            // Rank 0 passes; a player with Rank 2 gets text 210405 and no jump.
            if (Singleton<FactionSys>.Inst.GetMemberData(Singleton<GPlayerData>.Inst.ManID).Rank > 0)
            {
                //非团长
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Normal, GText.Get(210405));
                return;
            }
        }
        Singleton<FactionSys>.Inst.GoToMissionMission(GoID);
    }

    //点击事件
    public void OnItemHintClicEvent(int Key)
    {
        // Resolves ID to its first matching activity, then to its prize set, then to the prize of
        // the first InfoAy entry only.
        sActData act = Singleton<GData>.Inst.GetFirstMatchedActData(ID);
        sActPrize actPrize = Singleton<GData>.Inst.GetActPrize(act.PrizeID);
        sPrizeType prize = Singleton<GData>.Inst.GetPrize(actPrize.InfoAy[0].PrizeID);
        // The reward list is unsorted, so Key indexes rewards in their data order; Key 1 opens the
        // second reward.
        RewardSys.sRewardInfo[] RewardData = Singleton<RewardSys>.Inst.GetRewardDataNoSort(prize.Reward);
        // Warrior rewards open the role panel and everything else opens the item hint, both keyed
        // by the reward ID.
        if (RewardData[Key].IsWarrior == true)
        {
            Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(RewardData[Key].ID);
        }
        else
        {
            GFunction.ItemHint(RewardData[Key].ID);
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
