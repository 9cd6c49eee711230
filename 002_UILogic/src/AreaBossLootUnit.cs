/*
 * One row of an area-boss loot list: the row index and this component's widgets go by ref to
 * AreaBossListSys, which fills them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AreaBossLootUnit : UIBehaviour, IUnitSetup {



    [SerializeField]
    private sBossUnit mBossUnit;

    public GameObject Unit {
        get { return gameObject; }
    }

    public void UpdateUnit(int Count) {
        Singleton<AreaBossListSys>.Inst.UpdateAreaBossListUnit(Count, ref mBossUnit);
    }

    #region STRUCT
    [System.Serializable]
    public struct sBossUnit {
        public Text mBossTag;
        public Image mBossIcon;
        public Text mBossName;
        public sItemIcon[] mLootIcon;

    }
    #endregion
}
