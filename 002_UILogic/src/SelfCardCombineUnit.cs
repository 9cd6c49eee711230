/*
 * Shows one of the player's card combination equip slots in the UI127_Card screen. UpdateUnit
 * picks one of four displays for slot Count: level too low, slot not open, combination equipped,
 * or empty. Each display sets the texts, the icon's visibility and the three marks. The row is
 * then highlighted if it is the screen's current selection, and its button is bound to
 * SelectCombin with the slot index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SelfCardCombineUnit:UIBehaviour, IUnitSetup
{
    [SerializeField] CardECombineUnit mCardCombineUnit = new CardECombineUnit();
    [System.Serializable]
    public struct CardECombineUnit
    {
        public Image Icon;
        public Text Title;
        public Text Text;
        public Image Select;
        public GameObject Mark;
        public GameObject TitleMark;
        public GameObject IconMark;
        public Button UnitButton;
    }
    /// <summary>
    /// This is the icon size for the lock sprite, while an equipped combination uses 72 by 72.
    /// </summary>
    private const int LockSize = 36;
    #region IUnitSetup 成員

    public GameObject Unit
    {
        get
        {
            return gameObject;
        }
    }

    /// <summary>
    /// The component is fetched and cast on every access, and it is null if the component under id
    /// 127 is not a UI127_Card.
    /// </summary>
    private UI127_Card ui127 { get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(127) as UI127_Card; } }

    public void UpdateUnit(int Count)
    {
        // Count indexes both EquipLvs and CardEquips. The level check comes first, so a slot above
        // the player's level shows the level message whatever CheckEquipCombin would return.
        if (Singleton<GPlayerData>.Inst.Lv >= Singleton<CardSys>.Inst.EquipLvs[Count])
        {
            sCardCombin CurrentEquip = Singleton<GData>.Inst.GetCardCombin(Singleton<CardSys>.Inst.CardEquips[Count]);
            // A failing CheckEquipCombin shows the lock with the cost from GetCombinCost. Only
            // after it passes is an equipped index checked.
            if (!Singleton<CardSys>.Inst.CheckEquipCombin(Count))
            {
                ShowCardCombineClose(Count);
            }
            else if (CurrentEquip.Index > 0)
            {
                ShowEquipCardCombine(CurrentEquip);
            }
            else
            {
                ShowNoEquipCardCombine(Count);
            }
        }
        else
        {
            ShowLvNotEnoughCardCombine(Count);
        }
        mCardCombineUnit.Select.gameObject.SetActive(Count == ui127.CombineUINowSelect);
        GFunction.SetButtonListen(ref mCardCombineUnit.UnitButton, ui127.SelectCombin, Count);
    }

    private void ShowCardCombineClose(int Count)
    {
        mCardCombineUnit.Icon.gameObject.SetActive(true);
        mCardCombineUnit.Title.text = string.Empty;
        mCardCombineUnit.Icon.rectTransform.sizeDelta = new Vector2(LockSize, LockSize);
        mCardCombineUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk035");
        mCardCombineUnit.Text.text = string.Format(GText.Get(69871), Singleton<CardSys>.Inst.GetCombinCost(Count));
        mCardCombineUnit.Mark.SetActive(false);
        mCardCombineUnit.TitleMark.SetActive(false);
        mCardCombineUnit.IconMark.SetActive(false);
    }

    private void ShowEquipCardCombine(sCardCombin aCardCombin)
    {
        mCardCombineUnit.Icon.gameObject.SetActive(true);
        mCardCombineUnit.Icon.rectTransform.sizeDelta = new Vector2(72, 72);
        mCardCombineUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk" + aCardCombin.Icon);
        mCardCombineUnit.Title.text = GText.Get(aCardCombin.Name);
        mCardCombineUnit.Text.text = Singleton<CardSys>.Inst.Get_CombinAttrString(aCardCombin, 2);
        mCardCombineUnit.Mark.SetActive(false);
        mCardCombineUnit.TitleMark.SetActive(false);
        mCardCombineUnit.IconMark.SetActive(false);
    }
    private void ShowNoEquipCardCombine(int Count)
    {
        // No icon is shown, so its size and sprite are left as they were.
        mCardCombineUnit.Icon.gameObject.SetActive(false);
        mCardCombineUnit.Title.text = string.Empty;
        mCardCombineUnit.Text.text = string.Format(GText.Get(21551), Singleton<CardSys>.Inst.EquipLvs[Count]);
        mCardCombineUnit.Mark.SetActive(false);
        mCardCombineUnit.TitleMark.SetActive(false);
        mCardCombineUnit.IconMark.SetActive(false);
    }
    private void ShowLvNotEnoughCardCombine(int Count)
    {
        mCardCombineUnit.Icon.gameObject.SetActive(true);
        mCardCombineUnit.Icon.rectTransform.sizeDelta = new Vector2(LockSize, LockSize);
        mCardCombineUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk035");
        mCardCombineUnit.Title.text = string.Empty;
        mCardCombineUnit.Text.text = string.Format(GText.Get(21552), Singleton<CardSys>.Inst.EquipLvs[Count]);
        // Only the level-too-low display turns the three marks on.
        mCardCombineUnit.Mark.SetActive(true);
        mCardCombineUnit.TitleMark.SetActive(true);
        mCardCombineUnit.IconMark.SetActive(true);
    }
    #endregion
}
