/*
 * Fills one row of an activity list with two entries. Each row number maps to data indices in
 * ActiveDoorSys, and each entry gets its background, title, message, lock and red dot from that
 * data. Entries whose ActID is 0 are hidden. Each button opens its activity, reading the data
 * again when it is pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActiveDoorUnit : UIBehaviour, IUnitSetup {

    private const int mOneGroupShowCount = 2;
    [SerializeField]
    private sActiveDoorUnit[] mItem = new sActiveDoorUnit[mOneGroupShowCount];
    private int mShowcount = 0;
    private sActData mTempData = new sActData();


    public GameObject Unit {
        get { return gameObject; }
    }

    public void UpdateUnit(int count) {
        mShowcount = 0;
        for (int i = 0; i < mItem.Length; i++) {


            // Rows 0 to 2 take indices count and count+3, so row 1 shows 1 and 4 and indices 0 to
            // 5 fill the first three rows by column. From row 3 on, indices run in pairs, so row 3
            // shows 6 and 7 and row 4 shows 8 and 9.
            if (count < 3) {//일렬
                mShowcount = count + i * 3;
            } else {
                mShowcount = count * 2 + i;//지그재그
            }

            mTempData = Singleton<ActiveDoorSys>.Inst.GetData(mShowcount);
            if (mTempData.ActID != 0) {
                mItem[i].Self.SetActive(true);
                // The format pads ValueAy[7] to three digits, so a value of 5 loads T_005.
                TextureManager.Load(string.Format("T_{0:000}", mTempData.ValueAy[7]), mItem[i].BG, true);
                mItem[i].ActID = mTempData.ActID;
                mItem[i].ActIdx = mShowcount;
                mItem[i].Title.text = GText.Get(mTempData.ValueAy[6]);
                mItem[i].Msg.text = GText.Get(mTempData.ValueAy[8]);

                mTempData = Singleton<ActiveDoorSys>.Inst.GetData(mShowcount);
                // A limited entry shows its lock and hides its red dot; otherwise the lock is
                // hidden and the dot is left to CheckRedDot.
                if (GFunction.CheckActiveLimit(mTempData)) {
                    mItem[i].LockObj.SetActive(true);
                    mItem[i].Dot.SetActive(false);
                } else {
                    mItem[i].LockObj.SetActive(false);
                    CheckRedDot(mTempData, mItem[i].Dot);
                }
                
                // The index is copied into a local so each listener keeps its own entry; the
                // shared field mShowcount has moved on by the time a click happens.
                int showIdx = mShowcount;
                // Listeners are cleared first so repeated updates of the same unit leave one
                // handler on the button.
                mItem[i].Click.onClick.RemoveAllListeners();
                mItem[i].Click.onClick.AddListener(() => {
                    mTempData = Singleton<ActiveDoorSys>.Inst.GetData(showIdx);
                    // Activity 4 first checks the BattleContest function lock and stops if it is
                    // locked.
                    switch (mTempData.ActID) {
                        case 4:
                            if (GFunction.CheckFunctionLock(EFunctionNum.BattleContest, true)) {
                                return;
                            }
                            break;
                    }
                    if (GFunction.CheckActiveLimit(mTempData, true) == false) {
                        GFunction.ClickUINavigateForActive(mTempData.ValueAy[9], (moveMent) => {
                            if (moveMent == 2) { MonoSingleton<UGUIManager>.Inst.ReturnToMainUI(); }

                        }
                        );
                    }
                });
            } else {
                mItem[i].Self.SetActive(false);
            }

        }

    }

    void CheckRedDot(sActData data, GameObject reddot) {
        // The red-dot kind comes from CommonValueAy[0] and its parameter from CommonValueAy[1];
        // the dot shows or hides as the module's callback reports.
        EReddotKind kind = data.CommonValueAy[0].ToEnum<EReddotKind>();
        ReddotModule module = ReddotModuleFactory.GetReddotModule(kind, data.CommonValueAy[1]);
        module.CheckReddot((isRed) => {
            reddot.SetActive(isRed);
        });
    }

    #region STRUCT
    [System.Serializable]
    public struct sActiveDoorUnit {
        public ushort ActID;
        public int ActIdx;
        public Button Click;
        public RawImage BG;
        public Text Title;
        public Text Msg;
        public GameObject Dot;
        public GameObject LockObj;
        public GameObject Self;
    }
    #endregion
}
