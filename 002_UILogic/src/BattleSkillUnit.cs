/*
 * Draws one skill button in the battle skill list and animates its selection. UpdateUnit stores
 * the row index in mIndex, fills the icon, name and name color, and starts or clears an effect for
 * ultimate skills. Each frame, Update compares mIndex with the battle UI's SkillSelectIdx to
 * resize the background and swap the effect. mBtnEffect and mIsUlt carry that state between them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class BattleSkillUnit:UIBehaviour, IUnitSetup
{
    private int mIndex;
    private bool mIsLock;

    [SerializeField] sBattleSkillUnit mUnit = new sBattleSkillUnit();
    [System.Serializable]
    public struct sBattleSkillUnit
    {
        public Image BG;
        public Image Icon;
        public Text Name;
        public Button Click;
    }

    /// <summary>
    /// This is the background size when the row is not selected. The selected width starts from
    /// mLagre and shrinks with the row's horizontal offset.
    /// </summary>
    private readonly Vector2 mComon = new Vector2(156f, 50f);
    private readonly Vector2 mLagre = new Vector2(205f, 50f);

    #region IUnitSetup 成員

    public GameObject Unit
    {
        get
        {
            return gameObject;
        }
    }

    public void UpdateUnit(int Count)
    {
        mIndex = Count;
        BattleSys.sSelectSkill ss = new BattleSys.sSelectSkill();

        // A zero skill ID hides the unit and stops before any data lookup.
        if (ss.Skill.ID == 0)
        {
            Unit.SetActive(false);
            return;
        }

        sSkillType skType = Singleton<GData>.Inst.GetSkillData(ss.Skill.ID);

        if (GFunction.CheckIsUltSkill(skType.Kind))
        {
            mIsUlt = true;
            ChangeEffect(42);
        }
        else
        {
            mIsUlt = false;
            ClearEffect();
        }

        // UseType picks the icon sprite, and any value outside 1 to 4 falls back to one default
        // sprite.
        switch (skType.UseType)
        {
            case 1:
                mUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk074");
                break;
            case 2:
                mUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk073");
                break;
            case 3:
                mUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk201");
                break;
            case 4:
                mUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk075");
                break;
            default:
                mUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk076");
                break;
        }
                        
        mUnit.Name.text = GText.Get(skType.Name);

        mUnit.Click.onClick.RemoveAllListeners();
        mUnit.Click.onClick.AddListener(() =>
        {
        });

        if (ss.Status == BattleSys.ESkillStatus.Common)
        {
            mUnit.Name.color = GColor.Game_Color_1;
        }
        else
        {
            mUnit.Name.color = GColor.Game_Color_93;
        }

        Unit.SetActive(true);
    }

    #endregion

    private EffectData mBtnEffect;
    private bool mIsUlt;

    private void Update()
    {
        if (mIndex == MonoSingleton<BattleSys>.Inst.BattleUI.SkillSelectIdx)
        {
            // The width is 205 minus the absolute anchored x, so x = -30 gives 175 by 50. It is
            // recomputed every frame while the row is selected.
            mUnit.BG.rectTransform.sizeDelta = new Vector2(mLagre.x-Mathf.Abs((transform as RectTransform).anchoredPosition.x), mLagre.y);

            if (mIsUlt)
            {
                // This runs every frame while the row is selected, but ChangeEffect returns at
                // once when effect 43 is already playing.
                ChangeEffect(43);
            }
        }
        else
        {
            // The size check makes the reset and the swap back to effect 42 happen once, on the
            // frame the row stops being selected.
            if (mUnit.BG.rectTransform.sizeDelta != mComon)
            {
                mUnit.BG.rectTransform.sizeDelta = mComon;
                if (mIsUlt)
                {
                    ChangeEffect(42);
                }
            }
        }
    }

    private void ChangeEffect(ushort id)
    {
        // If the same effect is already playing, it is kept instead of restarted.
        if (mBtnEffect != null && mBtnEffect.useID == id)
        {
            return;
        }
        // The old effect goes back to EffectSys before the new one plays, so mBtnEffect tracks a
        // single effect.
        ClearEffect();

        mBtnEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.NoneEvent, id, true, Unit.transform);
    }
    private void ClearEffect()
    {
        if (mBtnEffect != null)
        {
            MonoSingleton<EffectSys>.Inst.Return(mBtnEffect);
            mBtnEffect = null;
        }
    }
}
