/*
 * Static front end for resource loading and the startup error dialogs, backed by one shared
 * RMSData instance. Every load first waits on StartLoad, which runs RMSData.LoadAllAssets once and
 * then polls until it reports finished; only then are single resources looked up. Async requests
 * share a counter and a FIFO queue: up to MaxAsyncLoadCount are started directly, the rest wait
 * and are started one at a time from the CheckAsyncLoad completion callback. The progress
 * properties read RMSWebLoad and the scene operation held by RMSData, and the error methods each
 * show a one-button message box whose button quits, restarts, downloads or logs out.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System.Collections.Generic;

public class RMS
{
    /// <summary>
    /// The one RMSData instance behind every load, lock and progress query here; RD exposes it
    /// directly.
    /// </summary>
    private static RMSData mRMSData = new RMSData();

    //---------------同時讀取--------------
    private static int asyncLoadCount = 0;
    private static int MaxAsyncLoadCount = 10;
    /// <summary>
    /// A queued async request: the resource name and the callback to pass to RMSData.LoadAsync once
    /// it is started.
    /// </summary>
    class AsyncInfo
    {
        public string name;
        public EndAsyncEvent endAsyncEvent;
        public AsyncInfo(string asyncName, EndAsyncEvent asyncEndAsyncEvent)
        {
            name = asyncName;
            endAsyncEvent = asyncEndAsyncEvent;
        }
    }
    /// <summary>
    /// FIFO queue of requests that arrived while the counter was at the cap; CheckAsyncLoad always
    /// takes index 0.
    /// </summary>
    static List<AsyncInfo> asyncWaitingLoad = new List<AsyncInfo>();


    static System.Action cancelEvent;
    static System.Action closureEvent;


    static OnClickEvent3 aEvent;
    static OnClickEvent3 bEvent;
    static OnClickEvent3 cEvent;
    static OnClickEvent3 dEvent;
    static OnClickEvent3 eEvent;
    static OnClickEvent3 fEvent;
    static OnClickEvent3 gEvent;

    /// <summary>
    /// 版本狀態
    /// </summary>
    public static EVersionState VersionState { get; set; } = EVersionState.Normal;
    /// <summary>
    /// 資料版本號
    /// </summary>
    public static string DataVersion { get; set; } = string.Empty;
    /// <summary>
    /// 主進度顯示文字
    /// </summary>
    public static string loadText
    {
        get
        {
            // A nonzero LoadProgress selects the download text with loaded and total MB; at zero
            // it shows the checking text.
            if (RMSWebLoad.LoadProgress != 0)
            {
                return string.Format("下載資源中({0}/{1}MB)...", RMSWebLoad.LoadingSize, RMSWebLoad.AllLoadSzie);
            }
            else
            {
                return "檢查資源中...";
            }
        }
    }
    /// <summary>
    /// 副進度顯示文字
    /// </summary>
    public static string decompressText
    {
        get
        {
            return string.Format("解壓縮中({0}/{1})...", RMSWebLoad.DecompressingSize, RMSWebLoad.AllDecompressSize);
        }
    }
    /// <summary>
    /// 主進度
    /// </summary>
    public static float loadSceneProgress
    {
        get
        {
            // Reports 0 until RMSData holds a scene load operation, so a progress bar can read it
            // at any time.
            return mRMSData.loadSceneAsyncOperation != null ? mRMSData.loadSceneAsyncOperation.progress : 0;
        }
    }


    /// <summary>
    /// 檢查進度百分比
    /// </summary>
    public static float DownLoadProgress
    {
        get
        {
            return RMSWebLoad.LoadProgress;
        }
    }

    /// <summary>
    /// 解壓進度百分比
    /// </summary>
    public static float DecompressProgress
    {
        get
        {
            return RMSWebLoad.DecompressProgress;
        }
    }

    /// <summary>
    /// RD
    /// </summary>
    public static RMSData RD
    {
        get
        {
            return mRMSData;
        }
    }


    /// <summary>
    /// 開始載入
    /// </summary>
    /// <returns></returns>
    public static IEnumerator StartLoad()
    {
        // Only the first caller starts LoadAllAssets; later or concurrent callers skip it and wait
        // in the loop below, polling once per frame until loadFinished is set.
        if (!mRMSData.loadStarted)
        {
            yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadAllAssets()).coroutine;
        }

        while (!mRMSData.loadFinished)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 載入資源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <param name="endCallback"></param>
    public static void LoadEx<T>(string name, EndEvent endCallback)
    {
        // Fire-and-forget form: a fresh holder is created here and the loaded object reaches the
        // caller only through endCallback.
        RMSUnityObject resource = new RMSUnityObject();
        CoroutineMgr.StartCoroutineEx(LoadEx<T>(name, resource, endCallback));
    }

    /// <summary>
    /// 載入資源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <param name="resource"></param>
    /// <returns></returns>
    public static IEnumerator LoadEx<T>(string name, RMSUnityObject resource)
    {
        // Coroutine form with no callback; the caller reads resource.data after yielding on this.
        yield return CoroutineMgr.StartCoroutineEx(LoadEx<T>(name, resource, null)).coroutine;
    }

    static IEnumerator LoadEx<T>(string name, RMSUnityObject resource, EndEvent endCallback)
    {
        D.log(string.Format("RMS.LoadEx <{0}> {1}", typeof(T).ToString(), name));

        // Reset first so a null after LoadResource means the lookup found nothing, not a stale
        // value.
        resource.data = null;

        // The lookup must not run before the full asset load finishes, so every LoadEx waits on
        // StartLoad first.
        yield return CoroutineMgr.StartCoroutineEx(StartLoad()).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadResource<T>(name, resource)).coroutine;

        if (resource.data == null)
        {
            D.warn(string.Format("RMS.LoadEx({0}) Error : Resource Not Found", name));
        }
        // The callback is invoked even when the resource was not found, receiving null.
        if (endCallback != null)
        {
            endCallback(resource.data);
        }
    }


    /// <summary>
    /// 非同步讀取資源
    /// </summary>
    /// <param name="endAsyncEvent"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static IEnumerator LoadAsyncResource(EndAsyncEvent endAsyncEvent, params string[] name)
    {
        yield return CoroutineMgr.StartCoroutineEx(StartLoad()).coroutine;

        string loadName = string.Empty;
        // Names are handled in order; below the cap each LoadAsync coroutine is awaited before the
        // next name, and once the counter reaches 10 every remaining name is queued, e.g. with 10
        // counted, names 11 onward go to asyncWaitingLoad.
        for (int i = 0; i < name.Length; i++)
        {
            loadName = name[i];
            if (asyncLoadCount < MaxAsyncLoadCount)
            {
                yield return CoroutineMgr.StartCoroutineEx(mRMSData.LoadAsync(loadName, endAsyncEvent, CheckAsyncLoad)).coroutine;
                asyncLoadCount++;
            }
            else
            {
                asyncWaitingLoad.Add(new AsyncInfo(loadName, endAsyncEvent));
            }

        }
    }

    /// <summary>
    /// Completion callback handed to RMSData.LoadAsync: it lowers the counter and starts the oldest
    /// queued request, passing itself again so the queue drains one entry per completion.
    /// </summary>
    private static void CheckAsyncLoad()
    {
        asyncLoadCount--;
        if (asyncWaitingLoad.Count == 0)
        {
            return;
        }
        CoroutineMgr.StartCoroutineEx(mRMSData.LoadAsync(asyncWaitingLoad[0].name, asyncWaitingLoad[0].endAsyncEvent, CheckAsyncLoad));
        // Removed after the start call, which has already read both fields of index 0.
        asyncWaitingLoad.RemoveAt(0);
    }

    /// <summary>
    /// 增加標記
    /// </summary>
    /// <param name="assetsName"></param>
    public static void AddRMSLock(string assetsName)
    {
        mRMSData.Lock(assetsName);
    }

    /// <summary>
    /// 移除標記
    /// </summary>
    /// <param name="assetsName"></param>
    public static void DelRMSLock(string assetsName)
    {
        mRMSData.UnLock(assetsName);
    }

    /// <summary>
    /// 下載App更新
    /// </summary>
    /// <param name="Obj"></param>
    /// <param name="tagIndex"></param>
    public static void DownloadGame(GameObject Obj, int tagIndex)
    {
        // Opens the configured download address only if it is non-empty, then quits in either
        // case.
        string appURL = GConst.GAME_LOADPATH;
        if (!string.IsNullOrEmpty(appURL))
            Application.OpenURL(appURL);
        Application.Quit();
    }

    /// <summary>
    /// 重新載入App
    /// </summary>
    /// <param name="Obj"></param>
    /// <param name="tagIndex"></param>
    public static void ReLoadGame(GameObject Obj, int tagIndex)
    {
        Main.GameInitialization();
    }

    /// <summary>
    /// Overload without arguments for callers that are not message box buttons.
    /// </summary>
    public static void CloseGame()
    {
        CloseGame(null, 0);
    }

    /// <summary>
    /// 退出App
    /// </summary>
    /// <param name="Obj"></param>
    /// <param name="tagIndex"></param>
    public static void CloseGame(GameObject Obj, int tagIndex)
    {
        Application.Quit();
    }

    /// <summary>
    /// 網路錯誤
    /// </summary>
    public static void NetworkError()
    {
        // The only button quits the game, and InquiryUICloseBtnHide is called on the same message
        // box right after.
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.MESSAGETITLE, "目前偵測不到網路，請連接網路後再重試", null, 0, CloseGame, 0, GText.TEXT_CONFIRM);
        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    /// <summary>
    /// App版號錯誤
    /// </summary>
    public static void GameVersionError()
    {
        // The state is set before the dialog so other code can see the version mismatch while it
        // is showing.
        VersionState = EVersionState.GameVersionError;
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.MESSAGETITLE, "遊戲版本不符，請重新下載", null, 0, DownloadGame, 0);
        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    /// <summary>
    /// 資料版號錯誤
    /// </summary>
    public static void DataVersionError()
    {
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.MESSAGETITLE, "遊戲資源更新，需重新下載，請重新啟動遊戲，謝謝", null, 0, CloseGame, 0);
        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    /// <summary>
    /// 資源載入錯誤
    /// </summary>
    public static void LoadDataError()
    {
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.MESSAGETITLE, "資源下載失敗，請重新啟動遊戲，謝謝", null, 0, CloseGame, 0);
        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    /// <summary>
    /// 資源儲存錯誤
    /// </summary>
    public static void SaveDataError()
    {
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.MESSAGETITLE, "容量不足，煩請整理手持裝置的容量後，再重新下載資源，謝謝", null, 0, CloseGame, 0);
        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    /// <summary>
    /// 資源核對錯誤(載入發生問題)
    /// </summary>
    public static void LoadCheckError()
    {
        // Unlike the quitting errors, the button here reruns Main.GameInitialization instead of
        // closing the app.
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.MESSAGETITLE, "您的資源載入發生錯誤，請重新啟動遊戲，謝謝", null, 0, ReLoadGame, 0);
        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    /// <summary>
    /// FTP連接失敗(遊戲即將關閉)
    /// </summary>
    public static void FTPCheckError()
    {
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.MESSAGETITLE, "FTP連接失敗，請確認網路狀況後，重新啟動遊戲，謝謝", null, 0, ReLoadGame, 0);
        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    /// <summary>
    /// 伺服器回傳錯誤
    /// </summary>
    /// <param name="msg"></param>
    public static void ServerError(string msg)
    {
        // Clears the loading display first, then shows the server text with a button that calls
        // SettingSys.Logout.
        Singleton<LoadingSys>.Inst.Clear();
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn("連線錯誤", msg, null, 0, Singleton<SettingSys>.Inst.Logout, 0, GText.TEXT_CONFIRM);
        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    /// <summary>
    /// Formats take the RMSGlobal path, the name and Time.time as a query value so each request URL
    /// differs, e.g. root "&lt;root&gt;", name "ui", time 12.5 gives "&lt;root&gt;Data/ui.dat?12.5"
    /// or, when shared, "&lt;root&gt;ui.txt?12.5".
    /// </summary>
    static string mLoadSharePath = "{0}{1}.txt?{2}";
    static string mLoadPath = "{0}Data/{1}.dat?{2}";

    /// <summary>
    /// 載入AssetBundle
    /// </summary>
    /// <param name="name"></param>
    /// <param name="rb"></param>
    /// <param name="isShare"></param>
    /// <returns></returns>
    public static IEnumerator LoadData(string name, RMSBytes rb, bool isShare = false)
    {
        string urlPath = RMSGlobal.GetRMSPath();
        if (isShare)
        {
            urlPath = string.Format(mLoadSharePath, urlPath, name, Time.time.ToString());
        }
        else
        {
            urlPath = string.Format(mLoadPath, urlPath, name, Time.time.ToString());
        }

        // Yielding on the WWW resumes the coroutine once the request has finished, successfully or
        // not.
        WWW www = new WWW(urlPath);
        yield return www;
        // An empty error means success; on failure rb.data is set to null and a warning logged, so
        // callers test rb.data for null.
        if (string.IsNullOrEmpty(www.error))
        {
            rb.data = www.bytes;
        }
        else
        {
            rb.data = null;
            D.warn(string.Format("LoadDataError : {0}", name));
        }
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// 釋放未使用的資源
    /// </summary>
    /// <returns></returns>
    public static IEnumerator ClearUnUseData()
    {
        // Yields on Unity's unload operation and then waits one more frame before finishing.
        yield return Resources.UnloadUnusedAssets();
        yield return null;
    }
}
