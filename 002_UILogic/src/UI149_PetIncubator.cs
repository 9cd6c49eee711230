/*
 * Drives the pet incubator panel: a top bar with currency readouts and navigation, a scrollable
 * help panel, and one cell per incubator slot. Showing the panel runs Init on all three parts, and
 * Update then refreshes the currency text and every cell each frame. Each cell reads its slot from
 * PetSys and chooses closed, empty, hatching or finished from the slot count and the egg checks.
 * PetSys dirty flags link the parts: a cell sets its flag when its slot changes or its timer runs
 * out, and sMind redraws only flagged cells. Button presses send price queries or pet service
 * messages, and the resulting redraw comes back through those flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI149_PetIncubator : BaseUGUI
{
    [SerializeField] private sTop mTop;
    [SerializeField] private sHint mHint;
    [SerializeField] private sMind mMind;

    public UI149_PetIncubator()
    {
    }

    /// <summary>
    /// Runs every frame while the panel is active, so the money text and the hatch countdowns stay
    /// live without any event from the server.
    /// </summary>
    void Update()
    {
        mTop.Update();
        mMind.Update();
    }

    /// <summary>
    /// The top bar is set up before the cells and the help panel. mMind.Init sends the incubator
    /// count request, so the slot layout is refreshed each time the panel opens.
    /// </summary>
    private void Init()
    {
        mTop.Init();
        mMind.Init();
        mHint.Init();
    }

    public void ShowHint()
    {
        mHint.Show();
    }

    /// <summary>
    /// Only the show transition rebuilds the panel. Hiding it does nothing, so listeners and cell
    /// states stay as they were until the next show.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            Init();
        }
    }

    public override string ResName
    {
        get
        {
            return "UI149";
        }
    }

    [Serializable]
    public class sTop
    {
        [SerializeField] private Button mBtnClose;
        [SerializeField] private Button mBtnBack;
        [SerializeField] private Button mBtnHint;
        [SerializeField] private Text mTxtCost1;
        [SerializeField] private Text mTxtCost2;

        public sTop()
        {
        }

        /// <summary>
        /// Listeners are cleared before they are added because Init runs on every show. Without the
        /// clear, each reopen would stack another handler and one click would fire several times.
        /// </summary>
        public void Init()
        {
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(OnUIClose);
            mBtnBack.onClick.RemoveAllListeners();
            mBtnBack.onClick.AddListener(BackToLastUI);
            mBtnHint.onClick.RemoveAllListeners();
            mBtnHint.onClick.AddListener(ShowHint);
            Update();
        }

        /// <summary>
        /// The nested class has no reference to its outer panel, so it reaches the hint panel
        /// through the instance that PetSys exposes.
        /// </summary>
        private void ShowHint()
        {
            Singleton<PetSys>.Inst.PetIncubatorUI.ShowHint();
        }

        /// <summary>
        /// Called once from Init and then every frame from the outer Update, so a currency change
        /// shows up within one frame.
        /// </summary>
        public void Update()
        {
            mTxtCost1.text = Singleton<GPlayerData>.Inst.FakeMoney.ToString();
            mTxtCost2.text = Singleton<GPlayerData>.Inst.GoldMoney.ToString();
        }

        private void OnUIClose()
        {
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        }

        private void BackToLastUI()
        {
            MonoSingleton<UGUIManager>.Inst.LastPage();
        }
    }

    [Serializable]
    public class sHint
    {
        [SerializeField] private GameObject mSelf;
        [SerializeField] private Button mBtnClose;
        [SerializeField] private ScrollRect mScroll;

        public sHint()
        {
        }

        /// <summary>
        /// Starts the help panel hidden, so it only appears when the hint button is pressed.
        /// </summary>
        public void Init()
        {
            mBtnClose.onClick.RemoveAllListeners();
            mBtnClose.onClick.AddListener(OnBtnClose);
            mSelf.SetActive(false);
        }

        public void Show()
        {
            mSelf.SetActive(true);
            // A value of 1 scrolls the help text to its top, so each opening starts at the
            // beginning rather than where it was last left.
            mScroll.verticalNormalizedPosition = 1.0f;
        }

        private void OnBtnClose()
        {
            mSelf.SetActive(false);
        }
    }

    [Serializable]
    public class sCell
    {
        [SerializeField] private GameObject mSpotLight;
        [SerializeField] private Text mTxtTitle;
        [SerializeField] private Image mImgTitle;
        [SerializeField] private Image mImgModelBaseR;
        [SerializeField] private Image mImgModelBaseL;
        [SerializeField] private GameObject mTag;
        [SerializeField] private Text mTxtTag;
        [SerializeField] private Button mBtnOpenBag;
        [SerializeField] private Button mBtnRight;
        [SerializeField] private Text mBtnTxtRight;
        [SerializeField] private Button mBtnLeft;
        [SerializeField] private Text mBtnTxtLeft;
        [SerializeField] private GameObject mTimeCount;
        [SerializeField] private Text mTxtTime;
        [SerializeField] private Button mBtnLock;
        [SerializeField] private RawImage mEgg;
        [SerializeField] private Byte mIndex;

        /// <summary>
        /// Set only by Close, Empty, Start and End. It decides what the left, right and bag buttons
        /// do, and whether Update runs the countdown.
        /// </summary>
        private eState mState;
        private enum eState : int
        {
            CLOSE = 0,
            Empty = 1,
            Start = 2,
            End = 3,
        }

        public sCell()
        {
        }

        public void Init()
        {
            mBtnRight.onClick.RemoveAllListeners();
            mBtnRight.onClick.AddListener(OnBtnRight);
            mBtnLeft.onClick.RemoveAllListeners();
            mBtnLeft.onClick.AddListener(OnBtnLeft);
            mBtnLock.onClick.RemoveAllListeners();
            mBtnLock.onClick.AddListener(OnBtnLock);
            mBtnOpenBag.onClick.RemoveAllListeners();
            mBtnOpenBag.onClick.AddListener(OnBtnOpenBag);
        }

        /// <summary>
        /// Chooses the slot's look. For example, with IncubatorCount 2, cells with index 2 or 3
        /// close, while cells 0 and 1 are drawn as empty first and then switch to hatching or
        /// finished if PetSys reports an egg for that index.
        /// </summary>
        public void ChangeState()
        {
            if (mIndex >= Singleton<PetSys>.Inst.IncubatorCount)
            {
                Close();
                return;
            }
            // Empty is drawn first as a baseline. Start and End only overwrite some widgets, and
            // they rely on it for the spotlight, colours and lock button, and for a fallback look
            // if they bail out.
            Empty();

            if (Singleton<PetSys>.Inst.CheckIncubateEgg(mIndex))
            {
                Start();
            }
            else if (Singleton<PetSys>.Inst.CheckIncubateEggEnd(mIndex))
            {
                End();
            }
        }

        /// <summary>
        /// A locked slot shows only the lock button and grey colours. Its dirty flag is cleared so
        /// the slot is not redrawn until something marks it again.
        /// </summary>
        private void Close()
        {
            mState = eState.CLOSE;
            mSpotLight.SetActive(false);
            mTxtTitle.text = string.Empty;
            mImgTitle.color = Singleton<PetSys>.Inst.COLOR_CLOSE;
            mImgModelBaseR.color = Singleton<PetSys>.Inst.COLOR_CLOSE;
            mImgModelBaseL.color = Singleton<PetSys>.Inst.COLOR_CLOSE;
            mTag.SetActive(false);
            mTimeCount.SetActive(false);
            mBtnLock.gameObject.SetActive(true);
            mBtnLeft.image.color = Singleton<PetSys>.Inst.COLOR_CLOSE;
            mBtnRight.image.color = Singleton<PetSys>.Inst.COLOR_CLOSE;
            mBtnRight.interactable = true;
            mBtnTxtRight.color = Singleton<PetSys>.Inst.COLOR_BTN_LB_DISABLE;
            mBtnTxtLeft.color = Singleton<PetSys>.Inst.COLOR_BTN_LB_DISABLE;
            mEgg.gameObject.SetActive(false);
            Singleton<PetSys>.Inst.MarkIncubatorDirty(mIndex, false);
        }

        private void Empty()
        {
            mState = eState.Empty;
            mSpotLight.SetActive(true);
            mTxtTitle.text = GText.Get(370962);
            mImgTitle.color = Color.white;
            mImgModelBaseR.color = Color.white;
            mImgModelBaseL.color = Color.white;
            mTag.SetActive(false);
            mTimeCount.SetActive(false);
            mBtnLock.gameObject.SetActive(false);
            mBtnLeft.image.color = Color.white;
            mBtnRight.image.color = Color.white;
            // Nothing can be dropped from an empty slot, so the right button stays off until Start
            // or End turns it on again.
            mBtnRight.interactable = false;
            mBtnTxtRight.color = Singleton<PetSys>.Inst.COLOR_BTN_LB_ENABLE;
            mBtnTxtLeft.color = Singleton<PetSys>.Inst.COLOR_BTN_LB_ENABLE;
            mBtnTxtLeft.text = GText.Get(370830);
            mEgg.gameObject.SetActive(false);
            Singleton<PetSys>.Inst.MarkIncubatorDirty(mIndex, false);
        }

        /// <summary>
        /// Runs after Empty, so it only has to change the widgets that differ while an egg is
        /// hatching.
        /// </summary>
        private void Start()
        {
            sPetIncubator incubator = Singleton<PetSys>.Inst.GetIncubator(mIndex);
            // An id of 0 or an unknown item type returns before mState changes, so the cell stays
            // in the Empty state that ChangeState has just drawn.
            if (incubator.mID == 0)
            {
                return;
            }
            if (Singleton<GData>.Inst.CheckItemType(incubator.mID) == false)
            {
                return;
            }
            mState = eState.Start;
            sItemType item = Singleton<GData>.Inst.GetItemType(incubator.mID);
            // 1. Egg 이름.
            mTxtTitle.text = GText.Get(item.Name);
            // 2. Tag - 몇시간 남았는지. "얼마나 남았는지" 알려주는 Tag 오브젝트
            mTag.SetActive(true);
            mTxtTag.text = GText.Get(370827);
            mTxtTag.color = Singleton<PetSys>.Inst.COLOR_TAG_UNDONE;
            // 3. Timers
            mTimeCount.SetActive(true);
            // 4. Buttons
            mBtnTxtRight.color = Singleton<PetSys>.Inst.COLOR_BTN_LB_ENABLE;
            mBtnRight.interactable = true;
            mBtnTxtLeft.color = Singleton<PetSys>.Inst.COLOR_BTN_LB_ENABLE;
            mBtnTxtLeft.text = GText.Get(370830);
            // 5. Dirty Mark
            Singleton<PetSys>.Inst.MarkIncubatorDirty(mIndex, true);
            TextureManager.Load("T_066", mEgg, true);
        }

        /// <summary>
        /// Same checks as Start, but it shows the finished tag and a zeroed timer. Update skips
        /// this state, so the timer text stays fixed.
        /// </summary>
        private void End()
        {
            sPetIncubator incubator = Singleton<PetSys>.Inst.GetIncubator(mIndex);
            if (incubator.mID == 0)
            {
                return;
            }
            if (Singleton<GData>.Inst.CheckItemType(incubator.mID) == false)
            {
                return;
            }
            mState = eState.End;
            sItemType item = Singleton<GData>.Inst.GetItemType(incubator.mID);
            // 1. Egg 이름.
            mTxtTitle.text = GText.Get(item.Name);
            // 2. Tag - 완료 표시
            mTag.SetActive(true);
            mTxtTag.text = GText.Get(370828);
            mTxtTag.color = Singleton<PetSys>.Inst.COLOR_TAG_DONE;
            // 3. Timers
            mTimeCount.SetActive(true);
            // Written once because Update stops refreshing the timer outside the Start state.
            mTxtTime.text = "00:00:00";
            // 4. Dirty Mark
            Singleton<PetSys>.Inst.MarkIncubatorDirty(mIndex, true);
            TextureManager.Load("T_067", mEgg, true);
            // 5. Buttons
            mBtnTxtRight.color = Singleton<PetSys>.Inst.COLOR_BTN_LB_ENABLE;
            mBtnRight.interactable = true;
            mBtnTxtLeft.color = Singleton<PetSys>.Inst.COLOR_BTN_LB_ENABLE;
            mBtnTxtLeft.text = GText.Get(370829);
        }

        /// <summary>
        /// Counts down only in the Start state. Once server time passes the stored end time, the
        /// cell marks itself dirty, and on the next sMind.Update ChangeState runs again so the slot
        /// can move to finished.
        /// </summary>
        public void Update()
        {
            // 부화 중이 아니라면 패스
            if (mState != eState.Start)
            {
                return;
            }
            sPetIncubator incubator = Singleton<PetSys>.Inst.GetIncubator(mIndex);
            // The slot stores its end time in Delphi date form, so it is converted before it is
            // compared with the server clock.
            DateTime time = GFunction.DelphiTimeToDateTime(incubator.mTime);
            mTxtTime.text = GFunction.DateTimeToString(Singleton<GData>.Inst.ServerDateTime, time);
            // 부화 완료 여부 체크
            if (DateTime.Compare(Singleton<GData>.Inst.ServerDateTime, time) > 0)
            {
                Singleton<PetSys>.Inst.MarkIncubatorDirty(mIndex, true);
            }
        }

        /// <summary>
        /// The bag opens filtered to pet eggs, and only from an empty slot, because hatching and
        /// finished slots have nothing to place.
        /// </summary>
        private void OnBtnOpenBag()
        {
            // 가방 페이지 열기
            // 알을 가지고 있어야할 수 있으므로 인큐베이터에 놓을 수 있는 부화기 종류들만 가방으로 전달
            if (mState == eState.Empty)
            {
                Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.BagPetEgg);
            }
        }

        /// <summary>
        /// Pressing the lock asks the server for the price of a new slot. The purchase itself is
        /// only offered in CostQueryCallBack after the price comes back.
        /// </summary>
        private void OnBtnLock()
        {
            Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PetIncubator, CostQueryCallBack, false, 0);
        }

        /// <summary>
        /// While hatching, the left button queries the price of an instant hatch for this slot.
        /// When finished, it claims the pet directly. It does nothing for empty or closed slots.
        /// </summary>
        private void OnBtnLeft()
        {
            switch (mState)
            {
                case eState.Start:
                    Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PetBornNow, CostQueryCallBack, true, mIndex);
                    break;
                case eState.End:
                    SendMsgGetPet();
                    break;
            }
        }

        /// <summary>
        /// In both the hatching and finished states, the right button asks for confirmation before
        /// SendMsgDropPet is sent. Other states ignore it.
        /// </summary>
        private void OnBtnRight()
        {
            switch (mState)
            {
                case eState.Start:
                case eState.End:
                    Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(370946), GText.Get(370947), null, 0, null, 0, string.Empty, SendMsgDropPet, 0, string.Empty, TextAnchor.MiddleCenter);
                    break;
            }
        }

        /// <summary>
        /// Turns each returned query id into a confirmation box showing its next price. Confirming
        /// the box calls the matching SendMsg method, so nothing is spent until the player agrees.
        /// </summary>
        private void CostQueryCallBack(bool isSuccess, EUISell[] ids)
        {
            if (!isSuccess)
            {
                return;
            }

            uint cost = 0;
            string msg = string.Empty;
            for (int i = 0, iend = ids.Length; i < iend; i++)
            {
                switch (ids[i])
                {
                    case EUISell.PetBornNow:
                        cost = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.PetBornNow);
                        msg = string.Format(GText.Get(370833), cost);
                        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(370832), msg, null, 0, null, 0, string.Empty, SendMsgGetPetNow, 0, string.Empty, TextAnchor.MiddleCenter);
                        // Only the first PetBornNow entry shows a box and ends the loop, while a
                        // PetIncubator entry shows its box and lets the loop go on.
                        return;
                    case EUISell.PetIncubator:
                        cost = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.PetIncubator);
                        msg = string.Format(GText.Get(370835), cost);
                        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(370834), msg, null, 0, null, 0, string.Empty, SendMsgBuySlot, 0, string.Empty, TextAnchor.MiddleCenter);
                        break;
                }
            }
        }

        /// <summary>
        /// After a slot purchase, the incubator count is requested again so that
        /// PetSys.RoleCountCallback receives the new count. Other consume ids are ignored here.
        /// </summary>
        private void BuySlotCallback(bool success, EUISell id)
        {
            if (id != EUISell.PetIncubator)
            {
                return;
            }
            Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(GUtil.ToUshort(ERoleCount.PetIncubatorCount), Singleton<PetSys>.Inst.RoleCountCallback);
        }

        /// <summary>
        /// SendBufToTemp is called before the consume request so that the request carries
        /// TPacket.TempBuf. A success comes back through BuySlotCallback.
        /// </summary>
        private void SendMsgBuySlot(GameObject obj, Int32 tagIndex)
        {
            TPacket.SendBufToTemp();
            Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PetIncubator, TPacket.TempBuf, BuySlotCallback, 0);
        }

        private void SendMsgGetPetNow(GameObject obj, Int32 tagIndex)
        {
            TPacket.SendBufToTemp();
            Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PetBornNow, TPacket.TempBuf, null, mIndex);
        }

        /// <summary>
        /// Pushes the slot index and then a command byte of 1. SendMsgDropPet builds the same
        /// message with 2, and the command byte is the only difference between the two.
        /// </summary>
        private void SendMsgGetPet()
        {
            TPacket.PushByte(mIndex);
            TPacket.PushByte(1);
            GSocket.SendMsg((byte)EGameSvr.PetService, (ushort)EMsgPetService.PetIncubatorCommand);
        }

        /// <summary>
        /// Sent only after the drop confirmation box is accepted. The GameObject and index
        /// arguments are not used, so the slot sent is always this cell's own mIndex.
        /// </summary>
        private void SendMsgDropPet(GameObject obj, Int32 idx)
        {
            TPacket.PushByte(mIndex);
            TPacket.PushByte(2);
            GSocket.SendMsg((byte)EGameSvr.PetService, (ushort)EMsgPetService.PetIncubatorCommand);
        }
    }

    [Serializable]
    public class sMind
    {
        /// <summary>
        /// Each cell is refreshed by its position in this array, but it queries PetSys with its own
        /// serialized mIndex. The two values have to match for a dirty slot to redraw the right
        /// cell.
        /// </summary>
        [SerializeField] private sCell[] mCell;

        public sMind()
        {
        }

        /// <summary>
        /// Hooks up every cell's buttons and then requests the incubator count. No cell state is
        /// drawn here; each cell is drawn once PetSys marks its slot dirty.
        /// </summary>
        public void Init()
        {
            for (Byte index = 0; index < mCell.Length; index++)
            {
                mCell[index].Init();
            }
            // 2. 부화기 개수 요청
            Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(GUtil.ToUshort(ERoleCount.PetIncubatorCount), Singleton<PetSys>.Inst.RoleCountCallback);
        }

        /// <summary>
        /// Redraws flagged cells first and then runs their countdown, so a cell that has just
        /// switched into Start counts down in the same frame.
        /// </summary>
        public void Update()
        {
            for (Byte index = 0; index < mCell.Length; index++)
            {
                if (Singleton<PetSys>.Inst.CheckIncubatorDirty(index))
                {
                    mCell[index].ChangeState();
                    // Cleared after ChangeState because Start and End set the flag again while
                    // drawing. Without this clear, those cells would be redrawn every frame.
                    Singleton<PetSys>.Inst.MarkIncubatorDirty(index, false);
                }
                mCell[index].Update();
            }
        }
    }

    private enum eState : byte
    {
        NeedBuy = 0,
        Empty = 1,
        Start = 2,
        End = 3,
    }
}
