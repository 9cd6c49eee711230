/*
 * A team-member row that resolves its child UI references, exposes them as typed properties and
 * forwards a click together with a stored tag index. Start runs OnLoadComplete, which looks up by
 * child name only the references left empty, so anything wired in the Inspector is kept.
 * SetClickEvent stores a callback and key in a TouchEvent2, and OnClicEvent later replays them
 * with this GameObject. UpdateUnit does nothing, so content is written from outside through
 * m_Item's properties.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SimpleTeamUnit : UIBehaviour, IUnitSetup
{
  private TouchEvent2 m_ClickEvent = new TouchEvent2();
  [SerializeField]
  public SimpleTeamUnit.STeamMemberUnit m_Item = new SimpleTeamUnit.STeamMemberUnit();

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
    // Each reference is looked up only when it is null, so a second call makes no further lookups
    // and never overwrites an assigned reference.
    if ((UnityEngine.Object) this.m_Item.imgHeroIcon == (UnityEngine.Object) null)
      this.m_Item.imgHeroIcon = ComponentUtil.GetComponentInChild<Image>(this.Unit, "imgHeroIcon");
    if ((UnityEngine.Object) this.m_Item.txtRelation == (UnityEngine.Object) null)
      this.m_Item.txtRelation = ComponentUtil.GetComponentInChild<Text>(this.Unit, "txtRelation");
    if ((UnityEngine.Object) this.m_Item.txtHeroName == (UnityEngine.Object) null)
      this.m_Item.txtHeroName = ComponentUtil.GetComponentInChild<Text>(this.Unit, "txtHeroName");
    if ((UnityEngine.Object) this.m_Item.txtHeroLevel == (UnityEngine.Object) null)
      this.m_Item.txtHeroLevel = ComponentUtil.GetComponentInChild<Text>(this.Unit, "txtHeroLevel");
    if ((UnityEngine.Object) this.m_Item.txtScene == (UnityEngine.Object) null)
      this.m_Item.txtScene = ComponentUtil.GetComponentInChild<Text>(this.Unit, "txtScene");
    if ((UnityEngine.Object) this.m_Item.txtStatus == (UnityEngine.Object) null)
      this.m_Item.txtStatus = ComponentUtil.GetComponentInChild<Text>(this.Unit, "txtStatus");
    if ((UnityEngine.Object) this.m_Item.m_MultiGroupManager == (UnityEngine.Object) null)
      this.m_Item.m_MultiGroupManager = ComponentUtil.GetComponentInChild<MultiGroupManager>(this.Unit, "ButtonGroup");
    // The want button and its text are searched under the button group's object rather than the
    // whole unit, so m_MultiGroupManager must resolve before this line or the access throws.
    GameObject gameObject = this.m_Item.m_MultiGroupManager.gameObject;
    if ((UnityEngine.Object) this.m_Item.btnWant == (UnityEngine.Object) null)
      this.m_Item.btnWant = ComponentUtil.GetComponentInChild<Button>(gameObject, "btnWant");
    // The image comes from the button's own GameObject, so btnWant must already be set here.
    if ((UnityEngine.Object) this.m_Item.imgBtnWant == (UnityEngine.Object) null)
      this.m_Item.imgBtnWant = this.m_Item.btnWant.GetComponent<Image>();
    // Only the text lookup depends on this check; the return just ends the method when txtBtnWant
    // is already set.
    if (!((UnityEngine.Object) this.m_Item.txtBtnWant == (UnityEngine.Object) null))
      return;
    this.m_Item.txtBtnWant = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtBtnWant");
  }

  public void SetClickEvent(OnClickEvent3 clickEvent, int iReturnKey)
  {
    // A null callback is ignored, and any earlier callback and tag index stay in place.
    if (clickEvent == null)
      return;
    this.m_ClickEvent.TagIndex = iReturnKey;
    this.m_ClickEvent.OnObjTagIndexClick = clickEvent;
  }

  public void OnClicEvent()
  {
    // Nothing happens until SetClickEvent has stored a callback; the callback then receives this
    // GameObject and the key given there, so key 3 comes back as 3.
    if (this.m_ClickEvent == null || this.m_ClickEvent.OnObjTagIndexClick == null)
      return;
    this.m_ClickEvent.OnObjTagIndexClick(this.gameObject, this.m_ClickEvent.TagIndex);
  }

  public void UpdateUnit(int count)
  {
  }

  /// <summary>
  /// The struct holds only component references, so a copy of it still edits the same components;
  /// each property reads or writes its component directly and throws if that reference is still
  /// null.
  /// </summary>
  [Serializable]
  public struct STeamMemberUnit
  {
    public Image imgHeroIcon;
    public Text txtRelation;
    public Text txtHeroName;
    public Text txtHeroLevel;
    public Text txtScene;
    public Text txtStatus;
    public MultiGroupManager m_MultiGroupManager;
    public Button btnWant;
    public Image imgBtnWant;
    public Text txtBtnWant;

    public Sprite HreoIcon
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

    public string Relation
    {
      get
      {
        return this.txtRelation.text;
      }
      set
      {
        this.txtRelation.text = value;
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

    /// <summary>
    /// The colour is set through Graphic, so it tints the whole status text.
    /// </summary>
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

    public Button WantBtn
    {
      get
      {
        return this.btnWant;
      }
    }

    public Sprite spBtnWant
    {
      get
      {
        return this.imgBtnWant.sprite;
      }
      set
      {
        this.imgBtnWant.sprite = value;
      }
    }

    public string BtnWantName
    {
      get
      {
        return this.txtBtnWant.text;
      }
      set
      {
        this.txtBtnWant.text = value;
      }
    }
  }
}
