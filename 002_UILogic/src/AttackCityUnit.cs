/*
 * One city entry of the attack-city screen; the row index and its name, picture, lock and button
 * widgets go by ref to AttackCitySys.SetCityInfo, which fills them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AttackCityUnit : UIBehaviour, IUnitSetup {


    [SerializeField]
    private sAttackCityUnit mItem = new sAttackCityUnit();
    public GameObject Unit {
        get { return gameObject; }
    }

    public void UpdateUnit(int count) {
        Singleton<AttackCitySys>.Inst.SetCityInfo(count,  ref mItem);
    }
    #region STRUCT
    [System.Serializable]
    public struct sAttackCityUnit {
        public Text Name;
        public RawImage City;
        public Image Lock;
        public Button Button;
        public GameObject Self;
    }

    #endregion
}
