/*
 * Fills one list row with the role training entry that BattleResultSys returns for the row index:
 * name text, icon sprite, and a hint button wired to the entry's Click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class BattleRoleTrainUnit : UIBehaviour, IUnitSetup
{
    [SerializeField] sBattleRoleTrainUnit mUnit = new sBattleRoleTrainUnit();
    [System.Serializable]
    public struct sBattleRoleTrainUnit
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
        sBattleTrain bt = Singleton<BattleResultSys>.Inst.GetRoleTrain(Count);

        // A zero NameNo marks an empty entry, and the row is left as it was.
        if (bt.NameNo == 0)
        {
            return;
        }        

        mUnit.Name.text = GText.Get(bt.NameNo);
        mUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(bt.IconName);                                

        // Old listeners are removed so a recycled row fires only the current entry's Click.
        mUnit.Hint.onClick.RemoveAllListeners();
        mUnit.Hint.onClick.AddListener(() => bt.Click());
    }

    #endregion
}
