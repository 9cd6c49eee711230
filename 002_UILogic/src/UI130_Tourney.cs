/*
 * Runs the tourney panel. On each show it hides the report list, requests report data and starts
 * ReflashUI. ReflashUI registers TourneySys notifications, requests the player's own leaderboard
 * data, resets the cooldown and count, and waits until both background textures have loaded. Each
 * show also locks the rival refresh button for three seconds. Rival slots in RivaUIAy get a
 * render-texture model and their labels through ShowRival, and UpdateChoose highlights the slot
 * that matches TourneySys.NowChoose. Most navigation handlers do nothing until
 * TourneySys.LoadModelEnd is set, and Update redraws the attack cooldown each frame from
 * TourneySys.CDTime and server time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class UI130_Tourney:BaseUGUI
{
    public InfiniteScrollSys ReportScroll;
    public GameObject SelectObj;
    public GameObject ReportObj;

    public Text AtkText;
    public Text AtkCount;
    public Text SelfRank;
    public Text SelfPKLv;
    public Text SelfPKExp;
    public Text SelfFight;
    public Text NoReportText;

    public Image ReflashIcon;
    public Button ReflashBtn;

    /// <summary>
    /// One entry per rival slot. A slot's index is also its RenderTextureManager model index and
    /// its TourneySys.PointsAy index, and the array length bounds the loops in UpdateChoose and
    /// OnLoadComplete.
    /// </summary>
    [SerializeField]
    public sRivalUIInfo[] RivaUIAy = new sRivalUIInfo[3];

    public RawImage BG;
    public RawImage PlayerLight;

    /// <summary>
    /// Local offsets set after SelectObj and PlayerLight are moved under a new parent in
    /// UpdateChoose, so both land at the same spot relative to whichever slot is chosen.
    /// </summary>
    private readonly Vector3 SelectPos = new Vector3(0, 30, -100);
    private readonly Vector3 LightPos = new Vector3(0, 1, 1000);

    /// <summary>
    /// Sprite names for the refresh icon: orange while refreshing is allowed, gray during the lock.
    /// </summary>
    public const string BTN_ORANGE = "but01";
    public const string BTN_GRAY = "but04";

    /// <summary>
    /// True during the LockRefresh window; while it is set, ReFreshRival ignores clicks.
    /// </summary>
    private bool mRefreshLock = false;
    /// <summary>
    /// Number of background textures that have finished loading. ReflashUI waits until it passes 1
    /// and then sets it back to 0, so the next ReflashUI loads both textures again.
    /// </summary>
    private byte mTextureCount = 0;
    /// <summary>
    /// Handle for the running LockRefresh, kept so ReleaseRefresh can stop it early, for example
    /// when the panel hides.
    /// </summary>
    private CoroutineMgr.CoroutineEx RefreshCoroutine;

    public IEnumerator ReflashUI()
    {
        Singleton<TourneySys>.Inst.RegisterNotify();
        Singleton<LeaderboardSys>.Inst.SendGetSelfData(2, 18);

        Singleton<TourneySys>.Inst.SetCDTime();
        Singleton<TourneySys>.Inst.SetCount();

        RenderTextureManager.HideAll();

        // Loads start only when no load callback has counted yet. Each callback adds one, so the
        // wait below ends after both callbacks have fired.
        if (mTextureCount == 0)
        {
            TextureManager.Load("T_028", BG, true, () => { mTextureCount++; });
            TextureManager.Load("T_002", PlayerLight, true, () => { mTextureCount++; });
        }

        yield return CoroutineUtil.WaitBool(() => { return mTextureCount > 1; });

        mTextureCount = 0;
    }

    /// <summary>
    /// Waits for the model before filling the labels. The points shown come from
    /// TourneySys.PointsAy at the same index, not from the rival struct.
    /// </summary>
    public IEnumerator ShowRival(byte index, sPKRival rival)
    {
        yield return CoroutineMgr.StartCoroutineEx(ShowRivalModel(index, rival.WarriorID, rival.EvoLv)).coroutine;
        ShowRivalData(index, rival.Name, rival.Fight, Singleton<TourneySys>.Inst.PointsAy[index]);
    }

    public IEnumerator ShowRivalModel(byte index, ushort warriorID, byte lv)
    {
        // A zero ID or zero level means the slot is empty. Returning here also keeps lv at 1 or
        // more, since it is used as lv - 1 below.
        if (warriorID == 0 || lv == 0)
        {
            yield break;
        }

        sWarriorType warrior = Singleton<GData>.Inst.GetWarriorData(warriorID);
        // EvoModule is indexed by evolution level minus one, so lv 3 reads EvoModule[2].
        ushort apID = warrior.EvoModule[lv - 1];

        Appearance appearance;
        // A zero appearance ID falls back to a default appearance built from the warrior's sex and
        // ECareer.Sol.
        if (apID != 0)
        {
            appearance = new Appearance(apID, warrior, (byte)(lv - 1));
        }
        else
        {
            appearance = new Appearance(0, (EGender)warrior.Sex, ECareer.Sol);
        }

        yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(index, RivaUIAy[index].ModelTr, appearance, null, false)).coroutine;
    }

    public void ShowRivalData(byte index, string name, uint fight, ushort pkLv)
    {
        // Indexes outside RivaUIAy are ignored instead of throwing.
        if (index >= RivaUIAy.Length)
        {
            return;
        }
        RivaUIAy[index].Name.text = name;
        RivaUIAy[index].Fight.text = string.Format(GText.Get(21108), fight);
        RivaUIAy[index].Point.text = string.Format(GText.Get(100080), pkLv);
    }

    public void UpdateChoose()
    {
        // Skipped unless UGUIManager reports UI 130 as visible.
        if(!MonoSingleton<UGUIManager>.Inst.IsUIVisible(130))
        {
            return;
        }
        // Every slot's model is shown again. The chosen slot plays Ready with Game_Color_92, and
        // the others play Idle with Game_Color_93.
        for (byte i = 0; i < RivaUIAy.Length; i++)
        {
            RenderTextureManager.AppearModel(i);
            bool isChoose = i == Singleton<TourneySys>.Inst.NowChoose;
            if (isChoose)
            {
                // Moves the selection frame and the light under the chosen slot. Their positions
                // are set after the loop because SetParent alone keeps their old world position.
                SelectObj.transform.SetParent(RivaUIAy[i].Btn.transform);
                PlayerLight.transform.SetParent(RivaUIAy[i].ModelTr.parent);
                RenderTextureManager.PlayAni(i, EPlayAniType.Ready);
                RenderTextureManager.SetModelColor(i, GColor.Game_Color_92);
            }
            else
            {
                RenderTextureManager.PlayAni(i, EPlayAniType.Idle);
                RenderTextureManager.SetModelColor(i, GColor.Game_Color_93);
            }
        }

        SelectObj.GetComponent<RectTransform>().anchoredPosition3D = SelectPos;
        PlayerLight.rectTransform.anchoredPosition3D = LightPos;
    }

    public void ShowAtkCount(string str)
    {
        AtkCount.text = str;
    }

    public void ChooseRival(byte index)
    {
        // Ignored while rival models are still loading, as are the other handlers that check
        // LoadModelEnd.
        if (!Singleton<TourneySys>.Inst.LoadModelEnd)
        {
            return;
        }

        if(!MonoSingleton<UGUIManager>.Inst.IsUIVisible(130))
        {
            return;
        }
        Singleton<TourneySys>.Inst.NowChoose = index;
        UpdateChoose();
    }

    public void Attack()
    {
        if (!Singleton<TourneySys>.Inst.LoadModelEnd)
        {
            return;
        }

        Singleton<TourneySys>.Inst.TourneyPlay();
    }

    public void ChangeTeam()
    {
        if (!Singleton<TourneySys>.Inst.LoadModelEnd)
        {
            return;
        }

        MonoSingleton<UGUIManager>.Inst.NextPage(13, new int[] { 1, 0 });
    }

    public void OpenLeaderboardUI()
    {
        if (!Singleton<TourneySys>.Inst.LoadModelEnd)
        {
            return;
        }

        MonoSingleton<UGUIManager>.Inst.NextPage(106, new int[] { 1, 51 });
    }

    /// <summary>
    /// Sends the refresh request and then locks the button for three seconds. Clicks during the
    /// lock are dropped.
    /// </summary>
    public void ReFreshRival()
    {
        if (mRefreshLock)
        {
            return;
        }
        Singleton<TourneySys>.Inst.SendReFreshRival();
        RefreshCoroutine = CoroutineMgr.StartCoroutineEx(LockRefresh());
    }

    /// <summary>
    /// Grays the icon and turns off the button's transition animation for three seconds, then hands
    /// over to ReleaseRefresh.
    /// </summary>
    IEnumerator LockRefresh()
    {
        mRefreshLock = true;
        ReflashIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_GRAY);
        ReflashBtn.transition = Selectable.Transition.None;
        yield return new WaitForSeconds(3);
        ReleaseRefresh();
    }

    /// <summary>
    /// Stops any pending lock coroutine, restores the orange icon and the animation transition, and
    /// clears the lock. It runs at the end of LockRefresh and when the panel hides.
    /// </summary>
    private void ReleaseRefresh()
    {
        StopRefreshCorotine();
        ReflashIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_ORANGE);
        ReflashBtn.transition = Selectable.Transition.Animation;
        mRefreshLock = false;
    }

    private void StopRefreshCorotine()
    {
        if (RefreshCoroutine != null)
        {
            RefreshCoroutine.Stop();
            RefreshCoroutine = null;
        }
    }

    public void OpenReport()
    {
        ReportObj.SetActive(true);
        // The empty-state text shows only when there are no reports. The scroll is then sized to
        // the report count and redrawn.
        NoReportText.gameObject.SetActive(Singleton<TourneySys>.Inst.GetReportNum() < 1);
        ReportScroll.CommonExpand(Singleton<TourneySys>.Inst.GetReportNum());
        ReportScroll.RefreshData();
    }

    public void CloseReport()
    {
        ReportObj.SetActive(false);
    }

    public void OpenStore()
    {
        Singleton<StoreSys>.Inst.OpenStoreUI<StoreSys.eMilitantNum>(StoreSys.eStoreUI.Militant, StoreSys.eMilitantNum.Product, 0);
    }

    public void CloseUI()
    {
        if (!Singleton<TourneySys>.Inst.LoadModelEnd)
        {
            return;
        }
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }

    public void LastPage()
    {
        if (!Singleton<TourneySys>.Inst.LoadModelEnd)
        {
            return;
        }
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    /// <summary>
    /// While CDTime is nonzero and still ahead of server time, this marks IsCD, calls SetCDTime and
    /// shows the time left as minutes and zero-padded seconds, e.g. 95 seconds gives "\n1:35".
    /// </summary>
    void Update()
    {
        if (Singleton<TourneySys>.Inst.CDTime != 0)
        {
            if ((GFunction.DelphiTimeToDateTime(Singleton<TourneySys>.Inst.CDTime) - Singleton<GData>.Inst.ServerDateTime).TotalSeconds > 0)
            {
                Singleton<TourneySys>.Inst.IsCD = true;
                Singleton<TourneySys>.Inst.SetCDTime();
                TimeSpan time = GFunction.DelphiTimeToDateTime(Singleton<TourneySys>.Inst.CDTime) - Singleton<GData>.Inst.ServerDateTime;
                AtkText.text = string.Format(GText.Get(21166), GText.Get(21342), string.Format("\n{0}:{1:00}", time.Minutes, time.Seconds));
                return;
            }
        }
        // Comparing the text means that, once the cooldown is over, IsCD is cleared and the ready
        // label is set only once instead of every frame.
        if (AtkText.text != GText.Get(21339))
        {
            Singleton<TourneySys>.Inst.IsCD = false;
            AtkText.text = GText.Get(21339);
        }
    }

    protected override void OnLoadComplete()
    {
        for (byte i = 0; i < RivaUIAy.Length; i++)
        {
            // Copies the loop variable so each listener captures its own slot index rather than
            // the final value of i.
            byte idx = i;
            RivaUIAy[i].Btn.onClick.AddListener(() => { ChooseRival(idx); });
        }
        mTextureCount = 0;
        ReportScroll.Init();
    }

    /// <summary>
    /// When hiding, models are hidden, the notifications registered in ReflashUI are unregistered,
    /// and the refresh lock is released.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            CloseReport();
            Singleton<TourneySys>.Inst.SendReportData();
            CoroutineMgr.StartCoroutineEx(ReflashUI());

            //CoolTime
            RefreshCoroutine = CoroutineMgr.StartCoroutineEx(LockRefresh());
        }
        else
        {
            RenderTextureManager.HideAll();
            Singleton<TourneySys>.Inst.UnRegisterNotify();

            //CoolTime
            ReleaseRefresh();
        }
    }

    /// <summary>
    /// Runs the same steps as showing through OnShow(bool); the page arguments are not read.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        CloseReport();
        Singleton<TourneySys>.Inst.SendReportData();
        CoroutineMgr.StartCoroutineEx(ReflashUI());

        //CoolTime
        RefreshCoroutine = CoroutineMgr.StartCoroutineEx(LockRefresh());
    }

    /// <summary>
    /// Inspector references for one rival slot. When the slot is chosen, the parent of ModelTr
    /// receives PlayerLight.
    /// </summary>
    [Serializable]
    public struct sRivalUIInfo
    {
        public Transform ModelTr;
        public Button Btn;
        public Text Name;
        public Text Fight;
        public Text Point;
    }

    public override string ResName { get { return "UI130"; } }

}
