/*
 * Drives a screen that rewards time spent online, filled from the OnLinePrizzeSys singleton.
 * OnLoadComplete runs first: it caches child components, creates the particle effects and
 * registers the fixed button handlers. OnShow then stores the singleton, starts the coroutines
 * that render the 3D models and calls RefreshUIView. RefreshUIView rebuilds the draw-card icons,
 * the arrow and mark indicators, the timed reward boards and the special-event panel. A board that
 * moves out of CanGet gets a DOTween flip animation. Update and every click handler read
 * _onLinePrizzeSys, which is only assigned in OnShow.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;

/// <summary>
/// 线上惊喜界面
/// </summary>
public class UI112_OnLinePrizze : BaseUGUI, IPointerClickHandler
{
    /// <summary>
    /// Returns the GameObject's own name, so the resource key follows whatever the instance is
    /// called.
    /// </summary>
    public override string ResName { get { return name; } }

    /// <summary>
    /// Holds one entry per timed reward board. ShowRewardBoardView reads onLineRewardData at the
    /// same index, so the data array must be at least as long as this list.
    /// </summary>
    [SerializeField]
    private List<sRewardBoard> mRewardBoard = new List<sRewardBoard>();
    /// <summary>
    /// Slots 0 to DrawCardCount-1 show draw results, slot 6 the five-card result and slot 7 the
    /// special-event reward, so the array needs at least eight entries.
    /// </summary>
    [SerializeField]
    private sItemIcon[] mRewardIcon;
    public Text RewardText;
    /// <summary>
    /// Paired by index with ArrowRewardAy. The loops run to ArrowRewardAy.Length and also index
    /// this array, and RefreshUIView uses index 5 directly, so both need at least six entries.
    /// </summary>
    public Image[] MarkReward;
    public Image[] ArrowRewardAy;
    /// <summary>
    /// OnShow loads a texture into the first 11 entries, so the list must hold at least 11.
    /// </summary>
    public List<RawImage> R_ImageList = new List<RawImage>();

    public Text SpecialTime;
    public Text SpecialConditionTitle;
    public Text SpecialConditionText;
    public Text SpecialCondition1;
    public Text SpecialCondition2;
    public GameObject ReachedBtn1;
    public GameObject ReachedBtn2;

    public GameObject ModelView;
    public Text ModelName;

    public GameObject ItemView;
    private GameObject TargetItemObj;

    public Text SpecialText;
    public GameObject SpecialReceive;
    private Text SpecialReceiveText;
    private Text ModelTalkInfo;
    private Image ItemFrame;
    private Image ItemImg;
    private Image ItemWatch;
    private Text ItemText;
    private Text ItemNum;
    /// <summary>
    /// Child paths under ItemView, read by index 0 to 4 in OnLoadComplete into frame, image, watch,
    /// text and number.
    /// </summary>
    private string[] componentName = new string[] { "Item_Obj/Item_Frame", "Item_Obj/Item_Img", "Item_Obj/Item_Watch", "Item_Obj/Item_Text", "Item_Obj/Item_Num" };

    [SerializeField]
    private Transform Special_Transform;
    /// <summary>
    /// Played only while the special reward is receivable and neither the P01 nor the P02 page is
    /// open; otherwise it is hidden.
    /// </summary>
    private EffectData Special_Effect;
    private EffectData Warrior_Effect;


    [SerializeField]
    private GameObject Page1;
    [SerializeField]
    private GameObject Page2;
    /// <summary>
    /// Assigned in OnShow, and read afterwards by every refresh, by Update and by the click
    /// handlers.
    /// </summary>
    private OnLinePrizzeSys _onLinePrizzeSys;

    /// <summary>
    /// Duration in seconds of each half of the card flip, so a full flip takes 2 × 0.3 = 0.6 s.
    /// </summary>
    private float turnSpeed = 0.3f;

    /// <summary>
    /// UI文本
    /// </summary>
    private uint[] UI_TEXT = new uint[]
    {
        220017, 220027, 220028, 220029, 220030, 220031, 220032, 220033, 220034, 220034, 220035
    };
    /// <summary>
    /// The argument only reserves capacity and adds no elements, so the list must already be filled
    /// before RefreshUIView indexes it.
    /// </summary>
    public List<Text> UI_Text_List = new List<Text>(11);

    protected override void OnLoadComplete()
    {
        // Both effects are created once here and hidden straight away. Later code only toggles
        // them with Play and Hide.
        Special_Effect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI_2D, 31, true, Special_Transform);
        Special_Effect.Hide();
        Warrior_Effect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI_2D, 52, true, Page2.transform);
        Warrior_Effect.Hide();

        // The P01 close button also deactivates Page1. The P02 button needs nothing extra, because
        // CloseSpecialUI already hides Page2.
        transform.Find("P01/B01").GetComponent<Button>().onClick.AddListener(delegate
        {
            CloseSpecialUI();
            Page1.SetActive(false);
        });
        transform.Find("P02/B01").GetComponent<Button>().onClick.AddListener(CloseSpecialUI);

        transform.Find("B01").GetComponent<Button>().onClick.AddListener(CloseUI);
        Page1.SetActive(false);
        Page2.SetActive(false);

        ModelTalkInfo = transform.Find("L01").GetComponent<Text>();
        //奖励特殊事件角色图标按钮注册方法
        var Button1 = mRewardIcon[6].Self.transform.Find("Item_Watch").GetComponent<Button>();
        var Button2 = mRewardIcon[7].Self.transform.Find("Item_Watch").GetComponent<Button>();

        // Clears earlier listeners so that only the handler added here runs on a click.
        mRewardIcon[6].Button.onClick.RemoveAllListeners();
        mRewardIcon[6].Button.onClick.AddListener(delegate
        {
            // Opens the P01 child and hides the receive glow so it does not show over the page.
            transform.Find("P01").gameObject.SetActive(true);
            Special_Effect.Hide();
        });
        mRewardIcon[7].Button.onClick.RemoveAllListeners();
        mRewardIcon[7].Button.onClick.AddListener(delegate
        {
            // Opens Page2, plays the warrior effect and the model's talk and victory animation.
            // PlayWarriorAni relies on sSimpleAp, which CreateWarriorModel sets.
            Page2.SetActive(true);
            Warrior_Effect.Play();
            PlayWarriorAni();
            Special_Effect.Hide();
        });
        Button1.onClick.RemoveAllListeners();
        Button1.onClick.AddListener(delegate
        {
            transform.Find("P01").gameObject.SetActive(true);
            Special_Effect.Hide();
        });
        Button2.onClick.RemoveAllListeners();
        Button2.onClick.AddListener(delegate
        {
            Page2.SetActive(true);
            Warrior_Effect.Play();
            PlayWarriorAni();
            Special_Effect.Hide();
        });

        // Initial state: every arrow is shown and every mark is hidden. RefreshUIView resets both
        // sets later.
        for (int i = 0; i < ArrowRewardAy.Length; i++)
        {

            MarkReward[i].gameObject.SetActive(false);
            ArrowRewardAy[i].gameObject.SetActive(true);
        }

        // Cached once so that ShowSpecialActView can update the item view without repeated Find
        // calls.
        ItemFrame = ItemView.transform.Find(componentName[0]).GetComponent<Image>();
        ItemImg = ItemView.transform.Find(componentName[1]).GetComponent<Image>();
        ItemWatch = ItemView.transform.Find(componentName[2]).GetComponent<Image>();
        ItemText = ItemView.transform.Find(componentName[3]).GetComponent<Text>();
        ItemNum = ItemView.transform.Find(componentName[4]).GetComponent<Text>();

        ItemWatch.gameObject.SetActive(false);
        // The Button is added at runtime. Its handler reads SpecialActionData when clicked, so the
        // hint always matches the current data.
        ItemView.gameObject.transform.Find("Item_Obj").gameObject.AddComponent<Button>().onClick.AddListener(delegate
        {
            GFunction.ItemHint(_onLinePrizzeSys.SpecialActionData.ItemID);
        });

        SpecialReceiveText = SpecialReceive.transform.Find("Text").GetComponent<Text>();
        // Only sends the claim request. The button's look changes when a later refresh reads
        // SpecialReceiveState.
        SpecialReceive.GetComponent<Button>().onClick.AddListener(delegate
        {
            _onLinePrizzeSys.SendSpecialReceive();
        });

        // For each board, sets the first prize name colour to RGB 0x40,0x20,0x0A, about (0.25,
        // 0.13, 0.04), and creates its effect. sRewardBoard is a struct, so the element is copied,
        // changed and written back; a list indexer cannot be assigned a member in place.
        for (int i = 0; i < mRewardBoard.Count; i++)
        {
            mRewardBoard[i].PrizeIconAy[0].Name.color = new Color(0x40 / 255.0f, 0x20 / 255.0f, 0x0A / 255.0f);
            sRewardBoard data = mRewardBoard[i];
            data.ShowEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI_2D, 50, true, mRewardBoard[i].BoardImg.transform);
            mRewardBoard[i] = data;
        }
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            // Fetched again on every show, before anything below reads it.
            _onLinePrizzeSys = Singleton<OnLinePrizzeSys>.Inst;

            if (_onLinePrizzeSys.IsDebugMode)
            {
                D.log(" ================= UI112 isShow = " + isShow + " thisGameObject Name =  " + name);
            }

            //创建模型
            CoroutineMgr.StartCoroutineEx(CreateModel());

            // The warrior model is built only when the special reward is a role. Otherwise
            // ShowSpecialActView shows ItemView instead.
            if (_onLinePrizzeSys.SpecialActionData.IsRole)
                CoroutineMgr.StartCoroutineEx(CreateWarriorModel());

            // Runs before the model coroutines finish, so ModelAnimator can still be null here.
            // That is why RefreshUIView checks it for null and why CreateModelFinish starts the
            // animation itself.
            RefreshUIView();
            for (int i = 0; i < 11; i++)
                TextureManager.Load("T_017", R_ImageList[i], true);
        }
    }

    /// <summary>
    /// Rebuilds every dynamic part of the screen from the system's current state. It is public so
    /// it can be called again whenever that state changes.
    /// </summary>
    public void RefreshUIView()
    {
        //更新文本
        for (int i = 0; i < UI_TEXT.Length; i++)
        {
            UI_Text_List[i].text = GText.Get(UI_TEXT[i]);
        }

        // Slot 6 shows the five-card result once the draw is finished. Until then ClearRewardImg
        // shows a placeholder.
        if (_onLinePrizzeSys.IsFiveCardDrawFinish)
        {
            ItemIconManager.ProcessReward(ref mRewardIcon[6], _onLinePrizzeSys.TurnCardResultData.RewardInfo, false, false);
            mRewardIcon[6].Num.gameObject.SetActive(true);
        }
        else
        {
            ClearRewardImg(ref mRewardIcon[6]);
        }

        ShowSpecialActView();

        if (ModelAnimator != null) GFunction.PlayAnimator(ModelAnimator, _onLinePrizzeSys.ModelAniType);

        ModelTalkInfo.text = _onLinePrizzeSys.TalkInfo;

        //奖励板奖励图设定
        for (int i = 0; i < Singleton<OnLinePrizzeSys>.Inst.DrawCardCount; i++)
        {
            // Re-registers each icon's hint handler with that draw's data, replacing the handler
            // from the previous refresh.
            ItemIconManager.ProcessReward(ref mRewardIcon[i], _onLinePrizzeSys.RewardDrawResultData[i].RewardInfo, false, false);

            SetIconBtnClick(ref mRewardIcon[i].Button, _onLinePrizzeSys.RewardDrawResultData[i]);
        }

        // Hides every arrow and mark first, so the branches below only need to switch on the ones
        // they want.
        for (int i = 0; i < ArrowRewardAy.Length; i++)
        {
            ArrowRewardAy[i].gameObject.SetActive(false);
            MarkReward[i].gameObject.SetActive(false);
        }

        if (_onLinePrizzeSys.IsFiveCardDrawFinish)
        {
            for (int i = 0; i < ArrowRewardAy.Length; i++)
            {
                // After the draw is finished, every mark is shown, and the one at DrawGetCount-1
                // is then swapped for its arrow.
                MarkReward[i].gameObject.SetActive(true);

            }

            // Example: DrawGetCount 3 shows arrow 2 and hides mark 2, while the other marks stay
            // visible.
            if (_onLinePrizzeSys.DrawGetCount > 0 && _onLinePrizzeSys.DrawGetCount <= ArrowRewardAy.Length)
            {
                ArrowRewardAy[_onLinePrizzeSys.DrawGetCount - 1].gameObject.SetActive(true);
                MarkReward[_onLinePrizzeSys.DrawGetCount - 1].gameObject.SetActive(false);
            }
            else if (_onLinePrizzeSys.DrawGetCount == 0 && _onLinePrizzeSys.DrawGetCount <= ArrowRewardAy.Length)
            {
                // A DrawGetCount of 0 selects the last slot, index 5.
                ArrowRewardAy[5].gameObject.SetActive(true);
                MarkReward[5].gameObject.SetActive(false);
            }
        }
        ShowRewardBoardView(_onLinePrizzeSys.RewardBoardData);
    }

    private void Update()
    {
        // Polls the system once per frame while this component is enabled.
        _onLinePrizzeSys.CheckOnlineTime();
    }

    //持续性奖励展示方法
    private void ShowRewardBoardView(OnLineRewardData[] onLineRewardData)
    {
        for (int i = 0; i < mRewardBoard.Count; i++)
        {
            // Each board's first prize icon, hint handler, claim handler, title and timer come
            // from the data entry at the same index.
            ItemIconManager.ProcessReward(ref mRewardBoard[i].PrizeIconAy[0], onLineRewardData[i].RewardInfo, false, false);

            TextureManager.Load("T_017", mRewardBoard[i].BoardImg, true);


            SetIconBtnClick(ref mRewardBoard[i].PrizeIconAy[0].Button, onLineRewardData[i]);
            SetReceiveBtnClick(mRewardBoard[i].Btn, onLineRewardData[i]);

            mRewardBoard[i].Title.text = onLineRewardData[i].TargetTimeStr;

            // LastTime is split into minutes and seconds; for example, 125 gives "02:05".
            mRewardBoard[i].Time.text = string.Format("{0:00}:{1:00}", onLineRewardData[i].LastTime / 60, onLineRewardData[i].LastTime % 60);

            BoardStateCnange(mRewardBoard[i], onLineRewardData[i]);

            if (mRewardBoard[i].ShowEffect != null)
                mRewardBoard[i].ShowEffect.Hide();
        }
    }
    //持续性奖励板状态
    private void BoardStateCnange(sRewardBoard rewardBoard, OnLineRewardData Data)
    {
        // Every branch starts from HideBoardObj, so only the parts of the current state are
        // visible. GetReward and GetNon flip the card only when the previous state was CanGet;
        // otherwise they show the result directly.
        switch (Data.BoardState)
        {
            case OnLineRewardData.RewardBoardState.WaitCountDown:
                HideBoardObj(rewardBoard);
                rewardBoard.RewardInfo.SetActive(true);
                // The countdown digits appear only when IsNeedShowCountDown is set.
                VisibleCountDown(Data.IsNeedShowCountDown, rewardBoard.TimeObj);
                break;
            case OnLineRewardData.RewardBoardState.CanGet:
                HideBoardObj(rewardBoard);
                rewardBoard.RewardInfo.SetActive(true);
                rewardBoard.Btn.gameObject.SetActive(true);
                break;
            case OnLineRewardData.RewardBoardState.GetReward:
                if (Data.PreBoardState == OnLineRewardData.RewardBoardState.CanGet)
                {
                    ShowDrawCardResultEffect(true, rewardBoard);
                }
                else
                {
                    HideBoardObj(rewardBoard);
                    rewardBoard.GetBonus.SetActive(true);

                    if (rewardBoard.ShowEffect != null)
                        rewardBoard.ShowEffect.Play();
                }
                break;
            case OnLineRewardData.RewardBoardState.GetNon:
                if (Data.PreBoardState == OnLineRewardData.RewardBoardState.CanGet)
                {
                    ShowDrawCardResultEffect(false, rewardBoard);
                }
                else
                {
                    HideBoardObj(rewardBoard);
                    rewardBoard.GetNon.SetActive(true);
                }

                break;
            default:
                break;
        }
        // Recorded after the switch, so the comparisons above see the state from before this call.
        Data.PreBoardState = Data.BoardState;
    }

    // 持续性奖励板隐藏
    private void HideBoardObj(sRewardBoard rewardBoard)
    {
        // Resets a board to blank: button, reward info, both result overlays, card animator and
        // effect all off.
        rewardBoard.Btn.gameObject.SetActive(false);
        rewardBoard.RewardInfo.SetActive(false);
        rewardBoard.GetNon.SetActive(false);
        rewardBoard.GetBonus.SetActive(false);

        // Re-enabled only by the flip animation when the reward is won.
        rewardBoard.CardAni.enabled = false;
        if (rewardBoard.ShowEffect != null)
            rewardBoard.ShowEffect.Hide();
    }

    /// <summary>
    /// 显示倒计时数字
    /// </summary>
    private void VisibleCountDown(bool isVisible, GameObject[] obj)
    {
        // Always touches exactly four digit objects, so TimeObj needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            obj[i].SetActive(isVisible);
        }
    }
    private void ClearRewardImg(ref sItemIcon ItemIcon)
    {
        // Placeholder look: colour level 4 frame, the "bk118" sprite and a hidden count.
        ItemIcon.ColorLv.sprite = GFunction.GetColorLvIcon(4);
        ItemIcon.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk118");
        ItemIcon.Num.gameObject.SetActive(false);
    }
    /// <summary>
    /// 注册奖励icon点击事件
    /// </summary>
    private void SetIconBtnClick(ref Button Btn, OnLineRewardData Data)
    {
        // Removing earlier listeners keeps repeated refreshes from stacking hint calls. The
        // closure keeps the Data from the latest call.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(delegate
        {
            GFunction.ItemHint(Data.ItemID);
        });
    }

    /// <summary>
    /// 注册领取按钮点击事件
    /// </summary>
    private void SetReceiveBtnClick(Button Btn, OnLineRewardData Data)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(delegate
        {
            // Sends only the card index. The outcome comes back through the system and a later
            // refresh.
            _onLinePrizzeSys.SendDrawCard(Data.CardIndex);
        });
    }

    //领取结果展示
    private void ShowDrawCardResultEffect(bool isGet, sRewardBoard rewardBoard)
    {
        // Turns the card to 90° around Y, where it is edge-on, swaps the board contents, then
        // turns it back to 0°. OnStart first resets the rotation to zero.
        rewardBoard.Self.transform.DORotate(Vector3.up * 90, turnSpeed).OnStart(delegate
       {
           rewardBoard.Self.transform.localRotation = Quaternion.Euler(Vector3.zero);
       }).OnComplete(delegate
       {
           HideBoardObj(rewardBoard);
           if (isGet)
           {
               rewardBoard.GetBonus.SetActive(true);
               rewardBoard.CardAni.enabled = true;
               if (rewardBoard.ShowEffect != null)
                   rewardBoard.ShowEffect.Play();
               // The win and miss branches each play their own one-shot sound.
               MonoSingleton<MultimediaSys>.Inst.PlayAudio(1019, MultimediaSys.PlayMode.PlayOneShot);
           }
           else
           {
               rewardBoard.GetNon.SetActive(true);
               MonoSingleton<MultimediaSys>.Inst.PlayAudio(1016, MultimediaSys.PlayMode.PlayOneShot);
           }

           rewardBoard.Self.transform.DORotate(Vector3.zero, turnSpeed).OnComplete(delegate
          {

              rewardBoard.ShowEffect.Hide();
          });
       });
    }

    //特殊事件的显示
    public void ShowSpecialActView()
    {
        // The special text and icon 7 follow IsSpecialOpen. When the event is closed the method
        // returns early and leaves the rest of the panel unchanged.
        SpecialText.gameObject.SetActive(_onLinePrizzeSys.SpecialActionData.IsSpecialOpen);
        mRewardIcon[7].Self.SetActive(_onLinePrizzeSys.SpecialActionData.IsSpecialOpen);

        if (!_onLinePrizzeSys.SpecialActionData.IsSpecialOpen)
        {
            return;
        }

        ItemIconManager.ProcessReward(ref mRewardIcon[7], _onLinePrizzeSys.SpecialActionData.RewardInfo, false, false);
        mRewardIcon[7].Num.gameObject.SetActive(!_onLinePrizzeSys.SpecialActionData.IsRole);
        // The text for ValueAy[2] is split at character 5: the first five characters become the
        // title and the rest become the condition text. Substring throws if that text is shorter
        // than five characters.
        SpecialConditionTitle.text = GText.Get(_onLinePrizzeSys.SpecialActionData.ActData.ValueAy[2]).Substring(0, 5);

        SpecialTime.text = Singleton<OnLinePrizzeSys>.Inst.GetSpecialTime(GText.Get(_onLinePrizzeSys.SpecialActionData.ActData.ValueAy[1]));

        string ss = GText.Get(_onLinePrizzeSys.SpecialActionData.ActData.ValueAy[2]).Substring(5);
        SpecialConditionText.text = ss;

        // The day count shown is capped at the ValueAy[3] target. For example, with a target of 7,
        // day 9 shows "7" and day 5 shows "5".
        if (_onLinePrizzeSys.SpecialActionData.CumulativeDay > (ushort)_onLinePrizzeSys.SpecialActionData.ActData.ValueAy[3])
        {
            SpecialCondition1.text = _onLinePrizzeSys.SpecialActionData.ActData.ValueAy[3].ToString();
        }
        else
        {
            SpecialCondition1.text = _onLinePrizzeSys.SpecialActionData.CumulativeDay.ToString();
        }

        ShowCulumutiveTime();

        // Each Reached marker appears when its goal is met: days at or above ValueAy[3], and time
        // at or above maxTime.
        ReachedBtn1.SetActive(_onLinePrizzeSys.SpecialActionData.CumulativeDay >= (ushort)_onLinePrizzeSys.SpecialActionData.ActData.ValueAy[3]);

        ReachedBtn2.SetActive(_onLinePrizzeSys.SpecialActionData.CumulativeTime >=
                              _onLinePrizzeSys.SpecialActionData.maxTime);

        // IsSpecialOpen is already true here because of the early return. This branch picks
        // between the 3D role model and the item view.
        if (_onLinePrizzeSys.SpecialActionData.IsRole && _onLinePrizzeSys.SpecialActionData.IsSpecialOpen)
        {
            ItemView.SetActive(false);
            ModelView.SetActive(true);
            ModelName.text = GText.Get(_onLinePrizzeSys.SpecialActionData.GetWarriorName);
            ModelName.color = GColor.GetColorLv(_onLinePrizzeSys.SpecialActionData.SignInItem.ColorLv);
        }
        else
        {
            ItemView.SetActive(true);
            ModelView.SetActive(false);

            ItemFrame.sprite = GFunction.GetColorLvIcon(_onLinePrizzeSys.SpecialActionData.SignInItem.ColorLv);
            ItemImg.sprite = GFunction.GetItemIcon(_onLinePrizzeSys.SpecialActionData.SignInItem.ID);
            ItemText.text = GText.Get(_onLinePrizzeSys.SpecialActionData.SignInItem.Name);
            ItemText.color = GColor.GetColorLv(_onLinePrizzeSys.SpecialActionData.SignInItem.ColorLv);
            ItemNum.text = _onLinePrizzeSys.SpecialActionData.Amount;
        }

        // The receive button has three looks. In CanReceive the glow plays only when neither the
        // P02 nor the P01 page is open.
        switch (_onLinePrizzeSys.SpecialReceiveState)
        {
            case OnLinePrizzeSys.SpecialState.NotReceive:
                SpecialReceive.SetActive(false);
                Special_Effect.Hide();
                break;
            case OnLinePrizzeSys.SpecialState.CanReceive:
                SpecialReceive.SetActive(true);
                SpecialReceive.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
                SpecialReceive.GetComponent<Button>().enabled = true;
                SpecialReceiveText.text = GText.Get(20006);
                if (!gameObject.transform.Find("P02").gameObject.activeSelf && !gameObject.transform.Find("P01").gameObject.activeSelf)
                    Special_Effect.Play();
                break;
            case OnLinePrizzeSys.SpecialState.IsReceived:
                SpecialReceive.SetActive(true);
                SpecialReceive.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                SpecialReceive.GetComponent<Button>().enabled = false;
                SpecialReceiveText.text = GText.Get(220036);
                SpecialReceiveText.color = GColor.Game_Color_94;
                SpecialReceiveText.GetComponent<Outline>().effectColor = GColor.Game_Color_3;
                Special_Effect.Hide();
                break;
        }
    }

    //特殊事件时间计时器
    public void ShowCulumutiveTime()
    {
        // CumulativeTime is in seconds. For example, 3725 gives 3725/3600 = 1, (3725/60)%60 =
        // 62%60 = 2 and 3725%60 = 5, shown as "01 : 02 : 05". Hours do not wrap, so 90000 shows
        // "25 : 00 : 00".
        hour = _onLinePrizzeSys.SpecialActionData.CumulativeTime / 3600;
        min = (_onLinePrizzeSys.SpecialActionData.CumulativeTime / 60) % 60;
        sec = _onLinePrizzeSys.SpecialActionData.CumulativeTime % 60;
        SpecialCondition2.text = string.Format("{0:00} : {1:00} : {2:00}", hour, min, sec);
    }

    /// <summary>
    /// Scratch values used only by ShowCulumutiveTime.
    /// </summary>
    private uint hour;
    private uint min;
    private uint sec;

    private CharacterController characterController;
    private Animator ModelAnimator;
    Appearance wap;
    private Animator WarriorAnimator;
    sSimpleAppearanceData sSimpleAp;
    //创建模型
    IEnumerator CreateModel()
    {
        // Builds a fixed model into Mask/T02 through render slot 0. CreateModelFinish is called
        // when it has loaded.
        Appearance ap = new Appearance(0, 50001, Singleton<GData>.Inst.GetSimpleAppearanceData(11003));
        yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(0, transform.Find("Mask/T02"), ap, CreateModelFinish));
    }
    void CreateModelFinish(int i, GameObject obj)
    {
        // Sets the model's scale, position and a 180° turn about Y, hides the parent RawImage, and
        // stores the Animator for later refreshes and taps.
        obj.transform.localScale = Vector3.one * 140f;
        obj.transform.localPosition = new Vector3(-28, -50, -50);
        obj.transform.localRotation = Quaternion.Euler(Vector3.up * 180);

        RawImage rawImage = obj.transform.parent.GetComponent<RawImage>();
        if (rawImage)
        {
            rawImage.enabled = false;
        }

        ModelController modelCtrl = obj.GetComponent<ModelController>();
        if (modelCtrl != null)
        {
            ModelAnimator = modelCtrl.animator;
            GFunction.PlayAnimator(ModelAnimator, _onLinePrizzeSys.ModelAniType);
        }
    }
    IEnumerator CreateWarriorModel()
    {
        // GetRoleModelInfo[1] selects the appearance data and GetRoleModelInfo[0] is passed to
        // Appearance. The model renders through slot 3, which PlayWarriorAni also targets.
        sSimpleAp = Singleton<GData>.Inst.GetSimpleAppearanceData(_onLinePrizzeSys.SpecialActionData.GetRoleModelInfo[1]);
        wap = new Appearance(0, _onLinePrizzeSys.SpecialActionData.GetRoleModelInfo[0], sSimpleAp);

        yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(3, ModelView.transform.Find("T_Model"), wap, LoadEnd));
    }
    void LoadEnd(int i, GameObject obj)
    {
        // Places the warrior like CreateModelFinish does but stores no Animator. The warrior's
        // animation goes through RenderTextureManager.PlayAni on slot 3.
        obj.transform.localPosition = new Vector3(0, -135f, -100); ;
        obj.transform.localScale = Vector3.one * 90f;
        obj.transform.localRotation = Quaternion.Euler(Vector3.up * 180);

        RawImage rawImage = obj.transform.parent.GetComponent<RawImage>();
        if (rawImage)
        {
            rawImage.enabled = false;
        }

        ModelController modelCtrl = obj.GetComponent<ModelController>();

    }
    /// <summary>
    /// 设置模型界面
    /// </summary>
    private void SetVisibleObjectToChild(GameObject root, GameObject target)
    {
        // Deactivates every existing child of root, then moves target under root at its local
        // origin. Target is moved after the loop, so the loop does not deactivate it.
        for (int i = 0; i < root.transform.childCount; i++)
        {
            GameObject child = root.transform.GetChild(i).gameObject;
            child.SetActive(false);
        }
        target.transform.parent = root.transform;
        target.transform.localPosition = Vector3.zero;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A tap on the object named "Mask" replays the model's animation. Once the draw is
        // finished it plays ModelAniType; before that it plays Victory.
        if (eventData.rawPointerPress.name == "Mask")
        {
            if (_onLinePrizzeSys.IsFiveCardDrawFinish)
            {
                GFunction.PlayAnimator(ModelAnimator, _onLinePrizzeSys.ModelAniType);
            }
            else
            {
                GFunction.PlayAnimator(ModelAnimator, EPlayAniType.Victory);
            }
        }
    }

    private void CloseUI()
    {
        // Returns to the previous page through UGUIManager.
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    private void CloseSpecialUI()
    {
        // Restores the receive glow only when the reward is still receivable, matching
        // ShowSpecialActView.
        Page2.SetActive(false);
        Warrior_Effect.Hide();
        if (_onLinePrizzeSys.SpecialReceiveState == OnLinePrizzeSys.SpecialState.CanReceive)
            Special_Effect.Play();
        else
            Special_Effect.Hide();
    }

    public void UpdateGetRewardCountDown(byte cardIndex)
    {
        // Subtracts the server time from GetRewardTime and shows only the Minutes and Seconds
        // parts. For example, 1 h 2 min 5 s shows "02:05". cardIndex indexes both mRewardBoard and
        // RewardBoardData.
        mRewardBoard[cardIndex].Time.text =
            string.Format("{0:00}:{1:00}",
                (_onLinePrizzeSys.RewardBoardData[cardIndex].GetRewardTime - Singleton<GData>.Inst.ServerDateTime).Minutes.ToString("00"),
                (_onLinePrizzeSys.RewardBoardData[cardIndex].GetRewardTime - Singleton<GData>.Inst.ServerDateTime).Seconds.ToString("00"));
    }
    /// <summary>
    /// Uses sSimpleAp, which is set by CreateWarriorModel.
    /// </summary>
    public void PlayWarriorAni()
    {
        MonoSingleton<MultimediaSys>.Inst.PlayRandTalking(sSimpleAp);
        RenderTextureManager.PlayAni(3, EPlayAniType.Victory);
    }
    /// <summary>
    /// Filled in from serialized data. As a struct it is copied when passed to a method, but the
    /// Unity objects it refers to are shared, so SetActive calls on a copy still act on the real
    /// objects.
    /// </summary>
    [Serializable]
    private struct sRewardBoard
    {
        public GameObject Self;
        public GameObject RewardInfo;
        public GameObject GetNon;
        public GameObject GetBonus;
        public GameObject[] TimeObj;
        public Button Btn;

        public Text Title;
        public Text Time;
        public RawImage BoardImg;

        public Animator CardAni;

        //奖励Icon组
        public sItemIcon[] PrizeIconAy;
        public EffectData ShowEffect;
    }
}
