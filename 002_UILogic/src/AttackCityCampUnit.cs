/*
 * One camp row of the attack-city screen: AttackCitySys.SetCityCampInfo receives the row index and
 * the row's widgets by ref and fills them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AttackCityCampUnit : UIBehaviour, IUnitSetup {




    [SerializeField]
    private sAttackCityCampUnit mItem = new sAttackCityCampUnit();
    public GameObject Unit {
        get { return gameObject; }
    }

    public void UpdateUnit(int count) {
        Singleton<AttackCitySys>.Inst.SetCityCampInfo( count, ref mItem);
    }

    #region STRUCT
    [System.Serializable]
    public struct sAttackCityCampUnit {
        public Text Name;
        public Text Number;
        public GameObject Self;
    }


    #endregion
}
