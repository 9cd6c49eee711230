/*
 * Builds and runs the game's UI: a camera with a screen-space canvas that holds one child object
 * per UI layer, a separate world-space HUD canvas, and an event system. Panels are prefabs loaded
 * by number through RMS, instantiated under their chosen layer and kept in mComAy by their UINum.
 * OpenUI shows a loaded panel or loads it first, and opens and closes can be broadcast through
 * NotifyManager. A static stack drives navigation: NextPage covers the top with a new screen,
 * LastPage pops and reopens the one below, InsteadOfLast swaps the top, and ReturnToUI unwinds to
 * a given screen. Init must run first, since it creates the canvas and layer objects that panels
 * are parented to.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
//|----ugui manager

public partial class UGUIManager : MonoSingleton<UGUIManager>, IWatcher<sUrltext>
{
    /// <summary>
    /// Reference resolution for the CanvasScaler, and the size InitCanvas divides the screen by to
    /// pick the match axis.
    /// </summary>
    public const float GameUIWidth = 960;
    public const float GameUIHeight = 540;
    /// <summary>
    /// Screen numbers under the names some callers give them.
    /// </summary>
    public static class EUI { public const int UI002_Main = 2, UI108_Info = 108, UI137_GuildInfo = 137; }
    public static class eUIname { public const int UI002_Main = 2, UI095_ConsumerRank = 95, UI125_Contest = 125; }
    /// <summary>
    /// More aliases for the same screen numbers; MAIN, like UI002_Main, is 2, the screen
    /// ReturnToMainUI unwinds to.
    /// </summary>
    public static class UI_ID { public const int MAIN = 2, BATTLE = 11, NAVIGATION = 51, TEACH = 56, SWORN = 113; }
    public static class WindowID { public const int FormationLvup = 28; }
    public static class EUIType { public const int NormalUI = 134; }
    /// <summary>
    /// One navigation entry: Index is the screen number given to OpenUI, and Page holds the
    /// arguments passed again to Show each time the entry is reopened.
    /// </summary>
    private struct sStackInfo
    {
        public int Index;
        public int[] Page;
    }

  
    /// <summary>
    /// Set while ReturnToUI unwinds, so LastPageHandle pops entries without reopening each screen
    /// it uncovers.
    /// </summary>
    private bool mIsReturn;

	private SpriteManager sprMgr;
    
    /// <summary>
    /// One event value reused for every open and close notification; Action and UID are overwritten
    /// before each Notify.
    /// </summary>
    private sUIEvent mUIevt;


    UnityEngine.EventSystems.EventSystem mUIEventSystem;

	private Camera mUICamera;
	private Canvas mCanvas;
    private Canvas mHUDCanvas;
    private GraphicRaycaster mGraphicRaycaster;
    private CanvasScaler mCanvasScaler;
	private GameObject[] mUILayer;

    /// <summary>
    /// Loaded panels keyed by the UINum their BaseUGUI reports, which is the number OpenUI and
    /// CloseUI look up.
    /// </summary>
    private Dictionary<int, BaseUGUI> mComAy = new Dictionary<int, BaseUGUI>();

    /// <summary>
    /// Static, so the navigation history is shared and outlives the instance; the top entry is the
    /// screen being shown.
    /// </summary>
    static Stack<sStackInfo> mMyStack = new Stack<sStackInfo>();
    private sStackInfo mCurrentPage = new sStackInfo();
    /// <summary>
    /// The entry most recently popped or covered, read by LastPageIndex.
    /// </summary>
    private sStackInfo mLastPage = new sStackInfo();

    /// <summary>
    /// Screen numbers whose load coroutine is running, so repeated OpenUI calls do not load one
    /// panel twice.
    /// </summary>
    private List<int> mLoadingUI = new List<int>();
    /// <summary>
    /// Maps a screen number to its layer; filled by SetUILayer() and read by LoadThenOpenUI, and
    /// screens not listed use Layer_3.
    /// </summary>
    private Dictionary<int, EUILayer> mUILayerAy = new Dictionary<int, EUILayer>();


    /// <summary>
    /// Must match the LoadUI calls in LoadGameUI: 13 panels. LoadUI counts each finished attempt,
    /// whether or not the asset loads.
    /// </summary>
    const float totalCount = 13;

    /// <summary>
    /// Static and reset only by LoadGameUI; LoadEditorGameUI also adds to it through LoadUI.
    /// </summary>
    private static float loadedCount = 0;
    static public float loadProgress
    {
        get
        {
            return loadedCount / totalCount;
        }
    }

	void Awake()
	{

		// Keeps the manager across scene loads, together with the UICamera and HUDCanvas parented
		// under it.
		DontDestroyOnLoad(gameObject);
	}

	private void InitUIComponent()
	{
		// The canvas must exist first, because each layer object below is parented to it.
		InitCanvas();
		sprMgr = gameObject.AddComponent<SpriteManager>();

        string[] uilayerNames = System.Enum.GetNames(typeof(EUILayer));
        // One object per EUILayer name except the last; SetUILayer(GameObject, EUILayer) indexes
        // this array by the enum value.
        int len = uilayerNames.Length-1;

        mUILayer = new GameObject[len];

        for (int i = 0; i < len; i++ )
        {
            GameObject go = new GameObject();
            go.transform.SetParent(mCanvas.transform);
            go.layer = LayerMask.NameToLayer("UI");
            go.name = uilayerNames[i];
            mUILayer[i] = go;
           
            RectTransform trans = go.AddComponent<RectTransform>();
            // Layer i sits at z = (len - i) * 2000, so earlier names get larger offsets; e.g. with
            // len 3 the offsets are 6000, 4000 and 2000.
            trans.localPosition = new Vector3(0, 0, (len - i) * 2000);
            trans.localScale = Vector3.one;
            trans.anchorMin = Vector2.zero;
            trans.anchorMax = Vector2.one;
            trans.anchoredPosition = Vector2.zero;
            trans.sizeDelta = Vector2.zero;
            trans.pivot = new Vector2(0.5f, 0.5f);
            // Integer division: 2400x1080 gives 2 and insets the layer 44 units on the left and
            // right, while 1920x1080 gives 1 and leaves it full size.
            int v = Screen.width/Screen.height;
            if (v >= 2)
            {
                SetRecTransform(trans, 44, 0, 44, 0);
            }
        }




	}
    void SetRecTransform(RectTransform trs,float left,float top,float right,float bottom)
    {


        // offsetMax is measured from the top-right corner, so right and top are negated to move
        // inward.
        trs.offsetMin = new Vector2(left, bottom);
        trs.offsetMax = new Vector2(-right, -top);
    }
    private void InitCanvas()
	{
        float w = Screen.width;
        float h = Screen.height;
        // Example: 1920x1080 gives 1.78, so WidthView is true and the camera size below is 2.8;
        // 1440x1080 gives 1.33 and a size of 3.5.
        Singleton<GData>.Inst.WidthView = w / h > 1.54f;
        D.log("WidthView" + Singleton<GData>.Inst.WidthView);

		GameObject camobj = new GameObject("UICamera");
		camobj.transform.SetParent(transform);
		camobj.layer = LayerMask.NameToLayer("UI");
		
		this.mUICamera = camobj.AddComponent<Camera>();
		mUICamera.orthographic = true;
		mUICamera.clearFlags = CameraClearFlags.Depth;
		mUICamera.cullingMask = GFunction.GetLayerMask(false, LayerMask.NameToLayer("UI"));
        mUICamera.orthographicSize = Singleton<GData>.Inst.WidthView ? 2.8f : 3.5f;
		mUICamera.farClipPlane = 300;
        mUICamera.depth = 10;

		camobj = new GameObject("Canvas");
		camobj.transform.SetParent(mUICamera.transform);
		camobj.layer = LayerMask.NameToLayer("UI");
        camobj.AddComponent<RectTransform>();
        mCanvas = camobj.AddComponent<Canvas>();
		mGraphicRaycaster = camobj.AddComponent<GraphicRaycaster>();
		mCanvasScaler = camobj.AddComponent<CanvasScaler>();

		mCanvas.renderMode = RenderMode.ScreenSpaceCamera ;
		mCanvas.worldCamera = mUICamera;
		mCanvas.pixelPerfect = false;
		mCanvas.planeDistance = 0;
		mGraphicRaycaster.ignoreReversedGraphics = true;
		
		mCanvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		mCanvasScaler.referenceResolution = new Vector2(GameUIWidth, GameUIHeight);
		mCanvasScaler.screenMatchMode=CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
        {
            var localw = Screen.width / GameUIWidth;
            var localh = Screen.height / GameUIHeight;
            // Matches height when the screen is relatively wider than 960x540 and width otherwise:
            // 2400x1080 gives 2.5 against 2.0, so 1; 1920x1080 gives 2.0 against 2.0, so 0.
            mCanvasScaler.matchWidthOrHeight = localw > localh ? 1f : 0f;
        }
		mCanvasScaler.referencePixelsPerUnit = 100;
		mCanvas.sortingOrder = 0;

        // The HUD canvas is world-space and hangs off the manager instead of the UI camera, so the
        // CanvasScaler does not lay it out; Layer_HUD panels go here.
        camobj = new GameObject("HUDCanvas");
        camobj.layer = 12;
        camobj.transform.SetParent(transform);
        mHUDCanvas = camobj.AddComponent<Canvas>();
        mHUDCanvas.renderMode = RenderMode.WorldSpace;
        mHUDCanvas.overrideSorting = true;
        mHUDCanvas.sortingOrder = 1;
	}
    private void InitUIEvent()
    {
        mUIEventSystem = gameObject.AddComponent<UnityEngine.EventSystems.EventSystem>();
        gameObject.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
        // The drag threshold scales with screen width, e.g. 1920 pixels gives 19.
        mUIEventSystem.pixelDragThreshold = Screen.width / 100;
        
    }

	protected override void Init ()
	{
        InitUIEvent();
        InitUIComponent();
        // Clears the shared event value before anything can notify with it.
        mUIevt.Action = EUIAct.None;
        mUIevt.UID = 0;

        // Registering is what routes sUrltext changes to OnStateChange.
        Singleton<NotifyManager>.Inst.Register(this) ;
	}

    protected override void OnDestroyInst()
    {
        // Checks IsExist first, so teardown does not go through Inst when no NotifyManager exists.
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister(this);
        }
    }

    public void OnStateChange(sUrltext state)
    {
        switch (state.Func)
        {
            case EUrlFunc.OpenUI:
                // paramAy[0] is the screen number and paramAy[1] a single page argument.
                NextPage(state.paramAy[0], state.paramAy[1]);
                break;
            case EUrlFunc.OpenStoreUI:
                // paramAy[0] is the screen and paramAy[1..7] are its seven page arguments, so
                // paramAy needs at least eight entries or Array.Copy throws ArgumentException.
                int[] pa = new int[7];
                int pi = state.paramAy[0];
                System.Array.Copy(state.paramAy, 1, pa, 0, 7);
                NextPage(pi, pa);
                break;
            case EUrlFunc.OpenStageUI:
                {
                    // paramAy[1] is the stage id; an open stage goes to screen 45 with that id,
                    // and otherwise a message is shown and the stack stays as it is.
                    if (Singleton<ChapterLevelSys>.Inst.CheckStageOpen((uint)state.paramAy[1]))
                    {
                        NextPage(45, state.paramAy[1]);
                    }
                    else
                    {
                        Singleton<GMessage>.Inst.ShowMessage(EMessageType.XYInform, GText.Get(21325));
                    }
                }
                break;

        }

    }

	public Camera UICamera
	{
		get { return mUICamera; }
	}
    public Vector2 CanvasSizeDelta
    {
        get
        {
            // Size of the canvas rect in canvas units, which the scaler derives from the 960x540
            // reference.
            RectTransform trans = mCanvas.GetComponent<RectTransform>();
            return trans.sizeDelta;
        }
    }
	public SpriteManager SprMgr
	{
		get{ return sprMgr;}
	}
    //for text render
	public Sprite GetSprite(string sprName)
	{
		return sprMgr.GetSprite(sprName);
	}
	public Sprite GetSprite(byte prefix, ushort id)
	{
		// Looks up the name that GFunction.CombinePrefix builds from the prefix and id.
		return sprMgr.GetSprite(GFunction.CombinePrefix(prefix, id));
	}

    public string[] GetSpriteNameAy(string startName)
    {
        return sprMgr.GetSpriteNameAy(startName);
    }

 //|UI元件管理
    public BaseUGUI GetUIComponent(int key)
    {
        if (!mComAy.ContainsKey(key))
        {
            return null;
        }
        return mComAy[key];
    }
    public BaseUGUI GetUIComponent(EUINum key)
    {
        if (!mComAy.ContainsKey((int)key))
        {
            return null;
        }
        return mComAy[(int)key];
    }
    /// <summary>
    /// Returns false both when no panel has that key and when the panel is not a T.
    /// </summary>
    public bool TryGetUI<T>(int key, out T uiref) where T : BaseUGUI
    {
        uiref = null;
        if (!mComAy.ContainsKey(key))
        {
            return false;
        }
        uiref = mComAy[key] as T;
        if (uiref == null)
        {
            return false;
        }
        return true;
    }
    public bool IsUIVisible(int key)
    {
        if (!mComAy.ContainsKey(key))
        {
            return false;
        }
        // An unloaded panel counts as not visible.
        return mComAy[key].Visible;
    }
    public bool IsUIVisible(EUINum key)
    {
        if (!mComAy.ContainsKey((int)key))
        {
            return false;
        }
        return mComAy[(int)key].Visible;
    }

    public void SetPixelPerfect(bool isuse)
    {
        mCanvas.pixelPerfect = false;
    }

    #region "UIStack"

    public void PrintStack()
    {
    }

  

    /// <summary>
    /// The covered screen is hidden without a notification and stays on the stack for LastPage to
    /// reopen. Only FormatException and OverflowException are caught and logged; any other
    /// exception propagates.
    /// </summary>
    private void NextPageHandle(int index, params int[] page)
    {

        try
        {
            if (mMyStack.Count > 0)
            {
                mLastPage = mMyStack.Peek();
                CloseUI(mLastPage.Index, false);
            }
            sStackInfo info;
            info = new sStackInfo();
            info.Index = index;
            info.Page = page;
            mMyStack.Push(info);
            mCurrentPage = info;
            OpenUI(mCurrentPage.Index, mCurrentPage.Page);
        }
        catch (FormatException e)
        {
            D.log("FormatException :" + e.Message);
        }
        catch (OverflowException e)
        {
            D.log("overflowException :" + e.Message);
        }
    }
    private void LastPageHandle()
    {
        try
        {
            if (mMyStack.Count > 0)
            {
                mLastPage = mMyStack.Pop();
                CloseUI(mLastPage.Index, false);
                // The new top is reopened with its saved page arguments, except while ReturnToUI
                // unwinds or when the stack is now empty.
                if (mMyStack.Count > 0 && !mIsReturn)
                {
                    sStackInfo info = mMyStack.Peek();
                    mCurrentPage = info;
                    OpenUI(mCurrentPage.Index, mCurrentPage.Page);
                }

                // The CloseUI event for the popped screen is sent here, because CloseUI above ran
                // with notifications off.
                mUIevt.Action = EUIAct.CloseUI;
                mUIevt.UID = mLastPage.Index;
                Singleton<NotifyManager>.Inst.Notify(mUIevt);
            }
            else
            {
                // With an empty stack only the current entry is reset; nothing is closed or
                // notified.
                D.log("首頁:" + mCurrentPage.Index);
                mCurrentPage = new sStackInfo();
            }
        }
        catch (FormatException e)
        {
            D.log("FormatException :" + e.Message);
        }
        catch (OverflowException e)
        {
            D.log("overflowException :" + e.Message);
        }
    }

    private void InsteadOfLastHandle(int index, params int[] page)
    {
        try
        {
            if (mMyStack.Count > 0)
            {
                // The replaced screen is closed with a notification and dropped, so the stack
                // depth stays the same.
                mLastPage = mMyStack.Pop();
                CloseUI(mLastPage.Index, true);
            }
            sStackInfo info;
            info = new sStackInfo();
            info.Index = index;
            info.Page = page;
            mMyStack.Push(info);

            mCurrentPage = mMyStack.Peek();
            OpenUI(index, page);

        }
        catch (FormatException e)
        {
            D.log("FormatException :" + e.Message);
        }
        catch (OverflowException e)
        {
            D.log("overflowException :" + e.Message);
        }
    }

    /// <summary>
    /// True when the screen just below the top is the one being opened, so NextPage goes back to it
    /// instead of pushing A, B, A. Page arguments are not compared, and a stack with fewer than two
    /// entries never matches.
    /// </summary>
    private bool CheckLastConform(int index, params int[] page)
    {
        //是否前一頁一樣
        if (mMyStack.Count <= 1)
        {
            return false;
        }

        bool isSame = false;
        // Stack.CopyTo writes top first, starting at slot Count: with entries C (top), B, A, slots
        // 3, 4 and 5 get C, B and A, so slot Count + 1 holds B.
        sStackInfo[] stak = new sStackInfo[mMyStack.Count * 2];
        mMyStack.CopyTo(stak, mMyStack.Count);
        isSame = (stak[mMyStack.Count + 1].Index == index);
        stak = null;
        return isSame;
    }

    public void NextPage(EUINum index, params int[] page)
    {

       
        NextPage((int)index, page);

        
    }

    public void NextPage(int index, params int[] page)
    {
        
        // Going back reopens the lower entry with the page arguments it was pushed with, not the
        // ones passed here.
        if (CheckLastConform(index, page))
        {
            LastPage();
            return;
        }

        NextPageHandle(index, page);
        PrintStack();
    }


    public int LastPageIndex()
    {
        // 0 when nothing has been popped or covered yet.
        if (mLastPage.Index > 0)
        {
            return mLastPage.Index;
        }
        return 0;
    }

    public void LastPage()
    {

        LastPageHandle();
        PrintStack();
    }

    public void InsteadOfLast(int index, params int[] page)
    {
        
        InsteadOfLastHandle(index, page);
        PrintStack();
    }


    #endregion


	#region "UI Open/Close"
    public void OpenUI(int index, params int[] page)
	{
        // An unloaded panel is loaded first, and LoadThenOpenUI calls OpenUI again after the load.
        if (mComAy.ContainsKey(index))
		{
            // With no arguments Show(true) is called; otherwise the arguments go to the panel's
            // Show.
            if (page == null || page.Length == 0)
            {
                mComAy[index].Show(true);
            }
            else 
            {
                mComAy[index].Show(page);
            }
            
			mUIevt.Action = EUIAct.OpenUI;
            mUIevt.UID = index;
			Singleton<NotifyManager>.Inst.Notify(mUIevt);
		}
		else
		{
            CoroutineMgr.StartCoroutineEx(LoadThenOpenUI(index, page));
		}
	}
    public void OpenUI(EUINum index, params int[] page)
    {
        if (mComAy.ContainsKey((int)index))
        {
            if (page == null || page.Length == 0)
            {
                mComAy[(int)index].Show(true);
            }
            else
            {
                mComAy[(int)index].Show(page);
            }

            mUIevt.Action = EUIAct.OpenUI;
            mUIevt.UID = (int)index;
            Singleton<NotifyManager>.Inst.Notify(mUIevt);
        }
        else
        {
            CoroutineMgr.StartCoroutineEx(LoadThenOpenUI((int)index, page));
        }
    }

    public void CloseUI(EUINum index, bool isNotify = true)
    {
        CloseUI((int)index, isNotify);
    }
	public void CloseUI(int index, bool isNotify = true)
	{
        // An unloaded panel is ignored, with no notification.
        if (mComAy.ContainsKey(index))
        {
            mComAy[index].Show(false);
			if(isNotify)
			{
				mUIevt.Action = EUIAct.CloseUI;
                mUIevt.UID = index;
				Singleton<NotifyManager>.Inst.Notify(mUIevt);
			}
		}
	}


	#endregion



	public void OpenMainControlUI(bool useInMain = true)
	{
        // These numbers match the panel names UI008_HUD, UI049_Joystick, UI051_MissionNavigation
        // and UI103_ChatRoom that LoadGameUI loads.
        OpenUI(8);
        OpenUI(49);
        OpenUI(51);
		if(useInMain)
		{
			OpenUI(103);
		}
	}
	public void CloseMainControlUI(bool useInMain = true)
	{
        CloseUI(8);
        CloseUI(49);
        CloseUI(51);
		if(useInMain)
		{
            CloseUI(103);
		}
	}
	public void ReturnToLogoin()
	{
		ReturnToUI(0);
        // The values are copied to an array first; then each active panel is closed with a
        // notification before screen 101 opens.
        BaseUGUI[] baseuiAy = new BaseUGUI[mComAy.Count];
        mComAy.Values.CopyTo(baseuiAy, 0);
        for (int i = 0; i < baseuiAy.Length; i++)
        {
            if (baseuiAy[i].isActiveAndEnabled)
            {
                CloseUI(baseuiAy[i].UINum);
            }
        }
        OpenUI(101);
    }

	public void ReturnToMainUI()
	{
        // Unwinds to screen 2; if 2 is not on the stack, the stack is emptied and nothing is
        // reopened.
        ReturnToUI(2);
	}

	/// <summary>
	/// Pops until the target index is on top and then reopens it. The array is ordered top first,
	/// so each step checks the entry that is current at that moment. If the index is not found, the
	/// whole stack is popped. mIsReturn holds only while the stack unwinds.
	/// </summary>
	public void ReturnToUI(int index)
	{
		mIsReturn = true;
        // Example: with the stack [12, 30, 2] top first and index 2, steps 0 and 1 pop 12 and 30,
        // each with a CloseUI event and without reopening 30. Step 2 finds 2 on top and opens it
        // with its saved page arguments.
        sStackInfo[] stak = mMyStack.ToArray();
        for (int i = 0; i < stak.Length; i++)
        {
            if (stak[i].Index == index)
            {
                sStackInfo info = mMyStack.Peek();
                mCurrentPage = info;
                OpenUI(mCurrentPage.Index, mCurrentPage.Page);
                mIsReturn = false;
                break;
            }
            LastPage();
        }

		// Reset again for the case where the loop ends without a match.
		mIsReturn = false;
        PrintStack();
	}

	public void SetUILayer(GameObject obj, EUILayer uilayer)
	{
		// worldPositionStays false keeps the panel's local layout relative to the layer object.
		obj.transform.SetParent(mUILayer[(int)uilayer].transform, false);
	}

    public void SetUILayer(int uiNo, EUILayer uilayer)
    {
        // Only a visible panel is moved; hidden or unloaded panels keep their layer.
        if (IsUIVisible(uiNo))
        {
            BaseUGUI bui = GetUIComponent(uiNo);
            if (bui.LayerNo == uilayer) return;
            bui.LayerNo = uilayer;
            bui.gameObject.transform.SetParent(mUILayer[(int)uilayer].transform, false);
        }
    }

    IEnumerator LoadUI(string uiName, EUILayer uilayer = EUILayer.Layer_3)
	{
        RMSUnityObject obj = new RMSUnityObject() ;
        // Only the first five characters name the resource: UI002_Main loads UI002, so uiName must
        // be at least five characters long.
        string resName = uiName.Substring(0, 5);
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<UnityEngine.Object>(resName,obj)).coroutine;
        if (obj.data)
		{
            GameObject target = Instantiate(obj.data) as GameObject;
            BaseUGUI bui = target.GetComponent<BaseUGUI>();
            if (bui != null)
            {
                // The instance is renamed to the resource name; a Layer_HUD panel goes under the
                // HUD canvas and gets no LayerNo here.
                target.name = resName;
                if (uilayer == EUILayer.Layer_HUD)
                {
                    target.transform.SetParent(mHUDCanvas.transform, false);

                }
                else
                {
                    SetUILayer(target, uilayer);
                    bui.LayerNo = uilayer;
                }
                bui.ReSetTransform();
                // Keyed by the prefab's UINum, not by the number in the name; Dictionary.Add
                // throws if that UINum is already loaded.
                mComAy.Add(bui.UINum, bui);
            }
            else
            {
                D.error(string.Format("LoadUI Error {0} missing BaseUI", resName));
            }
		}
		loadedCount++;
        // The handle is released after the instance has been made.
        obj.DelObj();
    }

    /// <summary>
    /// List.Find returns the matching value, or 0 when there is none, so a positive index that is
    /// already loading ends this call at once.
    /// </summary>
    IEnumerator LoadThenOpenUI(int index, params int[] page)
    { 
        //檢查避免重覆呼叫
        if (mLoadingUI.Find(x => x == index)>0)
        {
            yield break;
        }

        mLoadingUI.Add(index);
        // Three-digit zero padding: 45 gives UI045, which LoadUI keeps whole, while 1234 gives
        // UI1234, which LoadUI cuts to UI123.
        string uiname = string.Format("UI{0:000}", index);
        EUILayer uiLayer = EUILayer.Layer_3;
        // TryGetValue sets the out value to the default on a miss, so Layer_3 is assigned again.
        if (!mUILayerAy.TryGetValue(index, out uiLayer))
        {
            uiLayer = EUILayer.Layer_3;
        }

        // The busy indicator is opened and closed around the load with the same kind and index.
        Singleton<LoadingSys>.Inst.OpenBusyLoading(EBusyLoadingKind.LoadUI, index);

        yield return CoroutineMgr.StartCoroutineEx(LoadUI(uiname, uiLayer)).coroutine;
        Singleton<LoadingSys>.Inst.CloseBusyLoading(EBusyLoadingKind.LoadUI, index);
        OpenUI(index, page);
        // The index is released only after OpenUI has run.
        mLoadingUI.Remove(index);
    }

    IEnumerator LoadResources(string path, string uiName, EUILayer uilayer = EUILayer.Layer_3)
	{
        string resName = uiName.Substring(0, 5);
        // Loads synchronously from Resources at path/resName, e.g. FirstUI/UI003; unlike LoadUI it
        // neither adds to loadedCount nor sets LayerNo.
        UnityEngine.Object obj = Resources.Load(string.Format("{0}/{1}", path, resName));
		if(obj)
		{
			GameObject target = Instantiate (obj, mUILayer[(int)uilayer].transform, false) as GameObject;
            target.name = resName;
			BaseUGUI bui = target.GetComponent<BaseUGUI>();
            if (bui != null)
            {
                bui.ReSetTransform();
                mComAy.Add(bui.UINum, bui);
            }
		}
		// Yields one frame so callers can wait on it like the RMS loads.
		yield return null;
	}
    public IEnumerator LoadFirstUI()
    {
        yield return CoroutineMgr.StartCoroutineEx(LoadResources("FirstUI", "UI003_QuickLoading", EUILayer.Layer_10)).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(LoadResources("FirstUI", "UI004_Loading", EUILayer.Layer_10)).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(LoadResources("FirstUI", "UI001_PublicInquiry", EUILayer.Layer_10)).coroutine;
    }

    private void SetUILayer()
    {
        // Dictionary.Add throws on a key that is already present, so this table can be filled only
        // once, on the first LoadGameUI call.
        mUILayerAy.Add(5, EUILayer.Layer_7);
        mUILayerAy.Add(6, EUILayer.Layer_5);
        mUILayerAy.Add(8, EUILayer.Layer_HUD);
        mUILayerAy.Add(9, EUILayer.Layer_7);
        mUILayerAy.Add(10, EUILayer.Layer_6);
        mUILayerAy.Add(17, EUILayer.Layer_7);
        mUILayerAy.Add(29, EUILayer.Layer_5);
        mUILayerAy.Add(39, EUILayer.Layer_8);
        mUILayerAy.Add(49, EUILayer.Layer_1);
        mUILayerAy.Add(50, EUILayer.Layer_5);
        mUILayerAy.Add(52, EUILayer.Layer_2);
        mUILayerAy.Add(56, EUILayer.Layer_8);
        mUILayerAy.Add(62, EUILayer.Layer_9);
        mUILayerAy.Add(65, EUILayer.Layer_5);
        mUILayerAy.Add(71, EUILayer.Layer_5);
        mUILayerAy.Add(72, EUILayer.Layer_7);
        mUILayerAy.Add(84, EUILayer.Layer_8);
        mUILayerAy.Add(86, EUILayer.Layer_6);
        mUILayerAy.Add(89, EUILayer.Layer_6);
        mUILayerAy.Add(92, EUILayer.Layer_4);
        mUILayerAy.Add(93, EUILayer.Layer_4);
        mUILayerAy.Add(98, EUILayer.Layer_6);
        mUILayerAy.Add(99, EUILayer.Layer_6);
        mUILayerAy.Add(107, EUILayer.Layer_4);
        mUILayerAy.Add(108, EUILayer.Layer_5);
        mUILayerAy.Add(139,EUILayer.Layer_6);
        mUILayerAy.Add(116, EUILayer.Layer_4);
        mUILayerAy.Add(117, EUILayer.Layer_9);
        mUILayerAy.Add(97, EUILayer.Layer_6);
        mUILayerAy.Add(999, EUILayer.Layer_10);
       
     
    }
    public IEnumerator LoadGameUI()
    {
        // The panels below get their layers explicitly; the table only serves panels loaded later
        // through OpenUI.
        SetUILayer();
        loadedCount = 0;
        // Loads start in three batches one frame apart and run concurrently; the loop at the end
        // waits for all 13 counted attempts.
        CoroutineMgr.StartCoroutineEx(LoadUI("UI002_Main", EUILayer.Layer_3));
        CoroutineMgr.StartCoroutineEx(LoadUI("UI008_HUD", EUILayer.Layer_HUD));
        CoroutineMgr.StartCoroutineEx(LoadUI("UI005_AllMessage", EUILayer.Layer_7));
        CoroutineMgr.StartCoroutineEx(LoadUI("UI006_Reward", EUILayer.Layer_5));
        CoroutineMgr.StartCoroutineEx(LoadUI("UI011_Battle", EUILayer.Layer_3));

        yield return null;

        CoroutineMgr.StartCoroutineEx(LoadUI("UI065_FadeInOut", EUILayer.Layer_5));
        CoroutineMgr.StartCoroutineEx(LoadUI("UI108_Info", EUILayer.Layer_5));
        CoroutineMgr.StartCoroutineEx(LoadUI("UI041_WordMap"));
        CoroutineMgr.StartCoroutineEx(LoadUI("UI049_Joystick", EUILayer.Layer_1));
        CoroutineMgr.StartCoroutineEx(LoadUI("UI051_MissionNavigation"));

        yield return null;

        CoroutineMgr.StartCoroutineEx(LoadUI("UI054_ProgressInScene", EUILayer.Layer_3));
        CoroutineMgr.StartCoroutineEx(LoadUI("UI103_ChatRoom"));
        CoroutineMgr.StartCoroutineEx(LoadUI("UI034_BattleResult", EUILayer.Layer_3));
        while (loadedCount < totalCount)
        {
            yield return null;
        }
		
	}

    public IEnumerator LoadEditorGameUI()
    {
        // Editor path: panels load one at a time and RMS.ClearUnUseData runs afterwards;
        // loadedCount is not reset here.
        yield return CoroutineMgr.StartCoroutineEx(LoadResources("FirstUI", "UI001_PublicInquiry", EUILayer.Layer_5)).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(LoadUI("UI005_AllMessage", EUILayer.Layer_5)).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(LoadUI("UI008_HUD", EUILayer.Layer_HUD)).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(LoadUI("UI011_Battle")).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(RMS.ClearUnUseData()).coroutine;
    }
}
