/*
 * Runs a tap-to-feed minigame page. Showing the page resets FeedBoBoSys, loads the banner textures
 * and spawns a randomly chosen model wrapped in the nested Actor. Hiding it puts the start panel
 * back. Taps on the page move from the ready panel to the eating panel, forward feeds to
 * FeedBoBoSys.Inst.Game, and replay the end animation on the finish panel. UpdateScore,
 * UpdateTime, ShowStatus and ShowResult are the public entry points for game progress. Actor
 * reaches back into the page through FeedBoBoSys.Inst.GameUI to toggle the bun effects while its
 * animation coroutines run, and its Status field decides which feed reactions may start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

//810110 喂泊泊游戏
public class UI110_FeedBoBo : BaseUGUI, IPointerClickHandler
{

    [SerializeField] RawImage mBackground;
    [SerializeField] RawImage mBigBoBo;
    [SerializeField] RawImage mSmallBoBo;
    [SerializeField] Transform mCharactor;
    [SerializeField] GameObject mCharactorPanel;
    [SerializeField] GameObject mStartPanel;
    [SerializeField] GameObject mReadyPanel;
    [SerializeField] GameObject mEatPanel;
    [SerializeField] GameObject mFinishPanel;
    [SerializeField] GameObject mExitButton;
    [SerializeField] Slider mEnergyBar;
    [SerializeField] Toggle mAutoToggle;
    [SerializeField] Text mHint;
    [SerializeField] GameObject mAutoLabel;
    [SerializeField] GameObject mEatIcon;
    [SerializeField] GameObject mTiredIcon;
    [SerializeField] GameObject mChokeIcon;
    [SerializeField] GameObject mHand;
    [SerializeField] GameObject mEnterButton;
    /// <summary>
    /// Holds one label per entry of FeedBoBoSys.Inst.OpenTime; ShowUI indexes it without a bounds
    /// check, so it needs at least that many entries.
    /// </summary>
    [SerializeField] Text[] mActTimes;
    [SerializeField] Transform mBgEffectTransform;
    [SerializeField] Transform mEatEffectTransform;
    [SerializeField] Text mResult;
    /// <summary>
    /// Addressed by fixed indices (2, 3, 4 in ShowUI and 11 in UpdateTime), so the serialized order
    /// of these labels matters.
    /// </summary>
    [SerializeField] Text[] mContent;
    [SerializeField] GameObject mArrow;

    /// <summary>
    /// These effect handles are created once in OnLoadComplete and reused for every showing; OnShow
    /// and ShowBuns only play or hide them.
    /// </summary>
    EffectData mBgEffect;
    EffectData mBuns;
    EffectData mDoubleBuns;

    /// <summary>
    /// Added to mHand at runtime in OnLoadComplete, so it is null before that.
    /// </summary>
    HandHint Hand;
    string mClock = string.Empty;

    //赚泊泊按钮文本
    public Text mEnterButtonTxt;


    /// <summary>
    /// Wraps the feeding character's model. Construction starts an asynchronous load, and each feed
    /// reaction starts a coroutine that plays a clip, toggles a bun effect on the page and sets
    /// Status back to idle when done.
    /// </summary>
    public class Actor
    {
        private enum Action
        {
            idle,
            cast,
            chant,
            hit,
            weak,
            sk1,
            die
        }

        /// <summary>
        /// Model, Ani and Clips are filled in only by LoadEnd, once the asynchronous load
        /// completes.
        /// </summary>
        GameObject Model;
        Animator Ani;
        AnimationClip[] Clips;
        /// <summary>
        /// Starts as idle, the enum's first member. Eat starts only from idle, BigBite from any
        /// state except chant, and Choke and Rest from any state.
        /// </summary>
        Action Status;
        public Actor(Transform obj, int id)
        {           
            CoroutineMgr.StartCoroutineEx(LoadCharactor(obj, id));
        }

        public void SetActive(bool status)
        {
            if (Model)
                Model.SetActive(status);
        }

        public void Eat()
        {         
            // The sound plays before the status check, so a tap during another action is still
            // heard even though no animation starts.
            MonoSingleton<MultimediaSys>.Inst.PlayAudio(1052, MultimediaSys.PlayMode.PlayOneShot, 1f);

            if (Status != Action.idle)
                return;

            Status = Action.cast;
            CoroutineMgr.StartCoroutineEx(PlayEat());
        }

        public void BigBite()
        {            
            MonoSingleton<MultimediaSys>.Inst.PlayAudio(1053, MultimediaSys.PlayMode.PlayOneShot, 1f);

            // Unlike Eat, a big bite can interrupt cast, hit or weak; hiding the single bun clears
            // an eat that was in progress.
            if (Status == Action.chant)
                return;

            Status = Action.chant;
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowBuns(1, false);
            CoroutineMgr.StartCoroutineEx(PlayBite());
        }

        public void Choke()
        {          
            MonoSingleton<MultimediaSys>.Inst.PlayAudio(1054, MultimediaSys.PlayMode.PlayOneShot, 1f);

            // Choke and Rest don't check Status; both hide both bun effects before their
            // coroutines take over.
            Status = Action.hit;
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowBuns(1, false);
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowBuns(2, false);
            CoroutineMgr.StartCoroutineEx(PlayChoke());
        }

        public void Rest()
        {
            MonoSingleton<MultimediaSys>.Inst.PlayAudio(1055, MultimediaSys.PlayMode.PlayOneShot, 1f);
            Status = Action.weak;
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowBuns(1, false);
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowBuns(2, false);
            CoroutineMgr.StartCoroutineEx(PlayRest());
        }

        public void Dance()
        {
            // Dance and Hungry play a state directly and leave Status unchanged.
            Ani.Play(Action.sk1.ToString());
        }

        public void Hungry()
        {
            Ani.Play(Action.die.ToString());
        }

        private void LoadEnd(int idx, GameObject obj)
        {
            Model = obj;
            // The model is turned 180 degrees about Y, scaled 200 times, and hidden until
            // ShowReadyPanel activates it; the clips are cached so the coroutines can look up clip
            // lengths by state name.
            Model.transform.localEulerAngles = new Vector3(0, -180, 0f);
            Model.transform.localScale = new Vector3(200f, 200f, 200f);
            Ani = Model.transform.GetComponentInChildren<Animator>();
            Clips = Ani.runtimeAnimatorController.animationClips;
            SetActive(false);
        }

        private IEnumerator LoadCharactor(Transform obj,int id)
        {
            // id indexes GConst.FEEDBOBO_ID (CreateBoBo picks it from 0 to Length - 1); the model
            // is rendered under obj and the loaded object is handed to LoadEnd.
            Appearance apperance = new Appearance(0, (ushort)50001, Singleton<GData>.Inst.GetSimpleAppearanceData(GConst.FEEDBOBO_ID[id]));
            yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(0, obj, apperance, LoadEnd, true)).coroutine;           
        }

        private IEnumerator PlayEat()
        {
            // The wait follows the clip named after the action, so the controller must contain
            // clips whose names equal the enum names.
            float length = Array.Find(Clips, x => x.name == Action.cast.ToString()).length;
            Ani.Play(Action.cast.ToString());
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowBuns(1, true);
            yield return new WaitForSeconds(length);
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowBuns(1, false);
            // After the bun hides, this 0.7 s pause keeps Status at cast, so Eat calls are ignored
            // until it ends.
            yield return new WaitForSeconds(0.7f);
            Status = Action.idle;
        }

        private IEnumerator PlayBite()
        {
            float length = Array.Find(Clips, x => x.name == Action.chant.ToString()).length;
            Ani.Play(Action.chant.ToString());
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowBuns(2, true);
            yield return new WaitForSeconds(length);
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowBuns(2, false);
            // The 0.5 s pause keeps Status at chant, so a repeated BigBite is ignored until it
            // ends.
            yield return new WaitForSeconds(0.5f);
            Status = Action.idle;
        }

        private IEnumerator PlayChoke()
        {
            float second = 0f;           
            float length = Array.Find(Clips, x => x.name == Action.hit.ToString()).length;
            Ani.Play(Action.hit.ToString());         
            yield return new WaitForSeconds(length / 2);
            // Disabling the Animator holds the current pose for 0.2 s in the middle of the hit
            // clip.
            Ani.enabled = false;           
            yield return new WaitForSeconds(0.2f);
            Ani.enabled = true;
            yield return new WaitForSeconds(length / 2);
            second += length + 0.2f;
            length = Array.Find(Clips, x => x.name == Action.die.ToString()).length;          
            Ani.Play(Action.die.ToString());
            yield return new WaitForSeconds(length + 0.3f);
            second += length + 0.3f;
            // Pads the whole reaction to 3 seconds by holding the pose for the remainder. For
            // example, a 1.0 s hit and a 0.8 s die give second = 1.2 + 1.1 = 2.3, so the pose is
            // held for 0.7 s. When the clips already take 3 s or more, no pause is added.
            if ((3f - (second)) > 0)
            {
                Ani.enabled = false;
                yield return new WaitForSeconds(3f - (second));
                Ani.enabled = true;
            }
            Status = Action.idle;
        }

        private IEnumerator PlayRest()
        {
            // Sets the idle blend parameter to 2 for three seconds, then back to 0, before Status
            // returns to idle.
            Ani.SetFloat(GConst.Animator_Float_IdleStatus, 2);
            yield return new WaitForSeconds(3);
            Ani.SetFloat(GConst.Animator_Float_IdleStatus, 0);
            Status = Action.idle;
        }
    }

    /// <summary>
    /// Shows the tap-hint image after IdleSecond seconds without a tap while manual mode is on.
    /// Hide, which runs on each manual feed tap, hides it and restarts the count.
    /// </summary>
    class HandHint : MonoBehaviour
    {
        private const float IdleSecond = 5f;

        Image Hand;
        float Clock;

        private void Awake()
        {
            Hand = GetComponent<Image>();
        }

        private void Update()
        {
            // Time accumulates only while the hint is hidden and auto mode is off; once the hint
            // shows, Clock stays at or above IdleSecond until Hide resets it.
            if (!Singleton<FeedBoBoSys>.Inst.Game.isAuto && !Hand.enabled)
                Clock += Time.deltaTime;
            if (Clock >= IdleSecond)
                Hand.enabled = true;          
        }

        public void Hide()
        {
            Hand.enabled = false;
            this.Clock = 0;
        }
    }

    /// <summary>
    /// Fills the info texts from FeedBoBoSys and shows the enter button only while the activity is
    /// open. The toggle's state mirrors Game.isAuto, but its visibility is set only inside the role
    /// count reply, and only when that reply reports success.
    /// </summary>
    public void ShowUI()
    {
        mContent[4].text = string.Format(GText.Get(110047), Singleton<FeedBoBoSys>.Inst.MaxReward.ToString());
        mContent[2].text = string.Format(GText.Get(110048), Singleton<FeedBoBoSys>.Inst.VIPPlus.ToString());
        mContent[3].text = string.Format(GText.Get(110175), Singleton<FeedBoBoSys>.Inst.GuildPlus.ToString());
        for (int idx = 0; idx < Singleton<FeedBoBoSys>.Inst.OpenTime.Count; idx++)
        {
            mActTimes[idx].text = Singleton<FeedBoBoSys>.Inst.OpenTime[idx];
        }
        mEnterButton.SetActive(Singleton<FeedBoBoSys>.Inst.isOpen);
        if (Singleton<FeedBoBoSys>.Inst.isOpen)
        {
            mEnterButtonTxt.text = GText.Get(110060);
        }

        mAutoToggle.isOn = Singleton<FeedBoBoSys>.Inst.Game.isAuto;
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(
            (ushort)116,
            (_success, _infoAy) =>
            {
                if (_success == true)
                {
                    mAutoToggle.gameObject.SetActive(Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.AutoEatBoBo));
                }
            });
    }

    /// <summary>
    /// The exit button is available on the start and finish panels only; the start panel hides the
    /// model and the ready panel shows it.
    /// </summary>
    void ShowStartPanel()
    {
        BoBo.SetActive(false);
        mExitButton.SetActive(true);
        mStartPanel.SetActive(true);
    }

    void ShowReadyPanel()
    {
        BoBo.SetActive(true);
        mExitButton.SetActive(false);
        mReadyPanel.SetActive(true);
    }

    void ShowEatPanel()
    {
        // In manual mode the hint object is shown; in auto mode the auto label is shown instead.
        mHand.SetActive(!Singleton<FeedBoBoSys>.Inst.Game.isAuto);
        mAutoLabel.SetActive(Singleton<FeedBoBoSys>.Inst.Game.isAuto);
        mExitButton.SetActive(false);
        mEatPanel.SetActive(true);
    }

    void ShowFinishPanel()
    {
        mExitButton.SetActive(true);
        mFinishPanel.SetActive(true);
    }

    /// <summary>
    /// Touches only the four panels; the exit button and the model keep their state.
    /// </summary>
    void CloseAllPanel()
    {
        mStartPanel.SetActive(false);
        mReadyPanel.SetActive(false);
        mEatPanel.SetActive(false);
        mFinishPanel.SetActive(false);
    }

    void CreateBoBo()
    {
        // With int arguments, Random.Range excludes the upper bound, so rand is always a valid
        // index into FEEDBOBO_ID.
        int rand = UnityEngine.Random.Range(0, GConst.FEEDBOBO_ID.Length);
        _Actor = new Actor(mCharactor,rand);
    }

    Actor _Actor;
    public Actor BoBo
    {
        get
        {
            return _Actor;
        }
    }

    public void UpdateScore(int num)
    {
        // The float cast avoids integer division: 30 out of a MaxScore of 120 gives 0.25.
        mEnergyBar.value = (float)num / Singleton<FeedBoBoSys>.Inst.MaxScore;
    }

    public void UpdateTime(int num)
    {
        // Counts above 10 are drawn lemon yellow, and 10 or below light red: 11 is yellow, 10 is
        // red.
        mClock = num > 10 ? GText.ColorText(num.ToString(), GColor.LemonYellow) : GText.ColorText(num.ToString(), GColor.LightRed);
        mContent[11].text = string.Format(GText.Get(110055), mClock);
    }

    public void ShowResult(byte num)
    {
        MonoSingleton<MultimediaSys>.Inst.PlayAudio(1019, MultimediaSys.PlayMode.PlayOneShot, 1f);
        mEatPanel.SetActive(false);
        // num is the reward: any positive value shows the reward text and dances, and zero shows
        // the other text and plays the die state.
        if (num > 0)
        {
            mResult.text = string.Format(GText.Get(110045), num);
            BoBo.Dance();
        }
        else
        {
            mResult.text = GText.Get(110046);
            BoBo.Hungry();
        }
        ShowFinishPanel();
    }

    public void ShowStatus(FeedBoBoSys.FeedGame.GameStatus status)
    {
        // Buff, Tired and Choke only turn their own icon on; only Normal clears the icons, so more
        // than one can be visible at once.
        switch (status)
        {
            case FeedBoBoSys.FeedGame.GameStatus.Buff:
                mEatIcon.SetActive(true);
                break;
            case FeedBoBoSys.FeedGame.GameStatus.Tired:
                mTiredIcon.SetActive(true);
                break;
            case FeedBoBoSys.FeedGame.GameStatus.Choke:
                mChokeIcon.SetActive(true);
                break;
            case FeedBoBoSys.FeedGame.GameStatus.Normal:
                mEatIcon.SetActive(false);
                mTiredIcon.SetActive(false);
                mChokeIcon.SetActive(false);
                break;
        }
    }

    public void ShowBuns(int num, bool status)
    {
        // num 1 selects the single bun effect and 2 the double one; any other value does nothing.
        if (num == 1)
        {
            if (status)
                mBuns.Play();
            else
                mBuns.Hide();
        }
        else if (num == 2)
        {
            if (status)
                mDoubleBuns.Play();
            else
                mDoubleBuns.Hide();
        }
    }

    public void EnterGame()
    {
        mStartPanel.SetActive(false);
        ShowReadyPanel();
    }

    /// <summary>
    /// 加载Banner图
    /// </summary>
    public void LoadTexture()
    {
        TextureManager.Load("T_007", mBigBoBo, true);
        TextureManager.Load("T_008", mSmallBoBo, true);
        TextureManager.Load("T_015", mBackground, true);
    }

    public void ClickExit()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void ClickEnter()
    {
        // Only sends the play request; the switch to the ready panel happens in EnterGame, not
        // here.
        Singleton<ActiveSys>.Inst.Send_PlayActive((ushort)19, null);
    }

    public void ClickAuto()
    {
        // Takes effect at once: while isAuto is true, OnPointerClick ignores feed taps and
        // HandHint stops counting.
        Singleton<FeedBoBoSys>.Inst.Game.isAuto = mAutoToggle.isOn;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A tap advances according to which panel is active. On the ready panel it starts the game
        // with an empty bar. On the eating panel it feeds and resets the hint, in manual mode
        // only. On the finish panel it replays the end animation chosen by GameReward.
        if (mReadyPanel.activeSelf)
        {
            mReadyPanel.SetActive(false);
            ShowEatPanel();
            UpdateScore(0);
            Singleton<FeedBoBoSys>.Inst.Game.Start();
        }
        else if (mEatPanel.activeSelf && !Singleton<FeedBoBoSys>.Inst.Game.isAuto)
        {
            Singleton<FeedBoBoSys>.Inst.Game.Feed();
            Hand.Hide();
        }
        else if (mFinishPanel.activeSelf)
        {
            if (Singleton<FeedBoBoSys>.Inst.GameReward > 0)
                BoBo.Dance();
            else
                BoBo.Hungry();
        }
    }

    /// <summary>
    /// The tap hint sits on mHand's Image; the background effect plays under mBgEffectTransform
    /// and the two bun effects wait hidden under mEatEffectTransform until ShowBuns. No file
    /// names these three effects' particle ids and their art isn't shipped: 110 to 112 stand for them.
    /// </summary>
    protected override void OnLoadComplete()
    {
        Hand = mHand.AddComponent<HandHint>();
        mBgEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 110, true, mBgEffectTransform);
        mBuns = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 111, true, mEatEffectTransform);
        mDoubleBuns = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 112, true, mEatEffectTransform);
        mBuns.Hide();
        mDoubleBuns.Hide();
    }

    protected override void OnShow(bool isShow)
    {
        // Each showing resets FeedBoBoSys and builds a new Actor, so a new random model is loaded
        // every time the page opens.
        if (isShow)
        {
            mBgEffect.Play();
            LoadTexture();
            Singleton<FeedBoBoSys>.Inst.ResetInfo();
            CreateBoBo();
            MonoSingleton<MultimediaSys>.Inst.PlayAudio(14, MultimediaSys.PlayMode.PlayOneShot, 1f);
        }
        else
        {
            // Hiding resets the panels to the start state, so the next showing begins there, and
            // hands audio back to the scene.
            mBgEffect.Hide();
            CloseAllPanel();
            ShowStartPanel();
            MonoSingleton<SceneSys>.Inst.PlaySceneAudio();
        }
    }

    public override string ResName
    {
        get
        {
            // The resource name is this GameObject's name.
            return this.name;
        }
    }
    /// <summary>
    /// Splits a child Text into one copy per character and bounces the copies one after another in
    /// a wave.
    /// </summary>
    private class JumpEffect : MonoBehaviour
    {
        string Content;
        Text Label;
        List<GameObject> Chars = new List<GameObject>();
        public float Interval = 0.1f;
        public float Duration = 0.05f;
        public float Distance = 10f;

        private void Awake()
        {
            Label = transform.GetComponentInChildren<Text>();
            if (Label == null)
                return;

            Content = Label.text;
            CreateObjects();

            // The coroutine is started before the original label is hidden, but its loop only runs
            // on later frames, after the copies exist.
            CoroutineMgr.StartCoroutineEx(DoJump());
            Label.gameObject.SetActive(false);
        }
        private void CreateObjects()
        {
            float posX = 0;
            for (int idx = 0; idx < Content.Length; idx++)
            {
                GameObject obj = Instantiate(Label.gameObject);
                obj.name = idx.ToString();
                obj.transform.parent = transform;
                obj.transform.localPosition = new Vector3(posX, 0, 0);
                obj.transform.rotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                Text text = obj.GetComponent<Text>();
                text.text = Content.Substring(idx, 1);
                // Each copy is placed at the running sum of the earlier characters' preferred
                // widths, so the copies line up left to right.
                posX += text.preferredWidth;
                Chars.Add(obj);
            }
        }

        private IEnumerator DoJump()
        {
            // An empty label produces no copies, so the wave ends at once.
            if (Chars.Count == 0)
                yield break;

            while (gameObject.activeSelf)
            {
                for (int idx = 0; idx < Chars.Count; idx++)
                {
                    // Each character rises by Distance and comes back through two Yoyo loops of
                    // Duration each. The next character starts Interval seconds later, and the
                    // wave repeats while the object stays active.
                    Chars[idx].transform.DOLocalMoveY(Chars[idx].transform.localPosition.y + Distance, Duration).SetLoops(2, LoopType.Yoyo);
                    yield return new WaitForSeconds(Interval);
                }
            }
        }

    }
}
