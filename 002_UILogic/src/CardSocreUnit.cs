/*
 * Shows one card score milestone from GData: the required score, its attribute bonuses as text,
 * and a mark while the player's total card score from CardSys is below that score. An entry with a
 * zero score leaves the row unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CardSocreUnit:UIBehaviour, IUnitSetup
{
    [SerializeField] sCardSocreUnit mCardSocreUnit = new sCardSocreUnit();
    [System.Serializable]
    public struct sCardSocreUnit
    {
        public GameObject Mark;
        public Text Text1;
        public Text Text2;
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
        sCardSocre cs = Singleton<GData>.Inst.GetCardSocre(count);
        if (cs.Socre > 0)
        {
            mCardSocreUnit.Text1.text = cs.Socre.ToString();
            ushort _TotalSocre = Singleton<CardSys>.Inst.Get_TotalSocre();
            // The mark is on while the total has not reached this score, and an equal total counts
            // as reached.
            if (cs.Socre > _TotalSocre)
            {
                mCardSocreUnit.Mark.SetActive(true);
            }
            else
            {
                mCardSocreUnit.Mark.SetActive(false);
            }
            string AttrText = string.Empty;
            for (int i = 0; i < cs.Attrs.Length; i++)
            {
                byte kind = cs.Attrs[i].Kind;
                ushort v = cs.Attrs[i].Value;


                if (kind > 0)
                {
                    // Each attribute with a non-zero kind adds "name:value" followed by a space,
                    // and zero kinds are skipped.
                    AttrText = AttrText + GFunction.ItemEffect(kind) + ":" + GFunction.GetItemEffectValueStr(kind, v) + " ";
                }
            }
            mCardSocreUnit.Text2.text = AttrText;
        }
    }
    #endregion
}
