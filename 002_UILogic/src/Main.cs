/*
 * Bootstraps the game from one object kept across scene loads. Awake sets the frame rate, sockets,
 * base data and plugins and adds a NetworkManager; Start plays the logo movie and launches the
 * Initialization coroutine. That coroutine loads the first UI once, then either reports a network
 * error or runs the load stages for resource paths, assets, data, sprites and game UI. It
 * announces each stage through GameState, stops early on a bad version state, and finally opens
 * the main UI. Update then pumps server time, socket reads and packet commands every frame, with
 * extra per-frame systems only while logged in. OnDestroy sends a final packet when still
 * connected.
 */
using GameSDK980X;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;


public class Main : MonoBehaviourEx
{
    /// <summary>
    /// Static, so a later GameInitialization call skips loading the first UI and reopening the
    /// loading screen.
    /// </summary>
    private static bool isFirstStart = false;
    private static NetworkManager mNetworkManager;
    public static bool ReleaseNpc;
    public static bool UseLightMove;
    private static EGameState mGameState;

    public static EGameState GameState
    {
        get
        {
            return Main.mGameState;
        }
        // Every assignment, even of the same value, is broadcast through NotifyManager, so
        // listeners see each loading stage in turn.
        set
        {
            Main.mGameState = value;
            Singleton<NotifyManager>.GetInstance().Notify(Main.mGameState);
        }
    }

    public static bool OpenTeach = true;

    /// <summary>
    /// Server time captured at the end of a successful load; it holds the default DateTime before
    /// that.
    /// </summary>
    public static DateTime DelayTime
    {
        get
        {
            return Main.mDelayTime;
        }
    }

