using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player fighter's portrait on the battle screen: head icon, HP and SP bars, the next skill
/// and the ultimate mark. While skills are chosen, tapping it shows that fighter's skills.
/// </summary>
public class WarriorBtn : MonoBehaviour
{
    public Button Btn;
    public Image Head;
    public Image HpBar;
    public Image SpBar;
    public Text SkillName;
    public Image SkillBG;
    public GameObject UltEffect;
    public GameObject DieMask;

    private int mDataId;

    public int DataId { get { return mDataId; } }

    /// <summary>
    /// A fighter's portrait: HP and SP ratios (0..1) and its model appearance for the head.
    /// </summary>
    public void Init(int dataID, float hp, float sp, ushort modelAppr)
    {
        mDataId = dataID;
        Head.overrideSprite = GFunction.GetWarriorIcon(Singleton<GData>.Inst.GetSimpleAppearanceData(modelAppr).HeadIcon);
        SetHp(hp);
        SetSp(sp);
        SetSkill(string.Empty, 0);
        UltEffect.SetActive(false);
        DieMask.SetActive(false);
        SetBtnCanClick(true);
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        BattleSys sys = MonoSingleton<BattleSys>.Inst;
        BattleManData man = sys.GetBattleManData(mDataId);
        if (man == null || !man.IsAvailable || sys.BattleUI == null)
        {
            return;
        }
        if (MonoSingleton<BattleActShow>.Inst.BattleStatus == EBattleStatus.SelectSkill)
        {
            sys.BattleUI.SetSkillBtn(man);
        }
        else
        {
            sys.BattleUI.ShowCharacterInfo(mDataId);
        }
    }

    public void SetBtnCanClick(bool canClick)
    {
        Btn.interactable = canClick;
    }

    public void SetHp(float ratio)
    {
        HpBar.fillAmount = Mathf.Clamp01(ratio);
    }

    public void SetSp(float ratio)
    {
        SpBar.fillAmount = Mathf.Clamp01(ratio);
        // A full bar is the ultimate's mark.
        UltEffect.SetActive(ratio >= 1f);
    }

    /// <summary>
    /// The ultimate has been chosen (kind 1): its mark stays until the SP is spent.
    /// </summary>
    public void ShowUltEffect(int kind)
    {
        UltEffect.SetActive(kind != 0);
    }

    /// <summary>
    /// The skill the fighter will use next, coloured by its use type.
    /// </summary>
    public void SetSkill(string name, byte useType, bool isRotate = false)
    {
        SkillName.text = name;
        SkillBG.gameObject.SetActive(!string.IsNullOrEmpty(name));
        SkillBG.color = GColor.GetSkillBGColor(useType);
        if (isRotate)
        {
            SkillBG.transform.localEulerAngles = Vector3.zero;
        }
    }

    public void DieHandle()
    {
        SetHp(0f);
        SetSp(0f);
        SetSkill(string.Empty, 0);
        DieMask.SetActive(true);
        SetBtnCanClick(false);
    }
}
