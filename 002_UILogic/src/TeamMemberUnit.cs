/*
 * A team-member row that holds hero, scene, camp and status widgets, a button group and a RoleID
 * set from outside. Start calls OnLoadComplete, which fills any null reference by child name. The
 * button group is the exception: it comes from a MultiGroupManager on this same GameObject.
 * UpdateUnit does nothing; callers write through m_tmItem's properties and reset the row with
 * CleanTeamMemberUnit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TeamMemberUnit : UIBehaviour, IUnitSetup
{
  public uint RoleID;
  [SerializeField]
  public TeamMemberUnit.STeamMemberUnit m_tmItem = new TeamMemberUnit.STeamMemberUnit();

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  protected override void Start()
  {
    this.OnLoadComplete();
  }

  public void OnLoadComplete()
  {
    // Each field is guarded, so references assigned in the Inspector are kept and repeated calls
    // do no extra lookups; img_Mask has no lookup here and stays as assigned.
    if ((UnityEngine.Object) this.m_tmItem.imgHeroIcon == (UnityEngine.Object) null)
      this.m_tmItem.imgHeroIcon = ComponentUtil.GetComponentInChild<Image>(this.gameObject, "imgHeroIcon");
    if ((UnityEngine.Object) this.m_tmItem.txtHeroLevel == (UnityEngine.Object) null)
      this.m_tmItem.txtHeroLevel = ComponentUtil.GetComponentInChild<Text>(this.gameObject, "txtHeroLevel");
    if ((UnityEngine.Object) this.m_tmItem.txtHeroName == (UnityEngine.Object) null)
      this.m_tmItem.txtHeroName = ComponentUtil.GetComponentInChild<Text>(this.gameObject, "txtHeroName");
    if ((UnityEngine.Object) this.m_tmItem.txtScene == (UnityEngine.Object) null)
      this.m_tmItem.txtScene = ComponentUtil.GetComponentInChild<Text>(this.gameObject, "txtScene");
    if ((UnityEngine.Object) this.m_tmItem.imgCamp == (UnityEngine.Object) null)
      this.m_tmItem.imgCamp = ComponentUtil.GetComponentInChild<Image>(this.gameObject, "imgCamp");
    if ((UnityEngine.Object) this.m_tmItem.txtStatus == (UnityEngine.Object) null)
      this.m_tmItem.txtStatus = ComponentUtil.GetComponentInChild<Text>(this.gameObject, "txtStatus");
    if (!((UnityEngine.Object) this.m_tmItem.btnGroup == (UnityEngine.Object) null))
      return;
    this.m_tmItem.btnGroup = this.GetComponent<MultiGroupManager>();
  }

  public void UpdateUnit(int count)
  {
  }

  public void CleanTeamMemberUnit()
  {
    // Resets RoleID to 0 and clears the widget contents; visibility, status colour and the button
    // group keep their current state.
    this.RoleID = 0U;
    this.m_tmItem.Clear();
  }

  [Serializable]
  public struct STeamMemberUnit
  {
    public Image imgHeroIcon;
    public Text txtHeroLevel;
    public Text txtHeroName;
    public Text txtScene;
    public Image imgCamp;
    public Text txtStatus;
    public Image img_Mask;
    public MultiGroupManager btnGroup;

    /// <summary>
    /// Shows or hides the parent of the icon image rather than the image itself, so everything
    /// under that parent toggles with it.
    /// </summary>
    public bool HeroIconShow
    {
      get
      {
        return ((Component) ((Component) this.imgHeroIcon).transform.parent).gameObject.activeSelf;
      }
      set
      {
        ((Component) ((Component) this.imgHeroIcon).transform.parent).gameObject.SetActive(value);
      }
    }

    public Sprite HeroIcon
    {
      get
      {
        return this.imgHeroIcon.sprite;
      }
      set
      {
        this.imgHeroIcon.sprite = value;
      }
    }

    public string HeroLevel
    {
      get
      {
        return this.txtHeroLevel.text;
      }
      set
      {
        this.txtHeroLevel.text = value;
      }
    }

    public string Name
    {
      get
      {
        return this.txtHeroName.text;
      }
      set
      {
        this.txtHeroName.text = value;
      }
    }

    public string Scene
    {
      get
      {
        return this.txtScene.text;
      }
      set
      {
        this.txtScene.text = value;
      }
    }

    /// <summary>
    /// The getter uses IsActive, which is false when the text component is disabled or any parent
    /// is inactive, while the setter only changes the text's own GameObject, so setting true can
    /// still read back false.
    /// </summary>
    public bool ShowScene
    {
      get
      {
        return ((UIBehaviour) this.txtScene).IsActive();
      }
      set
      {
        ((Component) this.txtScene).gameObject.SetActive(value);
      }
    }

    public Sprite Camp
    {
      get
      {
        return this.imgCamp.sprite;
      }
      set
      {
        this.imgCamp.sprite = value;
      }
    }

    public string Status
    {
      get
      {
        return this.txtStatus.text;
      }
      set
      {
        this.txtStatus.text = value;
      }
    }

    public Color StatusColor
    {
      get
      {
        return ((Graphic) this.txtStatus).color;
      }
      set
      {
        ((Graphic) this.txtStatus).color = value;
      }
    }

    public MultiGroupManager BtnGroupManager
    {
      get
      {
        return this.btnGroup;
      }
    }

    /// <summary>
    /// Assigns through the properties, so every widget it touches must be referenced or this
    /// throws; sprites become null and texts empty.
    /// </summary>
    public void Clear()
    {
      this.HeroIcon = (Sprite) null;
      this.Name = string.Empty;
      this.Scene = string.Empty;
      this.Camp = (Sprite) null;
      this.Status = string.Empty;
      this.HeroLevel = string.Empty;
    }
  }
}