    /// <summary>
    /// Runs before Start, so the NetworkManager added here is in place when Initialization reads
    /// its networkAddress.
    /// </summary>
    private void Awake()
    {
        this.InitializeJudgeAndroidPlugin();
        this.SetStandaloneScreen();
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        ProjectDataManager.Init();
        this.InitBaseSetting();
        Main.mNetworkManager = base.gameObject.AddComponent<NetworkManager>();
        this.InitPlugins();
    }
    /// <summary>
    /// Calls to this method are compiled in only when the CN symbol is defined; the same holds for
    /// InitBuglyPlugin with its own symbol.
    /// </summary>
    [System.Diagnostics.Conditional("CN")]
    private void SendDeviceInfo()
    {
    }
    private void SetStandaloneScreen()
    {
    }
    private void InitializeJudgeAndroidPlugin()
    {
    }
    [System.Diagnostics.Conditional("Bugly")]
    private void InitBuglyPlugin()
    {
    }
    private void Start()
    {
        Handheld.PlayFullScreenMovie("Logo.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        Main.GameInitialization();
    }
    public static void GameInitialization()
    {
        CoroutineMgr.StartCoroutineEx(Main.Initialization(), null);
    }
    private static IEnumerator Initialization()
    {
        if (!Main.isFirstStart)
        {
            IEnumerator firstuicor = MonoSingleton<UGUIManager>.Instance.LoadFirstUI();
            yield return CoroutineMgr.StartCoroutineEx(firstuicor, null).coroutine;
            Singleton<LoadingSys>.GetInstance().OpenLoading();
            Main.isFirstStart = true;
        }
        // An all-zero network address is treated as no network: the error is reported and the
        // coroutine ends without opening the game UI.
        if (Main.mNetworkManager.networkAddress.Equals("0.0.0.0"))
        {
            if (Main.isFirstStart)
            {
                RMS.NetworkError();
                yield break;
            }
        }
        else
        {
            SoundPlayer.isLoadingUI = true;
            string appID = string.Empty;
            MonoSingleton<GameTrackManager>.Instance.Game_Init(appID);
            
            MonoSingleton<GameTrackManager>.Instance.Game_Event(string.Empty, "GameStart", null, null);
            IEnumerator loadResPathCor = RMSGlobal.LoadResourcePath();
            yield return CoroutineMgr.StartCoroutineEx(loadResPathCor, null).coroutine;
            // A version state other than Normal ends the coroutine here, so the loading screen
            // opened earlier stays up and the remaining stages are skipped.
            if (RMS.VersionState != EVersionState.Normal)
            {
                yield break;
            }
            Main.GameState = EGameState.LoadAssets;
            IEnumerator movepathcor = RMS.StartLoad();
            yield return CoroutineMgr.StartCoroutineEx(movepathcor, null).coroutine;
            if (RMS.VersionState != EVersionState.Normal)
            {
                yield break;
            }
            Main.GameState = EGameState.LoadData;
            IEnumerator datacor = Singleton<GData>.GetInstance().LoadData();
            yield return CoroutineMgr.StartCoroutineEx(datacor, null).coroutine;
            MonoSingleton<GameTrackManager>.Instance.Game_Event(string.Empty, "UpdataOK", null, null);
            Main.GameState = EGameState.LoadSprite;
            IEnumerator sprcor = MonoSingleton<UGUIManager>.Instance.SprMgr.LoadSprite();
            yield return CoroutineMgr.StartCoroutineEx(sprcor, null).coroutine;
            Main.GameState = EGameState.LoadUI;
            IEnumerator uicor = MonoSingleton<UGUIManager>.Instance.LoadGameUI();
            yield return CoroutineMgr.StartCoroutineEx(uicor, null).coroutine;
            // Unused resources are cleared and a garbage collection is forced once, before the
            // state becomes Complete.
            yield return CoroutineMgr.StartCoroutineEx(RMS.ClearUnUseData(), null).coroutine;
            GC.Collect();
            Main.GameState = EGameState.Complete;
            // Waits one frame after Complete before reading the server time.
            yield return null;
            Main.mDelayTime = Singleton<GData>.GetInstance().ServerDateTime;
        }
        // Reached only after every load stage above has run.
        MonoSingleton<SceneSys>.Instance.Initialize();
        Singleton<LoadingSys>.GetInstance().CloseLoading(false);
        MonoSingleton<UGUIManager>.Instance.OpenUI(101, new int[0]);
        MonoSingleton<SelectDirection>.Instance.LoadDirection();
        Singleton<TeachSys>.Inst.OpenTeach = Main.OpenTeach;
        MonoSingleton<SceneSys>.Instance.UseLightMove = Main.UseLightMove;
        MonoSingleton<RoleFactory>.Instance.DoNothing();
        SDK980xManager.InitSDK980xPlugin();
    }
    /// <summary>
    /// Only with a live connection: the player's ManID is pushed into the packet before the send,
    /// and then the socket is finalized.
    /// </summary>
    private void OnDestroy()
    {
        if (GSocket.FSocket != null && GSocket.FSocket.Connected)
        {
            TPacket.PushDWord(Singleton<GPlayerData>.GetInstance().ManID);
            GSocket.SendMsg(1, 9, true, null);
            GSocket.Finalization();
        }
        RMSWebLoad.ClearAll();
    }
    /// <summary>
    /// pauseStatus is not read, so this runs both when the app pauses and when it resumes, whenever
    /// UI 71 or 15 is visible.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (MonoSingleton<UGUIManager>.Instance.IsUIVisible(71) || MonoSingleton<UGUIManager>.Instance.IsUIVisible(15))
        {
            Singleton<BagSys>.Instance.SendWearEquip();
        }
    }
    private void Update()
    {
        // Server time is updated first, then the socket is read, then GSocket.Cmds is handled in
        // the same frame as the read.
        Singleton<GData>.GetInstance().UpdateServerTime();
        GSocket.OnSocketRead();
        TPacket.Handle_Commands(ref GSocket.Cmds);
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            GMessage instance = Singleton<GMessage>.GetInstance();
            string contentParam = GText.Get(21477);
            string titleParam = GText.Get(21308);
            string entitle = GText.Get(21309);
            string italic = GText.Get(21310);
            // Confirming the box calls RMS.CloseGame; all four texts come from GText entries.
            instance.ShowMessageBox(contentParam, titleParam, null, 0, null, 0, entitle, RMS.CloseGame, 0, italic, TextAnchor.MiddleCenter);
        }
        Singleton<LoadingSys>.GetInstance().Update();
        if (Singleton<LoginManager>.GetInstance().IsLogin)
        {
            Singleton<MagicBoxSys>.Instance.Update();
            ReddotModuleFactory.Update();
            // mTime is one reused struct; its time is refreshed from the server clock and
            // broadcast every frame while logged in.
            this.mTime.countTime = Singleton<GData>.GetInstance().mServerDateTime;
            Singleton<NotifyManager>.GetInstance().Notify(this.mTime);
        }
    }
    private void InitBaseSetting()
    {
        Application.targetFrameRate = 30;
        // -1 is Unity's never-sleep setting, which keeps the screen on.
        Screen.sleepTimeout = -1;
        GameObject gameObject = GameObject.Find("EventSystem");
        if (gameObject != null)
        {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
        GSocket.Initialization();
        BattleCalculate.Initialization();
        BuffCalculate.Initialization();
        Singleton<GData>.GetInstance().GameWidth = Screen.width;
        Singleton<GData>.GetInstance().GameHeight = Screen.height;
        // The ratio of the canvas reference width to the real screen width; for example, a
        // reference of 1280 on a 1920-wide screen gives about 0.667. It requires a CanvasScaler
        // under UGUIManager.
        Singleton<GData>.GetInstance().GameWidthScale = MonoSingleton<UGUIManager>.Instance.GetComponentInChildren<CanvasScaler>().referenceResolution.x / Singleton<GData>.GetInstance().GameWidth;
    }
    private void InitPlugins()
    {
        Singleton<CashFlowManager>.GetInstance().PluginInit();
        Singleton<CashFlowManager>.GetInstance().InitCashFlowTrackCallBack(new CashFlowTrackCallBack(MonoSingleton<GameTrackManager>.Instance.CashFlowTrackCallBack));
    }

    /// <summary>
    /// You can check your system machine version here.
    /// </summary>
    /// <returns>Boolean IsExceptionOperatingSystem</returns>
    private bool CheckExceptionOperatingSystem()
    {
        // URL escaping leaves digits and dots intact, so a string such as Android OS 4.0.4 still
        // contains the searched text and returns true.
        string version = WWW.EscapeURL(SystemInfo.operatingSystem);
        if (version.Contains("4.0.3") || version.Contains("4.0.4"))
        {
            return true;
        }
        return false;
    }

    private void FixedUpdate()
    {
        // Player movement steps at the fixed physics rate rather than once per frame.
        Singleton<GPlayerData>.GetInstance().PlayerMove(true);
    }

    private const int mReciprocalTime = 10;

    private static DateTime mDelayTime;

    private sCountTime mTime = default(sCountTime);

    private float mBISendCount = 60f;
}
