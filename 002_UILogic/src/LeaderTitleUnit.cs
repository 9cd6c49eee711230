/*
 * Binds one row of the leaderboard category list. UpdateUnit looks up the entry at the given index
 * from LeaderboardSys, shows a root or sub header style, sets the name and wires the button to the
 * entry's own Click callback.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class LeaderTitleUnit : UIBehaviour, IUnitSetup
{
    [System.Serializable]
    public struct sLeaderTitleUnit
    {
        public GameObject RootObj;
        public Image RootIcon;
        public Image SubIcon;
        public Text Name;
        public Button Click;
    }

    private bool IsInit = false;

    [SerializeField]
    private sLeaderTitleUnit mUnit;

    private int mIndex = -1;

    #region IUnitSetup implementation

    public GameObject Unit
    {
        get { return this.gameObject; }
    }

    public int Index
    {
        get { return this.mIndex; }
    }


    public void UpdateUnit(int Count)
    {
        // Index is stored before the lookup, so it reports this row's position even when the row
        // ends up hidden.
        mIndex = Count;
        sLeaderTitle tempData= Singleton<LeaderboardSys>.Inst.GetLeaderTitle(Count);

        // A None entry hides the whole row and returns before any widget or listener is touched.
        if (tempData.TitleKind == ELeaderTitleKind.None)
        {
            mUnit.RootObj.SetActive(false);
            return;
        }

        switch (tempData.TitleKind)
        {
            case ELeaderTitleKind.None:
                mUnit.RootObj.SetActive(false);
                return;
            case ELeaderTitleKind.Root:
                mUnit.RootIcon.gameObject.SetActive(true);
                mUnit.SubIcon.gameObject.SetActive(false);
                break;
            case ELeaderTitleKind.Sub:
                mUnit.RootIcon.gameObject.SetActive(false);
                mUnit.SubIcon.gameObject.SetActive(true);
                // A sub entry whose Value2 is true gets the highlight color; otherwise it gets the
                // normal sub color.
                if (tempData.Value2)
                {
                    mUnit.SubIcon.color = GColor.Game_Color_66;
                }
                else
                {
                    mUnit.SubIcon.color = GColor.Title_Sub_Normal;
                }
                break;

        }

        mUnit.Name.text = tempData.Name;

        mUnit.Click.onClick.RemoveAllListeners();
        // The closure captures the local tempData, so a click passes this binding's Value1 and
        // Value2 along with the row object.
        mUnit.Click.onClick.AddListener(() => 
            {
                tempData.Click(Unit, tempData.Value1,tempData.Value2);

            }
            );

        // Reactivated at the end because a recycled row may have been hidden by an earlier None
        // entry.
        mUnit.RootObj.SetActive(true);
    }
    #endregion
}
