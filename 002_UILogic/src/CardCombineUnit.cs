/*
 * Shows one card combination row: a title with a collected/total count, effect and country text,
 * an equip button and an info button. The row index is mapped through CardSys to a combination
 * index, and GData supplies that combination's data. A combination with Index 0 hides the row. The
 * equip button is live only when Get_CardEquipsByIdx is negative and every card is collected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CardCombineUnit:UIBehaviour, IUnitSetup
{
    [SerializeField] sCardCombineUnit mCardCombineUnit = new sCardCombineUnit();
    [System.Serializable]
    public struct sCardCombineUnit
    {
        public Text Title;
        public Text Effect;
        public Button InfoBtn;
        public Button EBtn;
        public Text ETxt;
        public Image Mask;
        public Text Country;
        public GameObject Self;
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
        byte CombinIdx = Singleton<CardSys>.Inst.Get_ShowCombinByCombinIdx((byte)count);
        sCardCombin scc = Singleton<GData>.Inst.GetCardCombin(CombinIdx);
        if (scc.Index > 0)
        {
            mCardCombineUnit.Self.SetActive(true);
            int CombinTop = 0;
            int HasTop = 0;
            // This counts the non-zero card IDs, so IDs {3, 7, 0, 9} give CombinTop 3.
            for (int i = 0; i < scc.IDs.Length; i++)
            {
                if (scc.IDs[i] > 0)
                {
                    CombinTop++;
                }
            }
            if (Singleton<CardSys>.Inst.IsFinishCombin(scc.Index))
            {
                HasTop = CombinTop;
            }
            else
            {
                // Collected equals total minus the missing cards, so with 3 in total and one
                // missing, the title ends in 2/3.
                HasTop = CombinTop - Singleton<CardSys>.Inst.Get_NoCombinData(scc.Index).Count;
            }
            mCardCombineUnit.Title.text = GText.Get(scc.Name) + string.Format("{0}/{1}", HasTop, CombinTop);
            mCardCombineUnit.Effect.text = Singleton<CardSys>.Inst.Get_CombinAttrString(scc, 2);
            if (string.IsNullOrEmpty(Singleton<CardSys>.Inst.Get_CombinCountry(scc.Index)))
            {
                mCardCombineUnit.Country.text = string.Empty;
            }
            else
            {
                mCardCombineUnit.Country.text = string.Format(GText.Get(389008), Singleton<CardSys>.Inst.Get_CombinCountry(scc.Index));
            }
            // A non-negative result disables the button and gives it its own label. Otherwise only
            // completeness decides whether the button is interactable.
            if (Singleton<CardSys>.Inst.Get_CardEquipsByIdx(scc.Index) >= 0)
            {
                mCardCombineUnit.ETxt.text = GText.Get(21148);
                mCardCombineUnit.EBtn.interactable = false;
            }
            else
            {
                if (CombinTop == HasTop)
                {
                    mCardCombineUnit.EBtn.interactable = true;
                    mCardCombineUnit.ETxt.text = GText.Get(30912);
                    // Listeners are replaced only in this branch. The incomplete branch just makes
                    // the button non-interactable.
                    EquipEvent(ref mCardCombineUnit.EBtn, scc.Index);
                }
                else
                {
                    mCardCombineUnit.ETxt.text = GText.Get(30912);
                    mCardCombineUnit.EBtn.interactable = false;
                }
            }
            InfoEvent(ref mCardCombineUnit.InfoBtn, scc.Index);
        }
        else
        {
            mCardCombineUnit.Self.SetActive(false);
        }
    }

    private void InfoEvent(ref Button Btn, byte aCombinIdx)
    {
        Btn.onClick.RemoveAllListeners();

        Btn.onClick.AddListener(() =>
        {
            Singleton<CardSys>.Inst.CardUI.OpenInfoUI(aCombinIdx);
        });
    }

    private void EquipEvent(ref Button Btn, byte aCombinIdx)
    {
        Btn.onClick.RemoveAllListeners();

        // Index 0 adds no listener after the clear, so the button has no click action.
        if (aCombinIdx > 0)
        {
            Btn.onClick.AddListener(() =>
            {
                Singleton<CardSys>.Inst.CardUI.EquipCombin(aCombinIdx);
            });
        }
    }
    #endregion
}
