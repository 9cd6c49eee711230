/*
 * Runs a mission panel with day, week and month tabs and four reward boxes. When the panel is
 * shown, DailyEventSys.Initial is given the parameterless ShowDailyEvent as its callback. That
 * overload opens the Day tab and shows the Week or Month tab buttons only when those lists have
 * missions. Each tab switch resizes the infinite scroll list to the tab's mission count and
 * refreshes the activity text, progress bar and boxes. ClickBox stores the chosen box as
 * DailyEventSys.TargetPrize, and the later claim, preview and purchase steps all read it from
 * there. The cached Prizes and ActiveAmount tie the refresh path to the click handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI109_DailyEvent : BaseUGUI
{
    [SerializeField]
    InfiniteScrollSys mEventScrollSys;
    [SerializeField]
    Text mActiveAmount;
    [SerializeField]
    Slider mProgress;
    [SerializeField]
    UIBox[] mBox;
    [SerializeField]
    Text[] TextContent;

    void InitialUI()
    {
        mEventScrollSys.Init();

        // The loop assumes mBox has at least four entries. The struct's effect field can be set
        // here because an array element is modified in place, not copied.
        for (int i = 0; i < 4; ++i)
            mBox[i].InitEffect();
    }

    void ShowDailyEvent()
    {
        ShowDailyEvent(DailyEventSys.MissionType.Day);

        // Button 1 is the Week tab and button 2 the Month tab. The length checks skip button
        // groups with fewer buttons.
        if (null != m_TabGroupManager && (m_TabGroupManager.m_ButtonGroup.BtnColorManagerAy.Length > 1))
            m_TabGroupManager.m_ButtonGroup.BtnColorManagerAy[1].BtnColorControl.gameObject.SetActive(Singleton<DailyEventSys>.Inst.WeekMissionList.Count > 0);

        if (null != m_TabGroupManager && (m_TabGroupManager.m_ButtonGroup.BtnColorManagerAy.Length > 2))
            m_TabGroupManager.m_ButtonGroup.BtnColorManagerAy[2].BtnColorControl.gameObject.SetActive(Singleton<DailyEventSys>.Inst.MonthMissionList.Count > 0);
    }

    void ShowDailyEvent(DailyEventSys.MissionType EventType)
    {
        m_ShowTab = EventType;
        // The enum value is cast straight to a tab button index.
        m_TabGroupManager.OnTabBtnClickEvent((int)m_ShowTab);

        if (m_ShowTab == DailyEventSys.MissionType.Week)
            mEventScrollSys.CommonExpand(Singleton<DailyEventSys>.Inst.WeekMissionList.Count);
        else if (m_ShowTab == DailyEventSys.MissionType.Month)
            mEventScrollSys.CommonExpand(Singleton<DailyEventSys>.Inst.MonthMissionList.Count);
        else
            mEventScrollSys.CommonExpand(Singleton<DailyEventSys>.Inst.DayMissionList.Count);

        // Scrolling back to the first item before RefreshData means each tab starts at the top.
        mEventScrollSys.MoveToSomeOneForOneUnit(0);
        mEventScrollSys.RefreshData();

        // This cached total is what UpdatePrizeBox and ClickBox compare against each box's
        // ActiveLimit.
        ActiveAmount = Singleton<DailyEventSys>.Inst.ActiveAmount;
        RefreshActiveAmount(ActiveAmount);

        UpdatePrizeBox();
    }

    void RefreshActiveAmount(ushort num)
    {
        mActiveAmount.text = string.Format(GText.Get(110074), num);

        // The bar shows activity above BeforeValue on a 100-point scale. For example, num 150 with
        // BeforeValue 100 gives 0.5.
        mProgress.value = (num - Singleton<DailyEventSys>.Inst.BeforeValue) / 100f;
    }

    void ShowBox()
    {
        DailyEventSys.RewardBox Target = Singleton<DailyEventSys>.Inst.TargetPrize;

        if (null == Target)
            return;

        // The title text id is offset by the box ID. The price button and its OpenBox callback
        // appear only when the VIP level is high enough and the box is still unopened. Otherwise
        // the preview shows text 110096 and has no callback.
        if (Singleton<GPlayerData>.Inst.VipLv >= Target.VIPLevel && !Target.isOpen)
            Singleton<RewardBoxSys>.Inst.OpenRewardBox(GText.Get((uint)(110027 + Target.ID)), string.Format(GText.Get(110095), Target.ActiveLimit), string.Format(GText.Get(21287), Target.Price), OpenBox);
        else
            Singleton<RewardBoxSys>.Inst.OpenRewardBox(GText.Get((uint)(110027 + Target.ID)), string.Format(GText.Get(110095), Target.ActiveLimit), GText.Get(110096));
    }

    void OpenBox()//Only can buy, without choicing
    {
        // FindIndex matches by reference. A box after the first can only be bought once the box
        // before it is open; for example, target index 2 with Prizes[1] unopened shows message
        // 110092.
        int num = System.Array.FindIndex(Prizes, x => x == Singleton<DailyEventSys>.Inst.TargetPrize);

        if (num > 0 && !Prizes[num - 1].isOpen)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.PromptMessage, GText.Get(110092));
            return;
        }

        // HidePopup skips the confirmation box and buys at once.
        if (Singleton<DailyEventSys>.Inst.HidePopup)
            BuyBox();
        else
            ShowPromptMessage();
    }

    public void SuccessOpenBox()
    {
        UpdatePrizeBox();
    }

    DailyEventSys.RewardBox[] Prizes = new DailyEventSys.RewardBox[4];

    void UpdatePrizeBox()
    {
        // Prizes now refers to the system's array, so ClickBox indexes the same boxes that were
        // just drawn.
        Prizes = Singleton<DailyEventSys>.Inst.DailyEventPrize;
        for (int i = 0; i < 4; ++i)
        {
            mBox[i].SetActiveAmount(Prizes[i].ActiveLimit);
            // An opened box stays Open whatever the activity. An unopened one is Openable when
            // ActiveAmount has reached its limit, and Close otherwise.
            if (Prizes[i].isOpen)
                mBox[i].SetStatus(BoxStatus.Open);
            else
                if (ActiveAmount >= Prizes[i].ActiveLimit)
                mBox[i].SetStatus(BoxStatus.Openable);
            else
                mBox[i].SetStatus(BoxStatus.Close);
        }
    }

    void BuyBox()
    {
        // When gold is short, the preview closes before the gold hint appears.
        if (Singleton<GPlayerData>.Inst.FakeAndGoldMoney < Singleton<DailyEventSys>.Inst.TargetPrize.Price)
        {
            Singleton<RewardBoxSys>.Inst.CloseBox();
            GFunction.NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_1);
            return;
        }
        else        //購買
        {
            Singleton<UIConsumeSys>.Inst.Send_UIConsume(Singleton<DailyEventSys>.Inst.TargetPrize.ConsumeID, delegate (bool success, EUISell id)
            {
                // Only a successful purchase closes the preview and redraws the boxes. On failure
                // the preview stays open.
                if (success)
                {
                    Singleton<RewardBoxSys>.Inst.CloseBox();
                    SuccessOpenBox();
                }
            });
        }
    }

    void CheckToggle(int num)
    {
        // Index 1000 from the prompt box turns HidePopup on, and any other index turns it off.
        Singleton<DailyEventSys>.Inst.HidePopup = num == 1000;
    }

    void ClickBuy(GameObject obj, int index)
    {
        CheckToggle(index);
        BuyBox();
    }

    void ShowPromptMessage()
    {
        DailyEventSys.RewardBox Target = Singleton<DailyEventSys>.Inst.TargetPrize;
        if (null == Target)
            return;

        // ClickBuy is the prompt box's confirm handler, so confirming sets the popup preference
        // and then buys.
        Singleton<GMessage>.Inst.ShowPromptMessageBox(GText.Get((uint)(110027 + Target.ID)), GText.Get(110040), string.Empty,
            null, Target.Price.ToString(), string.Empty, null, 0, null, 0, GText.Get(110094), new OnClickEvent3(ClickBuy), 0, GText.Get(110093));
    }

    //點選獎勵寶箱
    public void ClickBox(int num)
    {
        // num indexes Prizes directly, so it must be between 0 and 3.
        DailyEventSys.RewardBox Target = Prizes[num];

        Singleton<DailyEventSys>.Inst.TargetPrize = Target;
        Singleton<RewardBoxSys>.Inst.SetRewards(Target.Rewards);

        // A box that has reached its limit and is unopened is claimed by server request, with its
        // ID sent as one byte. Any other box opens the preview.
        if (ActiveAmount >= Target.ActiveLimit && !Target.isOpen)
        {
            TPacket.PushByte(Target.ID);
            GSocket.SendMsg((int)Proto_Code.Client_Map, (short)EClientReq.Opt_DailyGift, true);
        }
        else
        {
            ShowBox();
        }
    }

    public void CloseUI()
    {
        // The preview is closed first so that it does not stay on screen after the page changes.
        Singleton<RewardBoxSys>.Inst.CloseBox();
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    ushort ActiveAmount;

    [System.Serializable]
    struct UIBox
    {
        public Image Picture;

        public Animator Shack;

        public Text Label;

        public EffectData Shining;

        public void SetActiveAmount(uint num)
        {
            Label.text = string.Format(GText.Get(110076), num);
        }

        public void SetStatus(BoxStatus status)
        {
            switch (status)
            {
                case BoxStatus.Close:
                    // Close and Open reset the rotation because the Openable animator tilts the
                    // picture. The two states differ only in sprite.
                    Picture.transform.rotation = Quaternion.identity;
                    Picture.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_01439");
                    Shack.enabled = false;
                    Shining.Hide();
                    break;
                case BoxStatus.Open:
                    Picture.transform.rotation = Quaternion.identity;
                    Picture.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_01440");
                    Shack.enabled = false;
                    Shining.Hide();
                    break;
                case BoxStatus.Openable:
                    Picture.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_01439");
                    Shack.enabled = true;
                    Shining.Play();
                    break;
            }
        }

        public void InitEffect()
        {
            // The returned effect is stored so SetStatus can play or hide it, so this must run
            // before SetStatus.
            Shining = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.WindowUI, 31, true, Picture.transform);
        }
    }

    enum BoxStatus
    {
        Close,
        Open,
        Openable,
    }

    public MultiGroupManager m_TabGroupManager;
    DailyEventSys.MissionType m_ShowTab;

    public void OnBtnTabClick(int Click)
    {
        // Clicking the tab that is already shown does nothing.
        if ((int)m_ShowTab != Click)
        {
            m_ShowTab = (DailyEventSys.MissionType)Click;
            ShowDailyEvent(m_ShowTab);
        }
    }

    public void OpenComplexStore()
    {
        Singleton<StoreSys>.Inst.OpenStoreUI(StoreSys.eStoreUI.Merit, StoreSys.eMeritNum.Product, (byte)0);
    }

    protected override void OnLoadComplete()
    {
        // TextContent needs at least six entries.
        TextContent[0].text = GText.Get(110072);
        TextContent[1].text = GText.Get(110073);
        TextContent[2].text = GText.Get(110080);
        TextContent[3].text = GText.Get(110077);
        TextContent[4].text = GText.Get(110078);
        TextContent[5].text = GText.Get(110079);

        InitialUI();
    }

    protected override void OnShow(bool isShow)
    {
        // On hiding, CheckRedDot is called instead of initialising.
        if (isShow)
            Singleton<DailyEventSys>.Inst.Initial(ShowDailyEvent);
        else
            Singleton<DailyEventSys>.Inst.CheckRedDot();
    }

    public override string ResName
    {
        get
        {
            return name;
        }
    }
}
