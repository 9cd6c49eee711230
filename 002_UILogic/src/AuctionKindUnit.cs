/*
 * One entry of the auction category list, built from the leader title that AuctionSys returns for
 * the row index. Root titles show the main background, Sub titles show a tinted selection image,
 * and kind 0 hides the entry. The button passes the unit and the title's values to the title's
 * Click.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AuctionKindUnit : UIBehaviour, IUnitSetup {

    [SerializeField]
    private sAuctionKindUnit mAuctionKindUnit;
    private sLeaderTitle mTitle;

    /// <summary>
    /// Stays -1 until the first UpdateUnit; after that Index returns the last row shown, even when
    /// that row was hidden.
    /// </summary>
    private int mIndex = -1;

    public GameObject Unit {
        get { return gameObject; }
    }

    public int Index {
        get { return mIndex; }
    }

    public void UpdateUnit(int Count) {
        mIndex = Count;
        mTitle = Singleton<AuctionSys>.Inst.GetLeaderTitle(Count);
        if (mTitle.TitleKind == 0) {
            mAuctionKindUnit.Self.SetActive(false);
            return;
        }

        // A kind other than None, Root and Sub changes neither background but still shows the
        // entry with its name.
        switch (mTitle.TitleKind) {
            case ELeaderTitleKind.None: {
                    mAuctionKindUnit.Self.SetActive(false);
                    return;
                }
            case ELeaderTitleKind.Root: {
                    mAuctionKindUnit.MainBG.gameObject.SetActive(true);
                    mAuctionKindUnit.SecondSelect.gameObject.SetActive(false);
                }
                break;
            case ELeaderTitleKind.Sub:
                mAuctionKindUnit.MainBG.gameObject.SetActive(false);
                mAuctionKindUnit.SecondSelect.gameObject.SetActive(true);
                if (mTitle.Value2) {
                    mAuctionKindUnit.SecondSelect.color = GColor.Game_Color_66;
                } else {
                    mAuctionKindUnit.SecondSelect.color = GColor.Title_Sub_Normal;
                }
                break;
        }
        mAuctionKindUnit.Name.text = mTitle.Name;
        mAuctionKindUnit.Btn.onClick.RemoveAllListeners();
        // The handler reads the field mTitle when clicked, so it uses the title set by the latest
        // UpdateUnit.
        mAuctionKindUnit.Btn.onClick.AddListener(() => {
            mTitle.Click(Unit, mTitle.Value1, mTitle.Value2);
        });
        mAuctionKindUnit.Self.SetActive(true);
    }

    #region STRUCT
    [Serializable]
    private struct sAuctionKindUnit {
        public GameObject Self;
        public GameObject MainBG;
        public GameObject SecondBG;
        public Image SecondSelect;
        public Button Btn;
        public Text Name;
    }

    #endregion

}
