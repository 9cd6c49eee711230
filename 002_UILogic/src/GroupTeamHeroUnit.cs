/*
 * A list cell that shows a team of two heroes. Each hero slot is an SGroupTeamHeroUnit that holds
 * that slot's widgets and exposes their sprites, texts and visibility as properties. On Awake,
 * OnLoadComplete fills in every reference left unassigned by searching named children, and then
 * Init hides the select-hero group and sets the no-partner text. UpdateUnit stores the cell index
 * as the tag index, and OnSelectHeroGroupClickEvent passes that index to the handler set by
 * SetInquiryClickEvent. ShowNoPartnerTip can replace the second slot with a no-partner message.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GroupTeamHeroUnit : UIBehaviour, IUnitSetup
{
    /// <summary>
    /// Widget references and view properties for one hero slot. The properties touch the components
    /// directly, so OnLoadComplete must have resolved them before any property is used.
    /// </summary>
    [Serializable]
    public struct SGroupTeamHeroUnit
    {
        public RectTransform rtHeroInfo;
        public Image imgHeroHeadBG;
        public Image imgHeroIcon;
        public Image imgNoHero;
        public Image imgPlayerNameBG;
        public Text txtHeroName;
        public Text txtLevel;
        public RectTransform rtSkills;
        public Image[] imgSkills;
        public Image imgPower;
        public Text txtPower;
        /// <summary>
        /// Root of the slot. OnLoadComplete searches under it for the remaining widgets, so
        /// rtHeroInfo has to be resolved first.
        /// </summary>
        public GameObject Panel
        {
            get
            {
                return rtHeroInfo.gameObject;
            }
        }
        public Sprite HeroHeadBG
        {
            get
            {
                return imgHeroHeadBG.sprite;
            }
            set
            {
                imgHeroHeadBG.sprite = value;
            }
        }
        public Sprite HeroIcon
        {
            get
            {
                return imgHeroIcon.sprite;
            }
            set
            {
                imgHeroIcon.sprite = value;
            }
        }
        /// <summary>
        /// The getter uses IsActive, so it reports false when the icon is disabled or any parent is
        /// inactive, not just when its own object is off.
        /// </summary>
        public bool HeroIconShow
        {
            get
            {
                return imgHeroIcon.IsActive();
            }
            set
            {
                // The head background is hidden or shown together with the icon only when
                // imgNoHero is null. Otherwise the background keeps its state.
                if (imgNoHero == null)
                    imgHeroHeadBG.gameObject.SetActive(value);
                imgHeroIcon.gameObject.SetActive(value);
            }
        }
        public Sprite NoHeroIcon
        {
            get
            {
                return imgNoHero.sprite;
            }
            set
            {
                imgNoHero.sprite = value;
            }
        }
        public bool NoHeroIconShow
        {
            get
            {
                return imgNoHero.IsActive();
            }
            set
            {
                imgNoHero.gameObject.SetActive(value);
            }
        }
        public bool ShowNameAndLevel
        {
            get
            {
                return imgPlayerNameBG.IsActive();
            }
            set
            {
                imgPlayerNameBG.gameObject.SetActive(value);
            }
        }
        public string Name
        {
            get
            {
                return txtHeroName.text;
            }
            set
            {
                txtHeroName.text = value;
            }
        }
        public string Level
        {
            get
            {
                return txtLevel.text;
            }
            set
            {
                txtLevel.text = value;
            }
        }
        /// <summary>
        /// Unlike the other getters, this one reads activeSelf, which ignores the active state of
        /// parents.
        /// </summary>
        public bool ShowSkills
        {
            get
            {
                return rtSkills.gameObject.activeSelf;
            }
            set
            {
                rtSkills.gameObject.SetActive(value);
            }
        }
        public bool ShowPower
        {
            get
            {
                return imgPower.IsActive();
            }
            set
            {
                imgPower.gameObject.SetActive(value);
            }
        }
        public string Power
        {
            get
            {
                return txtPower.text;
            }
            set
            {
                txtPower.text = value;
            }
        }
        /// <summary>
        /// Looks up only the fields that are still null, so references set in the inspector are
        /// kept. The order matters: Panel depends on rtHeroInfo, the name and level texts are
        /// searched under imgPlayerNameBG, and txtPower is searched under imgPower.
        /// </summary>
        public void OnLoadComplete(GameObject ObjBase, string NameBase)
        {
            if (rtHeroInfo == null)
                rtHeroInfo = ComponentUtil.GetComponentInChild<RectTransform>(ObjBase, NameBase);
            if (imgHeroHeadBG == null)
                imgHeroHeadBG = ComponentUtil.GetComponentInChild<Image>(Panel, "imgHeroHeadBG");
            if (imgHeroIcon == null)
                imgHeroIcon = ComponentUtil.GetComponentInChild<Image>(Panel, "imgHeroIcon");
            if (imgNoHero == null)
                imgNoHero = ComponentUtil.GetComponentInChild<Image>(Panel, "imgNoHero");
            if (imgPlayerNameBG == null)
                imgPlayerNameBG = ComponentUtil.GetComponentInChild<Image>(Panel, "imgPlayerNameBG");
            if (txtHeroName == null)
                txtHeroName = ComponentUtil.GetComponentInChild<Text>(imgPlayerNameBG.gameObject, "txtHeroName");
            if (txtLevel == null)
                txtLevel = ComponentUtil.GetComponentInChild<Text>(imgPlayerNameBG.gameObject, "txtLevel");
            if (rtSkills == null)
                rtSkills = ComponentUtil.GetComponentInChild<RectTransform>(Panel, "rtSkills");
            // imgSkills must already be a non-null array. Its length decides how many skill icons
            // are searched for.
            for (int i = 0, count = imgSkills.Length; i < count; ++i)
            {
                // Builds a two-digit, one-based suffix. For example, i = 0 gives "01", so the
                // child looked for is "imgSkills01", and i = 9 gives "imgSkills10".
                string indexStr = (1 + i).ToString().PadLeft(2, '0');
                string skillName = "imgSkills" + indexStr;
                if (imgSkills[i] == null)
                    imgSkills[i] = ComponentUtil.GetComponentInChild<Image>(Panel, skillName);
            }
            if (imgPower == null)
                imgPower = ComponentUtil.GetComponentInChild<Image>(Panel, "imgPower");
            if (txtPower == null)
                txtPower = ComponentUtil.GetComponentInChild<Text>(imgPower.gameObject, "txtPower");
        }
    }

    public Text m_txtNoPartner;
    public Button m_btnSelectHero;
    public Text m_txtSelectHero;
    public Image m_imgSelectHeroGroup;
    public Button m_btnSelectHeroGroup;

    /// <summary>
    /// Optional. When it is present, SelectHeroGroup drives its colours together with the cell
    /// button.
    /// </summary>
    public MultiGroupManager m_HeroColorManager;

    /// <summary>
    /// The two hero slots. OnLoadComplete resolves them under the children "rtHeroInfo01" and
    /// "rtHeroInfo02".
    /// </summary>
    [SerializeField]
    public SGroupTeamHeroUnit m_gtHero_1 = new SGroupTeamHeroUnit();
    public SGroupTeamHeroUnit m_gtHero_2 = new SGroupTeamHeroUnit();

    public GameObject Unit
    {
        get
        {
            return gameObject;
        }
    }
    public Button SelectHero
    {
        get
        {
            return m_btnSelectHero;
        }
        set
        {
            m_btnSelectHero = value;
        }
    }
    /// <summary>
    /// The setter skips writing when the text is missing, but the getter does not check for null.
    /// </summary>
    public string SelectHeroBtnName
    {
        get
        {
            return m_txtSelectHero.text;
        }
        set
        {
            if (m_txtSelectHero != null)
                m_txtSelectHero.text = value;
        }
    }
    public bool SelectHeroShow
    {
        get
        {
            return m_imgSelectHeroGroup.IsActive();
        }
        set
        {
            m_imgSelectHeroGroup.gameObject.SetActive(value);
        }
    }
    /// <summary>
    /// Write-only. Setting it to true makes the cell's own button non-interactable and passes false
    /// to the colour manager. Setting it to false does the reverse. Each part is skipped when its
    /// component is absent.
    /// </summary>
    public bool SelectHeroGroup
    {
        set
        {
            if (m_btnSelectHeroGroup != null)
            {
                m_btnSelectHeroGroup.interactable = !value;
            }
            if(m_HeroColorManager != null)
            {
                m_HeroColorManager.SetAllObjectManagerColor(!value);
            }
        }
    }
    /// <summary>
    /// Only slots whose hero name text is non-empty are changed, so an empty slot keeps its
    /// previous state. Within a slot, skills and power are always shown the opposite way: for
    /// example, true shows the skills and hides the power.
    /// </summary>
    public bool ShowSkills
    {
        set
        {
            if (m_gtHero_1.Name.Length > 0)
            {
                m_gtHero_1.ShowSkills = value;
                m_gtHero_1.ShowPower = !value;
            }
            if (m_gtHero_2.Name.Length > 0)
            {
                m_gtHero_2.ShowSkills = value;
                m_gtHero_2.ShowPower = !value;
            }
        }
    }

    /// <summary>
    /// The references are resolved before Init runs, because Init checks them and writes to them.
    /// </summary>
    protected override void Awake()
    {
        OnLoadComplete();
        Init();
    }
    protected override void Start()
    {
    }

    /// <summary>
    /// The hero slots are resolved first. The select-group button and the colour manager are taken
    /// from this cell's own GameObject, not from a child.
    /// </summary>
    public void OnLoadComplete()
    {
        m_gtHero_1.OnLoadComplete(gameObject, "rtHeroInfo01");
        m_gtHero_2.OnLoadComplete(gameObject, "rtHeroInfo02");
        if (m_txtNoPartner == null)
            m_txtNoPartner = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtNoPartner");
        if (m_btnSelectHero == null)
            m_btnSelectHero = ComponentUtil.GetComponentInChild<Button>(gameObject, "btnSelectHero");
        if (m_txtSelectHero == null)
            m_txtSelectHero = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtSelectHero");
        if (m_imgSelectHeroGroup == null)
            m_imgSelectHeroGroup = ComponentUtil.GetComponentInChild<Image>(gameObject, "imgSelectHeroGroup");
        if (m_btnSelectHeroGroup == null)
            m_btnSelectHeroGroup = gameObject.GetComponent<Button>();
        if (m_HeroColorManager == null)
            m_HeroColorManager = gameObject.GetComponent<MultiGroupManager>();
    }
    void Init()
    {
        if (m_imgSelectHeroGroup != null)
            SelectHeroShow = false;
        if (m_txtNoPartner != null)
        {
            // Sets the no-partner message from localized text fetched by id.
            m_txtNoPartner.text = GText.Get(100086u);
        }

    }

    /// <summary>
    /// Does nothing unless the no-partner text exists. When it does exist, the second hero slot and
    /// the message are always shown the opposite way.
    /// </summary>
    public void ShowNoPartnerTip(bool bShow)
    {
        if (m_txtNoPartner)
        {
            m_gtHero_2.Panel.SetActive(!bShow);
            m_txtNoPartner.gameObject.SetActive(bShow);
        }        
    }

    /// <summary>
    /// Holds the click handler together with the tag index that is passed back to it. Both are
    /// filled by the two methods below.
    /// </summary>
    public TouchEvent2 m_ClickEvent = new TouchEvent2();
    public void SetInquiryClickEvent(OnClickEvent3 clickEvent)
    {
        m_ClickEvent.OnObjTagIndexClick = clickEvent;
    }
    /// <summary>
    /// Calls the stored handler with this cell and its current tag index. If no handler has been
    /// set, nothing happens.
    /// </summary>
    public void OnSelectHeroGroupClickEvent()
    {
        if (m_ClickEvent != null && m_ClickEvent.OnObjTagIndexClick != null)
        {
            m_ClickEvent.OnObjTagIndexClick(gameObject, m_ClickEvent.TagIndex);
        }
    }
    /// <summary>
    /// The index is stored only when the cell has its own select-group button, so without one the
    /// tag index keeps its previous value.
    /// </summary>
    public void UpdateUnit(int count)
    {
        if (m_btnSelectHeroGroup != null)
        {
            m_ClickEvent.TagIndex = count;
        }
    }
}
