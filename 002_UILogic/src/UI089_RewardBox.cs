/*
 * Fills a reward box popup from the RewardBoxSys singleton each time it is shown: the title, up to
 * two text lines, an optional rate button, an optional open button and a scrolling grid of
 * rewards. The background is resized in steps, and each later check that applies overwrites the
 * size set before it. The scroll system is initialised in OnLoadComplete, and both show paths then
 * reset and refill it. The two OnShow overloads lay out the box the same way and differ only in
 * what the rate button opens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI089_RewardBox : BaseUGUI
{

    [SerializeField]
    InfiniteScrollSys mPrizeScrollSys;
    [SerializeField]
    ScrollRect ScrollRect;

    /// <summary>
    /// Index 0 shows Text_Content_01 and index 1 shows Text_Content_02, so the array needs at least
    /// two entries.
    /// </summary>
    [SerializeField]
    Text[] mBoxLabel;

    [SerializeField]
    GameObject mOpenButton;

    /// <summary>
    /// Its size and anchored position are rewritten on every show, depending on which optional
    /// parts are present.
    /// </summary>
    [SerializeField]
    RectTransform mBoxBG;
    [SerializeField]
    Text mBoxTitle;

    [SerializeField]
    GameObject mBoxLabelBG;

    /// <summary>
    /// Its Self object is shown only when Rate_Text_Content is non-empty.
    /// </summary>
    [SerializeField]
    RateButton mRateButton;

    protected override void OnLoadComplete()
    {
        mPrizeScrollSys.Init();
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            mBoxTitle.text = Singleton<RewardBoxSys>.Inst.Title;

            mBoxLabel[0].text = Singleton<RewardBoxSys>.Inst.Text_Content_01;
            mBoxLabelBG.SetActive((Singleton<RewardBoxSys>.Inst.Text_Content_01 != string.Empty) || (Singleton<RewardBoxSys>.Inst.Text_Content_02 != string.Empty));

            mRateButton.Self.SetActive(Singleton<RewardBoxSys>.Inst.Rate_Text_Content != string.Empty);
            if(mRateButton.Self.activeSelf)
            {
                // Clearing first keeps repeated shows from stacking handlers; without it, one
                // click would open the rates UI once per earlier show.
                mRateButton.ShowRateButton.onClick.RemoveAllListeners();
                mRateButton.ShowRateButton.onClick.AddListener(() =>
                {
                    Singleton<DropRateSys>.Inst.OpenRatesUI();
                });
            }

            // Example: with text 01 empty, text 02 set and the button shown, this block gives
            // 270/125, the text 02 block gives 345/155 and the button block gives 405/200. Only
            // the last true condition decides the final size.
            if ((Singleton<RewardBoxSys>.Inst.Text_Content_01 == string.Empty) && (Singleton<RewardBoxSys>.Inst.Text_Content_02 == string.Empty))
            {
                mBoxBG.sizeDelta = new Vector2(450, 270);
                mBoxBG.anchoredPosition = new Vector2(0, 125);
            }

            if((Singleton<RewardBoxSys>.Inst.Text_Content_01 != string.Empty))
            {
                mBoxBG.sizeDelta = new Vector2(450, 300);     // add 30
                mBoxBG.anchoredPosition = new Vector2(0, 140);
            }

            mBoxLabel[1].text = Singleton<RewardBoxSys>.Inst.Text_Content_02;
            if(Singleton<RewardBoxSys>.Inst.Text_Content_02 != string.Empty)
            {
                mBoxBG.sizeDelta = new Vector2(450, 345);    // add 45 from before
                mBoxBG.anchoredPosition = new Vector2(0, 155);
            }

            mOpenButton.SetActive(Singleton<RewardBoxSys>.Inst.ButtonShow);
            if(Singleton<RewardBoxSys>.Inst.ButtonShow)
            {
                mBoxBG.sizeDelta = new Vector2(450, 405);        // add 60 from before
                mBoxBG.anchoredPosition = new Vector2(0, 200);
            }

            // The grid uses four items per row. It is reset and then expanded to the current
            // reward count, and RefreshData redraws it after both calls.
            mPrizeScrollSys.MoveToSomeOneForMutil(4, 0);
            mPrizeScrollSys.OneRowMuitItemExpand(4, Singleton<RewardBoxSys>.Inst.Rewards.Count);
            mPrizeScrollSys.RefreshData();
            mPrizeScrollSys.GetComponent<RectTransform>().anchoredPosition = Vector2.one;
            // Scrolling turns on only above eight rewards, which is more than two rows of four; 8
            // rewards leave it off and 9 turn it on.
            ScrollRect.enabled = Singleton<RewardBoxSys>.Inst.Rewards.Count > 8;
        }
    }

    /// <summary>
    /// Runs only when the page array has exactly one element; any other length changes nothing and
    /// leaves the previous content in place.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        if (pageAy.Length == 1)
        {
            mBoxTitle.text = Singleton<RewardBoxSys>.Inst.Title;

            mBoxLabel[0].text = Singleton<RewardBoxSys>.Inst.Text_Content_01;
            mBoxLabelBG.SetActive((Singleton<RewardBoxSys>.Inst.Text_Content_01 != string.Empty) || (Singleton<RewardBoxSys>.Inst.Text_Content_02 != string.Empty));

            mRateButton.Self.SetActive(Singleton<RewardBoxSys>.Inst.Rate_Text_Content != string.Empty);
            if (mRateButton.Self.activeSelf)
            {
                mRateButton.ShowRateButton.onClick.RemoveAllListeners();
                mRateButton.ShowRateButton.onClick.AddListener(() =>
                {
                    // The lambda captures pageAy, so the value is read at click time. Only 98
                    // opens the bingo rates UI; any other value makes the click do nothing.
                    switch (pageAy[0])
                    {
                        case 98:
                            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.BingoRates);
                            break;
                    }
                });
            }

            if ((Singleton<RewardBoxSys>.Inst.Text_Content_01 == string.Empty) && (Singleton<RewardBoxSys>.Inst.Text_Content_02 == string.Empty))
            {
                mBoxBG.sizeDelta = new Vector2(450, 270);
                mBoxBG.anchoredPosition = new Vector2(0, 125);
            }

            if ((Singleton<RewardBoxSys>.Inst.Text_Content_01 != string.Empty))
            {
                mBoxBG.sizeDelta = new Vector2(450, 300);     // add 30
                mBoxBG.anchoredPosition = new Vector2(0, 140);
            }

            mBoxLabel[1].text = Singleton<RewardBoxSys>.Inst.Text_Content_02;
            if (Singleton<RewardBoxSys>.Inst.Text_Content_02 != string.Empty)
            {
                mBoxBG.sizeDelta = new Vector2(450, 345);    // add 45 from before
                mBoxBG.anchoredPosition = new Vector2(0, 155);
            }

            mOpenButton.SetActive(Singleton<RewardBoxSys>.Inst.ButtonShow);
            if (Singleton<RewardBoxSys>.Inst.ButtonShow)
            {
                mBoxBG.sizeDelta = new Vector2(450, 405);        // add 60 from before
                mBoxBG.anchoredPosition = new Vector2(0, 200);
            }

            mPrizeScrollSys.MoveToSomeOneForMutil(4, 0);
            mPrizeScrollSys.OneRowMuitItemExpand(4, Singleton<RewardBoxSys>.Inst.Rewards.Count);
            mPrizeScrollSys.RefreshData();
            mPrizeScrollSys.GetComponent<RectTransform>().anchoredPosition = Vector2.one;
            ScrollRect.enabled = Singleton<RewardBoxSys>.Inst.Rewards.Count > 8;
        }
    }

    /// <summary>
    /// The resource name is the game object's own name.
    /// </summary>
    public override string ResName
    {
        get
        {
            return name;
        }
    }

    /// <summary>
    /// Opening and closing are passed straight to RewardBoxSys; this class only redraws when shown
    /// again.
    /// </summary>
    public void OpenBox()
    {
        Singleton<RewardBoxSys>.Inst.OpenBox();
    }

    public void CloseBox()
    {
        Singleton<RewardBoxSys>.Inst.CloseBox();
    }

    /// <summary>
    /// Serializable so both fields can be assigned in the inspector as one group on mRateButton.
    /// </summary>
    [Serializable]
    public struct RateButton
    {
        public GameObject Self;
        public Button ShowRateButton;
    }

}
