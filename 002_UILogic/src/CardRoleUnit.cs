/*
 * Shows one row of up to four warrior cards. Each slot's card index comes from the row index, is
 * mapped through CardSys, and is looked up in GData. A slot without a card hides its button. An
 * owned card shows its level and opens the level-up UI on click. A card that is not owned shows a
 * mask and has no click action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CardRoleUnit:UIBehaviour, IUnitSetup
{
    /// <summary>
    /// The array needs at least four entries, one for each slot the loop fills.
    /// </summary>
    [SerializeField] sCardRoleUnit[] mCardRoleUnitAy;
    [System.Serializable]
    public struct sCardRoleUnit
    {
        public Text Name;
        public Image Icon;
        public Text Lv;
        public GameObject Mask;
        public Button Btn;
        public Image ColorLv;
    }
    #region IUnitSetup 成員

    public GameObject Unit
    {
        get
        {
            return gameObject;
        }
    }

    public void UpdateUnit(int count)
    {
        // When the row index is above the shown warrior count, nothing is updated.
        if (Singleton<CardSys>.Inst.Get_ShowWarriorCount() >= count)
        {
            for (int i = 0; i < 4; i++)
            {
                // Each row covers four consecutive indices, so row 2 covers card indices 8 to 11.
                ushort CardIdex = (ushort)((count * 4) + i);
                ushort BackupIndex = Singleton<CardSys>.Inst.Get_ShowCardByCardIdx(CardIdex);
                sCardType ct = Singleton<GData>.Inst.GetCardData(BackupIndex);
                //Card Exist
                if (ct.Index > 0)
                {
                    mCardRoleUnitAy[i].Name.text = GFunction.GetWarName(Singleton<GData>.Inst.GetWarriorData(ct.WarriorID).ID);
                    mCardRoleUnitAy[i].ColorLv.sprite = GFunction.GetColorLvIcon(ct.Genre);
                    mCardRoleUnitAy[i].Icon.sprite = GFunction.GetWarriorIcon(ct.WarriorID);
                    mCardRoleUnitAy[i].Btn.gameObject.SetActive(true);                    
                    //Card Have
                    if (Singleton<CardSys>.Inst.IsHaveCard(ct.Index))
                    {
                        mCardRoleUnitAy[i].Lv.text = Singleton<CardSys>.Inst.Get_LvText(ct.Index);
                        mCardRoleUnitAy[i].Mask.SetActive(false);
                        // BtnEvent activates the button again and swaps in a listener bound to
                        // this card index.
                        BtnEvent(ref mCardRoleUnitAy[i].Btn, ct.Index);
                    }
                    else
                    {
                        mCardRoleUnitAy[i].Lv.text = string.Empty;
                        mCardRoleUnitAy[i].Mask.SetActive(true);
                        // Clearing the listeners stops a slot that once held an owned card from
                        // still opening it.
                        mCardRoleUnitAy[i].Btn.onClick.RemoveAllListeners();
                    }
                }
                else
                {
                    mCardRoleUnitAy[i].Btn.gameObject.SetActive(false);
                }
            }
        }
    }

    private void BtnEvent(ref Button Btn, ushort aIndex)
    {
        Btn.gameObject.SetActive(true);
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
            {
                Singleton<CardSys>.Inst.CardUI.OpenLvUpUI(aIndex);
            });
    }
    #endregion
}
