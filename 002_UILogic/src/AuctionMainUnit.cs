/*
 * One entry of the auction main list; the row index and the widget set go by ref to the auction
 * UI's current SwitchUI, so that view decides what the entry shows.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AuctionMainUnit : UIBehaviour, IUnitSetup {

    [SerializeField]
    private sAuctionMainUnit mAuctionMainUnit;


    public GameObject Unit {
        get { return gameObject; }
    }

    public void UpdateUnit(int count) {
        Singleton<AuctionSys>.Inst.UI.SwitchUI.UpdateMainUnit(count, ref mAuctionMainUnit);
    }

    #region STRUCT
    [Serializable]
    public struct sAuctionMainUnit {
        public Button Btn;
        public GameObject HintGroup;
        public GameObject AuctionGroup;
        public Text HintText;
        public Text Num;
        public Button Share;
        public Text Lv;
        public Text Time;
        public Image Coin;
        public Text Price;

        public sItemIcon ItemIcon;
    }

    #endregion
}
