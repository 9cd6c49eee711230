using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One event row of the celebration screen (UI 090): title, progress, rewards and the claim
/// button (0 not reached, 1 claim, 2 claimed). The screen fills it; a click reports the event ID.
/// </summary>
public class ActiveEventUnit : UIBehaviour, IUnitSetup
{
    /// <summary>
    /// A reward slot: its panel, found by name under the row when not set.
    /// </summary>
    [Serializable]
    public struct SRewardItem
    {
        public GameObject Panel;

        public void OnLoadComplete(GameObject Target, string Name)
        {
            if (Panel == null)
            {
                RectTransform panel = ComponentUtil.GetComponentInChild<RectTransform>(Target, Name);
                Panel = panel != null ? panel.gameObject : null;
            }
        }
    }

    public Text txtTitle;
    public Text txtProgressRate;
    public SRewardItem[] m_Reward = new SRewardItem[0];
    public sItemIcon[] m_ItemReward = new sItemIcon[0];
    /// <summary>
    /// The claim button's faces, by state 0..2.
    /// </summary>
    public GameObject[] m_BtnState = new GameObject[0];

    private TouchEvent2 m_ClickEvent = new TouchEvent2();
    private int mID;
    private string mTitle;

    public GameObject Unit { get { return gameObject; } }

    public int ID
    {
        get { return mID; }
        set { mID = value; }
    }

    public string Title
    {
        get { return mTitle; }
        set
        {
            mTitle = value;
            txtTitle.text = value;
        }
    }

    public string ProgressRate
    {
        get { return txtProgressRate.text; }
        set { txtProgressRate.text = value; }
    }

    protected override void Awake()
    {
        for (int i = 0; i < m_Reward.Length; i++)
        {
            m_Reward[i].OnLoadComplete(gameObject, string.Format("Reward_{0}", i));
        }
    }

    /// <summary>
    /// Shows the button face of the state; -1 hides the button.
    /// </summary>
    public void ShowBtn(int state)
    {
        for (int i = 0; i < m_BtnState.Length; i++)
        {
            m_BtnState[i].SetActive(i == state);
        }
    }

    public void SetClickEvent(OnClickEvent3 clickEvent, int iReturnKey)
    {
        if (clickEvent == null)
        {
            return;
        }
        m_ClickEvent.TagIndex = iReturnKey;
        m_ClickEvent.OnObjTagIndexClick = clickEvent;
    }

    public void OnClicEvent()
    {
        if (m_ClickEvent.OnObjTagIndexClick != null)
        {
            m_ClickEvent.OnObjTagIndexClick(gameObject, m_ClickEvent.TagIndex);
        }
    }

    /// <summary>
    /// The screen fills the row of its list position (UI090_CelebrationEvent.OnUpdateEventItem).
    /// </summary>
    public void UpdateUnit(int count)
    {
        UI090_CelebrationEvent ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(90) as UI090_CelebrationEvent;
        if (ui != null)
        {
            ui.OnUpdateEventItem(count, gameObject);
        }
    }
}
