/*
 * Shows a notice dialog whose text comes from GData notices or from GText entries picked by an int
 * array, and lays it out by notice type. ResetType sets the title, panel size and OK or agree
 * buttons. SetMessageList then splits the text into pages of 14500 characters held in mMessage,
 * and RefreshNotice writes the current page into the first item of mScrollNotice and resizes it.
 * The page buttons move mMessage's index and render the page again. For the contract and privacy
 * types, Update keeps the agree button's sprite in step with whether the reader is at the bottom
 * of the last page, and OnClick_Agree does nothing until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI058_Notice : BaseUGUI
{
    //公告Type
    private enum ENoticeType
    {
        /// <summary>
        /// Without explicit values these are numbered 0 to 4 in this order, so reordering them
        /// changes which type the int from OnShow(int[]) selects.
        /// </summary>
        Nomal, GameNotice, GameNoticeFormat, UserContract, Privacy,
    }

    //分頁
    [System.Serializable]
    private struct sPageTurning
    {
        /// <summary>
        /// Parent of both page buttons; SetPageTurning shows it only when there is more than one
        /// page.
        /// </summary>
        public GameObject Slef;
        public Button PageUp;
        public Button PageDown;
    }

    //文章分段
    private struct sMessage
    {
        /// <summary>
        /// Pages in reading order; a default sMessage would leave this null, which is why mMessage
        /// is built through the bool constructor.
        /// </summary>
        private List<string> mData;
        /// <summary>
        /// Once there is at least one page, PlusIndex and LessIndex keep this within 0 to Count-1.
        /// </summary>
        private short mCurrentIndex;

        public sMessage(bool init)
        {
            mData = new List<string>();
           
            mCurrentIndex = 0;
        }

        public string GetCurrentData
        {
            get
            {
                // An index out of range, such as when there are no pages yet, is logged through D
                // and yields an empty string instead of throwing.
                if (mData.Count <= mCurrentIndex)
                {
                    D.error("GetCurrentData Index Over : " + mCurrentIndex);
                    return string.Empty;
                }

                return mData[mCurrentIndex];
            }
        }

        /// <summary>
        /// False when there are no pages, since index 0 never equals -1; with three pages it is
        /// true only at index 2.
        /// </summary>
        public bool IsLastPage { get { return CurrentIndex == mData.Count - 1; } }

        public int GetDataCount
        {
            get
            {
                return mData.Count;
            }
        }

        public short CurrentIndex
        {
            get { return mCurrentIndex; }
        }

        public void Clear()
        {
            mData.Clear();
            mCurrentIndex = 0;
        }

        public void AddMessage(string data)
        {
            mData.Add(data);
        }

        /// <summary>
        /// bol reports a press with no next page: with two pages at index 1, the index goes to 2,
        /// is put back to 1, and bol becomes true. With a single page every press does this.
        /// </summary>
        public void PlusIndex(out bool bol)
        {
            bol = false;
            mCurrentIndex++;
            if (mCurrentIndex >= mData.Count)
            {
                mCurrentIndex -= 1;
                bol = true;
            }
        }

        public void LessIndex()
        {
            // Stops at zero, so Up on the first page just renders the same page again.
            mCurrentIndex--;
            if (mCurrentIndex < 0) mCurrentIndex += 1;
        }
    }

    [SerializeField]
    private ENoticeType mShowType;

    [SerializeField]
    private GameObject mMarkGroup;

    [SerializeField]
    private RectTransform mNoticeRect;

    [SerializeField]
    private RectTransform mBackGround;

    [SerializeField]
    private Text mNoticeTitle;

    [SerializeField]
    private Text mLblNoticeContent;

    [SerializeField]
    private Button mBtnNoticeOK;

    [SerializeField]
    private RawImage mTextureNotice;

    [SerializeField]
    private InfiniteScrollSys mScrollNotice;

    [SerializeField]
    private sPageTurning mPageTurning;

    /// <summary>
    /// Set by SetAgreeGroup; when true, Update drives the agree sprite and OnClick_Agree requires
    /// reading to the end.
    /// </summary>
    private bool ScrollBottomCheck;

    public GameObject AgreeGroup;
    public Button Button_Agree;
    public Image Image_ButtonAgree;
    public Button Button_Disagree;

    /// <summary>
    /// Written by PlusIndex through SetPageDown; true means Down was pressed on the last page, and
    /// the view then scrolls to its bottom.
    /// </summary>
    private bool GoLastPageBottom;

    private readonly string NOTICE_TEXTURE_NAME = "T_017";
    private readonly float NOTICE_TXT_WIDTH = 482f;
    private readonly float NOTICE_TXT_OFFSETHEIGHT = 50f;
    private readonly ushort MAX_TEXT_LENGTH_LIMIT = 14500;
    /// <summary>
    /// Compared with SystemInfo.systemMemorySize, which Unity reports in megabytes.
    /// </summary>
    private readonly ushort MAX_MEMONY_LIMIT = 768;
    private readonly byte PAGE_ACTIVE_LIMIT = 1;

    /// <summary>
    /// Last state applied by ButtonColor; because it starts as true, a first call with true leaves
    /// the sprite as the prefab set it.
    /// </summary>
    private bool ButtonColorChange = true;

    /// <summary>
    /// A struct field: calls such as this.mMessage.PlusIndex change the field itself, whereas a
    /// local copy would keep its own index.
    /// </summary>
    private sMessage mMessage = new sMessage(true);

    public override string ResName { get { return "UI058"; } }

    void SetPageTurning()
    {
        // With PAGE_ACTIVE_LIMIT at 1, the buttons appear only for two or more pages.
        bool bol = (mMessage.GetDataCount > PAGE_ACTIVE_LIMIT);
        mPageTurning.Slef.SetActive(bol);
    }

    void SetPageButton()
    {
        // Removing before adding keeps one listener per button even if OnLoadComplete runs again.
        mPageTurning.PageUp.onClick.RemoveAllListeners();
        mPageTurning.PageUp.onClick.AddListener(new UnityEngine.Events.UnityAction(SetPageUp));

        mPageTurning.PageDown.onClick.RemoveAllListeners();
        mPageTurning.PageDown.onClick.AddListener(new UnityEngine.Events.UnityAction(SetPageDown));
    }

    void SetPageUp()
    {
        this.mMessage.LessIndex();
        DoPageTruning();
    }

    void SetPageDown()
    {
        this.mMessage.PlusIndex(out GoLastPageBottom);
        DoPageTruning();
        // Runs after DoPageTruning because RefreshNotice puts the content back at the top.
        if (GoLastPageBottom) this.mScrollNotice.SetVerticalBottom();
    }

    void DoPageTruning()
    {
        RefreshNotice(mMessage.GetCurrentData);
    }

    void SetMessageList(string data)
    {
        // Clearing first drops the previous notice's pages and puts the index back to 0.
        this.mMessage.Clear();
        ProcessMessage(data);
    }

    void ProcessMessage(string data)
    {
        // Recursive split: 30000 characters give pages of 14500, 14500 and 1000; an empty string
        // still gives one empty page.
        if (data.Length > this.MAX_TEXT_LENGTH_LIMIT)
        {
            string strMessage = data.Substring(0, MAX_TEXT_LENGTH_LIMIT);
            data = data.Substring(MAX_TEXT_LENGTH_LIMIT);
            this.mMessage.AddMessage(strMessage);

            ProcessMessage(data);
        }
        else
        {
            this.mMessage.AddMessage(data);
        }
    }

    public void SetAgreeGroup(bool open)
    {
        // Agree mode and the OK button are mutually exclusive.
        ScrollBottomCheck = open;
        AgreeGroup.SetActive(open);

        mBtnNoticeOK.gameObject.SetActive(!open);
    }

    void RefreshNotice(string msg)
    {
        // Stops leftover scroll velocity from carrying into the new page.
        this.mScrollNotice.ScrollRect.StopMovement();
        // Only the first list item is used, so mItemList must already hold at least one entry.
        NoticeUnit item = mScrollNotice.mItemList[0].GetComponent<NoticeUnit>();
        item.noticeItem.Content.text = msg;
        // Text, content and item all get width 482 and height preferredHeight + 50, so the scroll
        // range matches the text; a preferredHeight of 900 gives 950.
        item.noticeItem.Content.rectTransform.sizeDelta = new Vector2(NOTICE_TXT_WIDTH, item.noticeItem.Content.preferredHeight + NOTICE_TXT_OFFSETHEIGHT);
        // A zero position shows each new page from its top.
        mScrollNotice.ScrollRect.content.anchoredPosition = Vector2.zero;
        mScrollNotice.ScrollRect.content.sizeDelta = new Vector2(NOTICE_TXT_WIDTH, item.noticeItem.Content.preferredHeight + NOTICE_TXT_OFFSETHEIGHT);
        RectTransform rect = item.noticeItem.Item.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(NOTICE_TXT_WIDTH, item.noticeItem.Content.preferredHeight + NOTICE_TXT_OFFSETHEIGHT);
    }

    #region Override
    protected override void OnShow(bool show)
    {
        if (show)
        {
            // A plain show always opens as GameNotice with the stored general notice.
            ResetType(ENoticeType.GameNotice, Singleton<GData>.Inst.GetNotice(ENoticeKind.Notice));
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        // An array that is too short closes the dialog through OnClick_NoticeOK instead of showing
        // it.
        if (!CheckLength(pageAy, 1)) return;

        ENoticeType type = EnumUtil.ToEnum<ENoticeType>(pageAy[0]);
        string mesg = string.Empty;

        switch (type)
        {
            case ENoticeType.Nomal:
            case ENoticeType.GameNotice:
                if (!CheckLength(pageAy, 2)) return;

                mesg = GText.Get((uint)pageAy[1]);
                break;
            case ENoticeType.GameNoticeFormat:
                if (!CheckLength(pageAy, 2)) return;

                // Entries after the first two are text IDs formatted into the template from
                // pageAy[1]; for {type, 500, 600, 601}, {0} and {1} get the texts of 600 and 601.
                object[] param = new object[pageAy.Length - 2];
                for (int i = 0; i < param.Length; i++)
                {
                    param[i] = GText.Get((uint)pageAy[2 + i]);
                }

                mesg = GText.Get((uint)pageAy[1]);
                mesg = string.Format(mesg, param);
                break;
            case ENoticeType.UserContract:
                mesg = Singleton<GData>.Inst.GetNotice(ENoticeKind.UserContract);
                break;
            case ENoticeType.Privacy:
                mesg = Singleton<GData>.Inst.GetNotice(ENoticeKind.Privacy);
                break;
            // Any other type goes on with an empty message, and ResetType's switch then leaves the
            // layout as it was.
            default:
                break;
        }

        ResetType(type, mesg);
    }

    protected override void OnLoadComplete()
    {
        if (mScrollNotice != null && mScrollNotice.enabled)
        {
            mScrollNotice.Init();
        }

        SetPageButton();
    }

    #endregion

    bool CheckLength(int[] pageAy, int length = 2)
    {
        if (pageAy.Length < length)
        {
            // Closing happens here, so callers only need to return on false.
            OnClick_NoticeOK();
            return false;
        }

        return true;
    }

    #region ENoticeType_Check

    void ResetType(ENoticeType type, string msg)
    {
        this.mShowType = type;

        // Nomal and GameNoticeFormat use the 560-wide panel without the mark group or texture; the
        // other three use the 892-wide panel shifted 172 right, load the notice texture and expand
        // the scroll by NoticeList's count.
        switch (mShowType)
        {
            case ENoticeType.GameNoticeFormat:
            case ENoticeType.Nomal:
                this.mNoticeTitle.text = GText.Get((uint)220138);
                this.mNoticeRect.anchoredPosition = new Vector2(0, 4);
                this.mBackGround.sizeDelta = new Vector2(560, 446);
                mMarkGroup.SetActive(false);
                SetAgreeGroup(false);
                break;
            case ENoticeType.GameNotice:
                mNoticeTitle.text = GText.Get((uint)20410);
                this.mNoticeRect.anchoredPosition = new Vector2(172, 4);
                this.mBackGround.sizeDelta = new Vector2(892, 446);
                mMarkGroup.SetActive(true);
                TextureManager.Load(NOTICE_TEXTURE_NAME, mTextureNotice);
                this.mScrollNotice.CommonExpand(Singleton<GData>.Inst.NoticeList.Count);
                SetAgreeGroup(false);
                break;
            case ENoticeType.UserContract:
                mNoticeTitle.text = GText.Get((uint)28148);
                this.mNoticeRect.anchoredPosition = new Vector2(172, 4);
                this.mBackGround.sizeDelta = new Vector2(892, 446);
                mMarkGroup.SetActive(true);
                TextureManager.Load(NOTICE_TEXTURE_NAME, mTextureNotice);
                this.mScrollNotice.CommonExpand(Singleton<GData>.Inst.NoticeList.Count);
                SetAgreeGroup(true);
                break;
            case ENoticeType.Privacy:
                mNoticeTitle.text = GText.Get((uint)28149);
                this.mNoticeRect.anchoredPosition = new Vector2(172, 4);
                this.mBackGround.sizeDelta = new Vector2(892, 446);
                mMarkGroup.SetActive(true);
                TextureManager.Load(NOTICE_TEXTURE_NAME, mTextureNotice);
                this.mScrollNotice.CommonExpand(Singleton<GData>.Inst.NoticeList.Count);
                SetAgreeGroup(true);
                break;
        }

        // Paging runs after the layout so SetPageTurning sees the new page count and RefreshNotice
        // shows page 0.
        SetMessageList(msg);

        SetPageTurning();
        RefreshNotice(mMessage.GetCurrentData);
    }
    #endregion

    #region NoticeButton_Control

    public void OnClick_NoticeOK()
    {
        // Dropping the pages here means the next notice starts from an empty list.
        this.mMessage.Clear();

        // Goes back first; closing a GameNotice on a device with at most 768 MB then shows a
        // one-button warning box.
        MonoSingleton<UGUIManager>.Inst.LastPage();

        //記憶體大小
        if (this.mShowType == ENoticeType.GameNotice && SystemInfo.systemMemorySize <= MAX_MEMONY_LIMIT)
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.MESSAGETITLE, "因偵測到您目前裝置記憶體過低，可能造成遊戲閃退，建議您更換裝置在進行遊戲，謝謝", null, 0, null, 0, string.Empty, TextAnchor.MiddleCenter);
        }
    }

    public void OnClick_Agree()
    {
        //閱讀到底才可以按
        if (ScrollBottomCheck)
        {
            // Both the scroll position and the page must be at the end; once they are, the answer
            // is sent before the dialog closes.
            if (!this.mScrollNotice.IsVerticalBottom) return;

            if (!this.mMessage.IsLastPage) return;
        }

        Singleton<NoticeSys>.Inst.CheckAgree(true);

        this.mMessage.Clear();

        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void OnClick_DisAgree()
    {
        // Declining reports false but leaves the dialog open.
        Singleton<NoticeSys>.Inst.CheckAgree(false);
    }

    public void Update()
    {
        if (ScrollBottomCheck)
        {
            // Polled every frame; ButtonColor skips repeated values, so the sprite changes only
            // when the state flips.
            ButtonColor(this.mScrollNotice.IsVerticalBottom && this.mMessage.IsLastPage);
        }
    }

    public void ButtonColor(bool bol)
    {
        if (this.ButtonColorChange == bol) return;

        this.ButtonColorChange = bol;
        if (bol)
        {
            // but01 is shown once reading is finished, but04 otherwise.
            this.Image_ButtonAgree.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but01");
        }
        else
        {
            this.Image_ButtonAgree.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
        }
    }

    #endregion
}
