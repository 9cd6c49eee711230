/*
 * Training overview panel whose scroll list holds one cell per TrainOverviewSys entry. UpdateUnit
 * fills each cell from GData and gates it by player level and an open flag. OnShow reads the page
 * array: element 2 sets the show type and title, and element 1 decides whether the panel counts as
 * entered from main, which hides the back button. Cell clicks pass that main-entry state to
 * TrainOverviewSys.GoToTarget. The arrow buttons step the scroll one unit at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI021_Train : BaseUGUI, IUIStandBy
{
    public GameObject Train_Main;

    /// <summary>
    /// Holds the WarriorSys role index captured whenever a cell is clicked.
    /// </summary>
    int mNowManIdx = 0;

    public GameObject DragObjMenu;
    private byte WP_Max;

    /// <summary>
    /// Set on every OnShow. Click handlers read the field when clicked, not when bound, so they use
    /// the latest value.
    /// </summary>
    bool mIsMainIn;
    public bool IsMainIn { get { return mIsMainIn; } }

    [SerializeField] private InfiniteScrollSys mScrollSys;

    public Button BackButton;
    public GameObject Title_Text;
    [SerializeField] private Text mTitle;

    public void close_UI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }

    public void Last_UI()
    {
        // Resets the warrior list to all aptitudes and kinds, normal list, before leaving the
        // page.
        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal, false);

        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void UpdateUnit(int idx ,ref TrainUnit.sTrainUnit unit)
    {
        // An index past the cell count, or a failed cell lookup, hides the unit.
        if (idx < (Singleton<TrainOverviewSys>.Inst.GetCellCount()))
        {
            TrainOverviewSys.TrainScrollCellData cellData;
            if (false == Singleton<TrainOverviewSys>.Inst.TryGetCellData(idx, out cellData))
            {
                unit.mSelf.SetActive(false);
                return;
            }

            sTrainUIData data;
            Singleton<GData>.Inst.TryGetTrainUIDataByID(cellData.mDataID, out data);
            unit.mSelf.SetActive(true);
            unit.mName.text = GText.Get(data.mName);

            unit.mDot.gameObject.SetActive(cellData.mRedDot);
            unit.mIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(data.mIcon);
            // The same unit can be filled again for another index, so clearing first keeps exactly
            // one click handler on it.
            unit.mBtn.onClick.RemoveAllListeners();

            unit.mBtn.onClick.AddListener
                (
                delegate ()
                {
                    Singleton<TrainOverviewSys>.Inst.GoToTarget((TrainOverviewSys.eTarget)data.mFunction, mIsMainIn);
                    mNowManIdx = Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx();
                }
                );

            // Targets 1 to 4 set the class colour and label; any other value leaves what an
            // earlier fill wrote.
            switch (data.mTarget)
            {
                case 1:
                    unit.mClass.color = GColor.Game_Color_51;
                    unit.mClass.text = GText.Get(21500);
                    break;
                case 2:
                    unit.mClass.color = GColor.Game_Color_62;
                    unit.mClass.text = GText.Get(21499);
                    break;
                case 3:
                    unit.mClass.color = GColor.Game_Color_81;
                    unit.mClass.text = GText.Get(21498);
                    break;
                case 4:
                    unit.mClass.color = GColor.Game_Color_41;
                    unit.mClass.text = GText.Get(370811);
                    break;
            }

            // A locked cell hides its button and red dot, overriding mRedDot. Below the level, the
            // hint is text 68741 followed by the level, so a level 30 cell shows that text plus
            // "30".
            if (Singleton<GPlayerData>.Inst.Lv >= data.mLevel)
            {
                // An open flag of 0 means no flag is required.
                if (data.mOpenFlag == 0 || Singleton<GPlayerData>.Inst.CheckFlagAy(data.mOpenFlag))
                {
                    unit.mBtn.gameObject.SetActive(true);
                    unit.mLimitText.text = string.Empty;
                }
                else
                {
                    unit.mBtn.gameObject.SetActive(false);
                    unit.mLimitText.text = GText.Get(data.mOpenHint);
                    unit.mDot.gameObject.SetActive(false);
                }
            }
            else
            {
                unit.mBtn.gameObject.SetActive(false);
                unit.mLimitText.text = GText.Get(68741) + data.mLevel;
                unit.mDot.gameObject.SetActive(false);
            }
        }
        else
        {
            unit.mSelf.SetActive(false);
        }
    }
    public void RefreshScrollData()
    {
        mScrollSys.MoveToSomeOneForOneUnit(0);
        mScrollSys.RefreshData();
    }
    public void MoveScrollToSomeOne(int idx)
    {
        mScrollSys.MoveToSomeOneForOneUnit(idx);
        mScrollSys.RefreshData();
    }
    public void RefreshScrollExtend()
    {
        // The list is resized to the cell count, then RefreshScrollData jumps to index 0 and
        // redraws.
        int arrCount = Singleton<TrainOverviewSys>.Inst.GetCellCount();

        mScrollSys.CommonExpand(arrCount);
        RefreshScrollData();
    }
    public void SetScrollExtend()
    {
        // Resizes only, without moving or refreshing the scroll.
        int arrCount = Singleton<TrainOverviewSys>.Inst.GetCellCount();

        mScrollSys.CommonExpand(arrCount);
    }
    bool mIsShow = false;
    protected override void OnShow(int[] pageAy)
    {
        mIsMainIn = false;
        // With fewer than 3 page elements the main show type is used; otherwise element 2 is cast
        // to byte.
        if (pageAy.Length < 3)
        {
            Singleton<TrainOverviewSys>.Inst.ShowType = (byte)TrainOverviewSys.eTrainShowType.eShowType_Main;
        }
        else
        {
            Singleton<TrainOverviewSys>.Inst.ShowType = (byte)pageAy[2];
        }

        if (Singleton<TrainOverviewSys>.Inst.ShowType == (byte)TrainOverviewSys.eTrainShowType.eShowType_Main)
        {
            mTitle.text = GText.Get(21315);
        }
        else
        {
            mTitle.text = GText.Get(370812);
        }

        // Missing element 1, or anything other than the roll button value, counts as entry from
        // main: the back button is hidden and the title sits at x -298 instead of -218.
        if (pageAy.Length < 2 || pageAy[1] != (int)TrainUnit.eTrainRoll.eTrainRollBtn)
        {
            mIsMainIn = true;

            BackButton.gameObject.SetActive(false);
            Title_Text.transform.localPosition = new Vector3(-298, 0, 0);
        }
        else
        {
            mIsMainIn = false;

            BackButton.gameObject.SetActive(true);
            Title_Text.transform.localPosition = new Vector3(-218, 0, 0);
        }
        // Runs after the show type is set.
        RefreshScrollExtend();
    }

    public void RigtMove()
    {
        int moveIndex = mScrollSys.NowItemNo() + 1;
        // The limit uses integer division: with 7 cells, 7 / 2 = 3, so the furthest index reached
        // is 2.
        if (moveIndex >= (Singleton<TrainOverviewSys>.Inst.GetCellCount() / 2))
        {
            return;
        }
        mScrollSys.MoveToSomeOneForOneUnitByDoTween(moveIndex);
        mScrollSys.RefreshData();
    }

    public void LeftMove()
    {
        int moveIndex = mScrollSys.NowItemNo() - 1;
        // Stops at index 0.
        if (moveIndex <= -1)
        {
            return;
        }
        mScrollSys.MoveToSomeOneForOneUnitByDoTween(moveIndex);
        mScrollSys.RefreshData();
    }

    protected override void OnLoadComplete()
    {
        // Train data is initialised before the scroll, once, when loading completes.
        Singleton<TrainOverviewSys>.Inst.InitData();
        mScrollSys.Init();
    }
    public override string ResName
    {
        get
        {
            return "UI021";
        }
    }

    public bool StandBy
    {
        get
        {
            // Always reports standby as true.
            return true;
        }
    }
}
