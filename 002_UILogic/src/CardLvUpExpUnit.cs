/*
 * Shows one entry of the card level-up feed list held by CardSys: icon, color frame, a Now/Max
 * count, and add and clear buttons. Both buttons report the row index back to CardSys.CardUI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CardLvUpExpUnit:UIBehaviour, IUnitSetup
{
    [SerializeField] sCardExpUnit mCardExpUnit = new sCardExpUnit();
    [System.Serializable]
    public struct sCardExpUnit
    {
        public Image ColorLv;
        public Image WarriorPic;
        public Text Num;
        public Button BtnClear;
        public Button BtnAdd;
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
        // An index past the end of the eat list leaves the row untouched.
        if (count < Singleton<CardSys>.Inst.Get_EatListCount())
        {
            sEatCard es = Singleton<CardSys>.Inst.GetEatCard(count);
            // A positive CardIdx shows the warrior icon, and otherwise the item icon is shown.
            if (es.CardIdx > 0)
            {
                mCardExpUnit.WarriorPic.sprite = GFunction.GetWarriorIcon(es.WarriorID);
            }
            else
            {
                mCardExpUnit.WarriorPic.sprite = GFunction.GetItemIcon(es.ItemID);
            }

            mCardExpUnit.ColorLv.sprite = GFunction.GetColorLvIcon(es.Genre);

            // The count reads like 2/5. The clear button appears only when Now is above zero.
            mCardExpUnit.Num.text = string.Format("{0}/{1}", es.Now, es.Max);
            mCardExpUnit.BtnClear.gameObject.SetActive(es.Now > 0);
            BtnEatEvent(ref mCardExpUnit.BtnAdd, count);
            BtnClearEvent(ref mCardExpUnit.BtnClear, count);
        }
    }

    /// <summary>
    /// The handler captures ListIdx, which is the row index from the last UpdateUnit.
    /// </summary>
    private void BtnEatEvent(ref Button Btn, int ListIdx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(()=>
            {
                Singleton<CardSys>.Inst.CardUI.LvUpUI_EatCard(ListIdx);
            });
    }

    private void BtnClearEvent(ref Button Btn, int ListIdx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            Singleton<CardSys>.Inst.CardUI.LvUpUI_ClearEat(ListIdx);
        });
    }


    #endregion
}
