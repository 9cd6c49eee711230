/*
 * Drives a loading screen. Showing it resets the progress bar and fills in a random loading
 * warrior portrait, biography and tip. Each Update reads progress from the source for the current
 * Main.GameState, maps it onto a target bar value, and moves the bar up by 0.01 per frame toward
 * that target. OnShow with a first argument of 1 hides the content and plays an encounter effect
 * that sets IsEffectEnd when it finishes. AlphaClose fades a black overlay in and out, hiding the
 * content at the darkest point, and closes UI004 when the tween sequence is killed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 讀取中UI
/// </summary>
public class UI004_Loading : BaseUGUI, IWatcher<EGameState>
{

    /// <summary>
    /// Turned on together with m_nextObj in OnShow(true), and turned off at the fade peak in
    /// AlphaClose and when the encounter effect starts.
    /// </summary>
    public GameObject m_comonObj;
    public GameObject m_nextObj;

    /// <summary>
    /// 呈現之背景
    /// </summary>
    public Image m_imgLoading_BG;

    /// <summary>
    /// 角色信息父級
    /// </summary>
    public RectTransform m_rtHeroInfo;

    /// <summary>
    /// 角色圖片
    /// </summary>
    public RawImage m_rimgHero;

    /// <summary>
    /// 角色描述文字
    /// </summary>
    public Text m_txtInfo;

    /// <summary>
    /// 提示文字
    /// </summary>
    public Text m_txtTip;

    /// <summary>
    /// 讀取進度條
    /// </summary>
    public Slider m_sderRate;

    /// <summary>
    /// 讀取進度條數字
    /// </summary>
    public Text m_txtRate;

    /// <summary>
    /// Overlay whose colour AlphaClose tweens to opaque black and then back to transparent.
    /// </summary>
    public Image m_alphaBG;

    /// <summary>
    /// hide for visible client
    /// </summary>
    public GameObject mBackGround;

    /// <summary>
    /// hide for visible client
    /// </summary>
    public GameObject SliderBackGround;

    /// <summary>
    /// 讀取進度條
    /// </summary>
    public GameObject Fill;

    /// <summary>
    /// Set by SetLoadingInfo to the scene name for the local player's scene ID.
    /// </summary>
    protected string m_strSceneID;

    /// <summary>
    /// Warrior whose biography is shown; a value of 0 is replaced by 105 in SetLoadingInfo.
    /// </summary>
    protected ushort m_ustHeroID;

    /// <summary>
    /// 該UI資源名稱
    /// </summary>
    override public string ResName
    {
        get { return "UI004"; }
    }

    /// <summary>
    /// 遭遇戰前後特效是否播放結束
    /// </summary>
    public bool IsEffectEnd;

    /// <summary>
    /// 讀取中
    /// </summary>
    private bool mIsInLoad = false;

    /// <summary>
    /// 顯示用讀取資訊
    /// </summary>
    private string mShowInfo = string.Empty;

    /// <summary>
    /// Raw progress read this frame from the active state's source.
    /// </summary>
    private float currentProgress;

    /// <summary>
    /// Last progress value acted on. Update compares against it to skip frames where nothing
    /// changed, and in LoadAssets and Decompress to spot a drop that restarts the bar.
    /// </summary>
    private float latestProgress;

    /// <summary>
    /// 進度條數值最大值
    /// </summary>
    private float mLoadMax;

    /// <summary>
    /// 進度條數值
    /// </summary>
    private float mLoadProgress;

    /// <summary>
    /// 進度條呈現數值
    /// </summary>
    private float mShowProgress;

    /// <summary>
    /// 轉頁編號
    /// </summary>
    private int mTabNo = 0;

    /// <summary>
    /// Countdown, in seconds, that limits how often the download text is refreshed during
    /// LoadAssets.
    /// </summary>
    private float mCountTime = 0.0f;

    /// <summary>
    /// Tip text IDs are drawn from this start value up to, but not including, m_TipNumberEnd,
    /// because the int overload of Random.Range excludes its max.
    /// </summary>
    private int m_TipNumberStart = 20011;

    private int m_TipNumberEnd = 20040;

    /// <summary>
    /// 遭遇戰前轉場特效
    /// </summary>
    private EffectData EncounterEffect;

    /// <summary>
    /// Fade sequence currently running, if any; the sequence's OnKill callback clears it.
    /// </summary>
    private Sequence mSequence;

    /// <summary>
    /// 當資源讀取時顯示位置
    /// </summary>
    public UI002_Main UI002
    {
        // Looks the main UI up again on every access; the result is null when the component is
        // missing or is not a UI002_Main.
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EUIClass.UI002) as UI002_Main; }
    }

    public string strSceneID
    {
        get { return m_strSceneID; }
        set { m_strSceneID = value; }
    }

    public ushort ustHeroID
    {
        get { return m_ustHeroID; }
        set { m_ustHeroID = value; }
    }

    public bool IsInLoad
    {
        get { return mIsInLoad; }
    }

    /// <summary>
    /// 開啟後回呼
    /// </summary>
    protected override void OnLoadComplete()
    {
        //==========元件配置==========
        if (!m_imgLoading_BG)
            m_imgLoading_BG = ComponentUtil.GetComponent<Image>("imgLoading_BG");

        //==========角色描述==========
        if (!m_rtHeroInfo)
            m_rtHeroInfo = ComponentUtil.GetComponent<RectTransform>("rtHeroInfo");
        if (!m_rimgHero)
            m_rimgHero = ComponentUtil.GetComponent<RawImage>("rimgHero");
        if (!m_txtInfo)
            m_txtInfo = ComponentUtil.GetComponent<Text>("TextInfo");

        //==========提示訊息==========
        if (!m_txtTip)
            m_txtTip = ComponentUtil.GetComponent<Text>("TextTip");

        //==========讀取訊息==========
        if (!m_sderRate)
            m_sderRate = ComponentUtil.GetComponent<Slider>("sderRate");
        if (!m_txtRate)
            m_txtRate = ComponentUtil.GetComponent<Text>("TextRate");

        // Subscribes to game-state notifications, although OnStateChange is empty.
        Singleton<NotifyManager>.Inst.Register(this);
    }

    /// <summary>
    /// 顯示時
    /// </summary>
    /// <param name="show"></param>
    protected override void OnShow(bool show)
    {
        if (show)
        {
            //Common_Object
            m_comonObj.SetActive(true);
            m_nextObj.SetActive(true);

            // Both values start at 0 so the bar begins empty on every show.
            mLoadMax = 0.0f;
            mLoadProgress = 0.0f;
            // The slider is reset here because Update only ever raises it.
            m_sderRate.value = mLoadProgress;

            mShowInfo = string.Empty;
            m_txtRate.text = string.Empty;
            m_txtInfo.text = string.Empty;

            SetLoadingInfo();

            mBackGround.SetActive(true);
        }
        else
        {
            // Hiding the screen hands any encounter effect back to EffectSys and clears the load
            // flag.
            if (EncounterEffect != null)
            {
                MonoSingleton<EffectSys>.Inst.Return(EncounterEffect);
                EncounterEffect = null;
            }

            //==========是否讀取中==========
            mIsInLoad = false;
            //當資源讀取時顯示位置
            if (UI002 != null && UI002.gameObject.activeSelf)
                UI002.SetMiniMapShow(true);
        }
    }

    /// <summary>
    /// 當顯示時
    /// </summary>
    /// <param name="pageAy">參數陣列</param>
    override protected void OnShow(params int[] pageAy)
    {
        // Only a first argument of 1 has an effect: it starts the encounter transition. Any other
        // value is ignored.
        switch (pageAy[0])
        {
            //遭遇戰
            case 1:
                ShowEncounterEffect();
                break;
        }
    }

    void Update()
    {
        // Progress is handled only while mTabNo is 0.
        switch (mTabNo)
        {
            case 0:
                switch (Main.GameState)
                {
                    case EGameState.None:
                        break;
                    case EGameState.LoadAssets:
                        //更新速度
                        currentProgress = RMS.DownLoadProgress;
                        if (currentProgress == 0 || latestProgress != currentProgress)
                        {
                            if (currentProgress < latestProgress)
                            {
                               mLoadProgress = 0.0f;
                                m_sderRate.value = mLoadProgress;
                            }
                            mLoadMax = Mathf.Clamp(currentProgress, 0f, 1f);
                            // The download text is copied when the countdown reaches 0, and the
                            // countdown then restarts at 0.5. It only counts down on frames where
                            // progress changed.
                            if (mCountTime <= 0.0f)
                            {
                                mShowInfo = RMS.loadText;
                                mCountTime = 0.5f;
                            }
                            else
                            {
                                mCountTime -= Time.deltaTime;
                            }
                            latestProgress = currentProgress;
                        }
                        break;
                    case EGameState.Decompress:
                        //解壓速度
                        currentProgress = RMS.DecompressProgress;
                        if (currentProgress == 0 || latestProgress != currentProgress)
                        {
                            if (currentProgress < latestProgress)
                            {
                                mLoadProgress = 0.0f;
                                m_sderRate.value = mLoadProgress;
                            }
                            mLoadMax = Mathf.Clamp(currentProgress, 0f, 1f);
                            mShowInfo = RMS.decompressText;
                            latestProgress = currentProgress;
                        }
                        break;
                    case EGameState.LoadData:
                        //資料檔讀取速度
                        currentProgress = Singleton<GData>.Inst.loadProgress;
                        if (latestProgress != currentProgress)
                        {
                            // Data loading fills the first quarter of the bar. A progress of 0.5
                            // gives a target of 0.125.
                            mLoadMax = Mathf.Clamp(currentProgress * 0.25f, 0f, 0.25f);
                            mShowInfo = "資料載入中...";
                            latestProgress = currentProgress;
                        }
                        break;
                    case EGameState.LoadSprite:
                        //圖檔讀取速度
                        currentProgress = SpriteManager.loadProgress;
                        if (latestProgress != currentProgress)
                        {
                            // Sprite loading fills 0.25 to 0.75. A progress of 0.5 gives 0.5.
                            mLoadMax = Mathf.Clamp(0.25f + currentProgress * 0.5f, 0f, 1f);
                            mShowInfo = "介面載入中...";
                            latestProgress = currentProgress;
                        }
                        break;
                    case EGameState.LoadUI:
                        //介面讀取速度
                        currentProgress = UGUIManager.loadProgress;
                        if (latestProgress != currentProgress)
                        {
                            // UI loading fills the last quarter. A progress of 0.5 gives 0.875.
                            mLoadMax = Mathf.Clamp(0.75f + currentProgress * 0.25f, 0f, 1f);
                            mShowInfo = "介面載入中...";
                            latestProgress = currentProgress;
                        }
                        break;
                    case EGameState.LoadScene:
                        //場景讀取速度
                        currentProgress = SceneSys.loadProgress;
                        if (latestProgress != currentProgress)
                        {
                            mLoadMax = Mathf.Clamp(currentProgress, 0f, 1f);
                            mShowInfo = "場景載入中...";
                            latestProgress = currentProgress;
                        }
                        break;
                    case EGameState.LoadBattle:
                        //場景讀取速度
                        currentProgress = MonoSingleton<BattleSys>.Inst.LoadProgress;
                        if (latestProgress != currentProgress)
                        {
                            // Battle loading fills 0.25 to 1. A progress of 0.4 gives 0.55.
                            mLoadMax = Mathf.Clamp(0.25f + currentProgress * 0.75f, 0f, 1f);
                            mShowInfo = "場景載入中...";
                            latestProgress = currentProgress;
                        }
                        break;
                    case EGameState.Complete:
                        break;
                }

                // While the target is above mLoadProgress, the shown value grows by 0.01 per
                // frame. For example, a target of 0.5 from 0.3 takes 20 frames. Otherwise the
                // target is shown directly and mLoadProgress is left unchanged.
                mShowProgress = (mLoadMax > mLoadProgress) ? (mLoadProgress += 0.01f) : mLoadMax;

                // The slider only moves upward; a lower shown value is ignored until it is reset
                // explicitly.
                if (m_sderRate.value <= mShowProgress)
                {
                    m_sderRate.value = mShowProgress;
                }

                // P0 multiplies by 100 and rounds to a whole percent, so 0.456 is shown as about
                // 46 percent after the info text.
                m_txtRate.text = string.Format("{0} {1}", mShowInfo, m_sderRate.value.ToString("P0"));
                break;
        }
    }

    /// <summary>
    /// 設定讀取中訊息
    /// </summary>
    public void SetLoadingInfo()
    {
        //==========遊戲資料尚未初始化==========
        if (!Singleton<GData>.Inst.IsDataReady)
        {
            // Before game data is ready, a fixed tip, fixed biography and built-in portrait are
            // used, and the method returns before any random choice.
            if (m_txtTip)
            {
                m_txtTip.text = "歡迎來到吞食天地，準備好開始冒險了嗎？(努力加載中......)";
            }

            if (m_txtInfo)
            {
                m_txtInfo.text = "郭嘉\n字奉孝，潁川陽翟人。原為袁紹部下，後轉投曹操，為曹操統一中國北方立下了功勳。";
            }

            TextureManager.LoadFromResources("T_Ch_001", m_rimgHero, true, null);
            return;
        }

        //==========地圖名稱==========
        m_strSceneID = GFunction.GetSceneName(Singleton<GPlayerData>.Inst.LocalSceneID);
        //==========角色資訊==========
        ushort[] iAry = Singleton<GData>.Inst.GetLoadingWarriorDataKeys();
        sLoadingWarrior kData = new sLoadingWarrior();
        if (iAry.Length > 0)
        {
            // The int overload of Random.Range already returns a value from 0 to Length-1; the
            // check below covers the equal case anyway.
            int iIdx = Random.Range(0, iAry.Length);
            //防呆
            if (iIdx == iAry.Length)
                iIdx--;
            kData = Singleton<GData>.Inst.GetLoadingWarriorData(iAry[iIdx]);

            //==========設定角色ID==========
            if (kData.ID > 0)
                m_ustHeroID = kData.WarriorID;
            else
                m_ustHeroID = 0;
        }

        //若是沒有設定到角色ID，強制使用郭嘉
        if (m_ustHeroID == 0)
            m_ustHeroID = 105;

        // Without a valid entry, the portrait is not reloaded and the info text keeps whatever it
        // already had. After OnShow that text is empty.
        if (kData.ID > 0)
        {
            // The flag stays set until LoadEndCallBack, which is passed to TextureManager.Load,
            // clears it. Until then ShowNext does nothing.
            mIsInLoad = true;
            string resPath = string.Empty;
            string warriorName = string.Empty;
            string warriorDesc = string.Empty;

            //==========載入圖檔==========
            resPath = string.Format("T_Ch_{0}", kData.TexID.ToString().PadLeft(3, '0'));
            TextureManager.Load(resPath, m_rimgHero, true, LoadEndCallBack);

            sWarriorType tmpHeroData = Singleton<GData>.Inst.GetWarriorData(m_ustHeroID);
            if (tmpHeroData.ID > 0)
            {
                warriorName = GText.Get(tmpHeroData.Name);
                warriorDesc = GText.Get(tmpHeroData.Biography);
                m_txtInfo.text = warriorName + "\n" + warriorDesc;
            }
            else
            {
                m_txtInfo.text = "郭嘉\n字奉孝，潁川陽翟人。原為袁紹部下，後轉投曹操，為曹操統一中國北方立下了功勳。";
            }
        }

        // Picks a tip ID from 20011 to 20039 and looks up its text through GText.
        uint TipNumber = (uint)UnityEngine.Random.Range(m_TipNumberStart, m_TipNumberEnd);
        if (m_txtTip)
        {
            m_txtTip.text = GText.Get(TipNumber);
        }
    }

    private void LoadEndCallBack()
    {
        mIsInLoad = false;
    }

    /// <summary>
    /// 顯示下一個提示訊息
    /// </summary>
    public void ShowNext()
    {
        // Skipped before data is ready and while a portrait load is pending, so only one portrait
        // load is in progress at a time.
        if (!Singleton<GData>.Inst.IsDataReady)
            return;

        if (mIsInLoad)
            return;

        SetLoadingInfo();
    }

    /// <summary>
    /// 透明關閉
    /// </summary>
    public void AlphaClose()
    {
        // Any running fade is completed first, which jumps it to its end state, before a new one
        // replaces it.
        if (mSequence != null)
        {
            mSequence.Complete();
        }

        // The UI is closed when the sequence is killed, not when the fade starts.
        mSequence = DOTween.Sequence().OnKill(() =>
        {
            mSequence = null;
            MonoSingleton<UGUIManager>.Inst.CloseUI((int)EUIClass.UI004, true);
        });

        // A one-second fade to opaque black, then content hidden while the screen is covered, then
        // a one-second fade back to transparent; about two seconds in total.
        mSequence.Append(m_alphaBG.DOColor(new Color(0, 0, 0, 1), 1.0f));

        mSequence.AppendCallback(() =>
        {
            m_comonObj.SetActive(false);
            m_nextObj.SetActive(false);
        });

        mSequence.Append(m_alphaBG.DOColor(new Color(0, 0, 0, 0f), 1.0f));
    }

    private void ShowEncounterEffect()
    {
        // IsEffectEnd stays false until the effect's completion callback runs. Content and
        // background are hidden so only the effect shows.
        IsEffectEnd = false;
        m_comonObj.SetActive(false);
        m_nextObj.SetActive(false);
        mBackGround.SetActive(false);

        // Any previous encounter effect is returned first so two do not stack.
        ClearEffect();

        EncounterEffect = MonoSingleton<EffectSys>.Inst.Play(
            EShowParticle.UI,
            (ushort)ParticleId.ENCOUNTERFIGHTSCENE_EFFECT,
            (int)EffectOrderType.BELOW_TOP,
            false,
            this.transform,
            delegate (EffectData effect)
            {
                IsEffectEnd = true;
            });
    }

    private void ClearEffect()
    {
        if (EncounterEffect != null)
        {
            MonoSingleton<EffectSys>.Inst.Return(EncounterEffect);
            EncounterEffect = null;
        }
    }

    /// <summary>
    /// State notifications from NotifyManager have no effect here.
    /// </summary>
    public void OnStateChange(EGameState state)
    {
    }

    private void SetIOSMode(EGameState gameState)
    {
        // Tip, rate text, slider background and fill are hidden during the listed states and shown
        // for every other state, such as LoadScene and LoadBattle.
        bool visible = true;
        switch (gameState)
        {
            case EGameState.LoadAssets:
            case EGameState.Decompress:
            case EGameState.LoadData:
            case EGameState.LoadSprite:
            case EGameState.LoadUI:
            case EGameState.Complete:
                visible = false;
                break;
        }

        m_txtTip.gameObject.SetActive(visible);
        m_txtRate.gameObject.SetActive(visible);
        SliderBackGround.SetActive(visible);
        Fill.SetActive(visible);
    }

    /// <summary>
    /// Does the same work as the OnKill callback built in AlphaClose: it clears mSequence and
    /// closes UI004.
    /// </summary>
    private void OnAlphaCloseKilled()
    {
        mSequence = null;
        MonoSingleton<UGUIManager>.Inst.CloseUI((int)EUIClass.UI004, true);
    }

    /// <summary>
    /// Hides the same two objects that AlphaClose hides at its fade peak.
    /// </summary>
    private void HideContentObjects()
    {
        m_comonObj.SetActive(false);
        m_nextObj.SetActive(false);
    }
}
