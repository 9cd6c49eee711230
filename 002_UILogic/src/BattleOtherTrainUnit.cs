/*
 * Fills one list row with another side's training entry, taken from BattleResultSys by row index:
 * name text, icon sprite, and a hint button that calls the entry's Click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class BattleOtherTrainUnit : UIBehaviour, IUnitSetup
{
    [SerializeField] sBattleOtherTrainUnit mUnit = new sBattleOtherTrainUnit();
    [System.Serializable]
    public struct sBattleOtherTrainUnit
    {
        public Text Name;
        public Image Icon;
        public Button Hint;
    }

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
        sBattleTrain bt = Singleton<BattleResultSys>.Inst.GetOtherTrain(Count);

        // A NameNo of zero ends here, so the row keeps whatever it showed before.
        if (bt.NameNo == 0)
        {
            return;
        }

        mUnit.Name.text = GText.Get(bt.NameNo);
        mUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(bt.IconName);
                
        // Clearing first stops a reused row from stacking click handlers from earlier entries.
        mUnit.Hint.onClick.RemoveAllListeners();
        mUnit.Hint.onClick.AddListener(() => bt.Click());
    }

    #endregion
}
