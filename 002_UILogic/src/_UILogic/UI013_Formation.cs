using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
namespace _UILogic
{
    public partial class UI013_Formation : BaseUGUI
    {
        #region Structure
        /// <summary>
        /// Values run 0 to 3 in this order, and ChangePage casts a page index straight to this
        /// enum, so page 0 is Formation and page 3 is Support.
        /// </summary>
        public enum UIState : int
        {
            Formation = 0, Party, ShowInfo, Support
        }
        /// <summary>
        /// First value passed on open: the 1-based page number (OnShow takes one off).
        /// </summary>
        public enum StatePage : int
        {
            Nomal = 1
        }
        public struct PosMan
        {
            public Text name;
        }
        /// <summary>
        /// Six support slots, indexed 0 to 5 the same way as FormationSys.mSupportBox. Most
        /// handlers act on the slot stored in lastBoxPos, so that field is the shared selection
        /// across the button callbacks.
        /// </summary>
        [Serializable]
        public class WarriotSupport
        {
            /// <summary>
            /// One row of the tie list. WarIdx is the warrior's roster index, and TiesPos is the
            /// tie's index j in the warrior type's Ties array; SetLeftList later tests bit
            /// TiesPos+1 of the computed tie flags.
            /// </summary>
            public struct TiesObj
            {
                public sTiesType Ties;
                public byte WarIdx;
                public byte TiesPos;
            }
            [Serializable]
            public struct WarriorBox
            {
                public UnityEngine.UI.Image HeadImg;
                public UnityEngine.UI.Text Name;
                public UnityEngine.UI.Image BlockImg;
                public UnityEngine.UI.Button Btn;
                public UnityEngine.UI.Image Select;
                public UnityEngine.UI.Image Effect;
                public GameObject IconG;
                public UnityEngine.UI.Text Cost;
            }
            /// <summary>
            /// Rebuilt by getAllTies on every RefleshUI; SetLeftList indexes it by scroll row, so
            /// the count handed to the scroll must be this list's Count.
            /// </summary>
            List<TiesObj> mTiesList;
            UI013_Formation mUI;
            /// <summary>
            /// The component is looked up lazily and cached. The Init callback reads the mUI field
            /// directly, and this works because UI.isMainOpen is read first, which runs this getter
            /// and fills mUI.
            /// </summary>
            public UI013_Formation UI
            {
                get
                {
                    if (mUI == null)
                        mUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EUI.UI013) as UI013_Formation;
                    return mUI;
                }
            }
            [SerializeField]
            public WarriotSupport.WarriorBox[] mWarriorBox = new WarriotSupport.WarriorBox[6];
            /// <summary>
            /// Looping effect handles per slot. RefleshUI returns each one before it may play a new
            /// effect, so effects don't pile up across refreshes.
            /// </summary>
            public EffectData[] WarriorEffect = new EffectData[6];
            public EffectData SuccessEffect;

            [SerializeField]
            public InfiniteScrollSys mScrollSys;
            public UnityEngine.UI.Button ChangWarriorBtn;
            public UnityEngine.UI.Button ChangSupportBtn;
            public TextPic ChangeBtnText;
            public UnityEngine.UI.Text SupportName;
            /// <summary>
            /// When true, Init hides the change-support button and SelectBox shows a fixed tip
            /// instead of the effect values and rank panel.
            /// </summary>
            public bool IsVisableValue;
            public UnityEngine.UI.Text SupportTip;
            public UnityEngine.UI.Text SupportVaule;
            /// <summary>
            /// The highlight image of the previously selected box, so SelectBox can switch it off
            /// before lighting the new one.
            /// </summary>
            UnityEngine.UI.Image mLastSelectImg;
            /// <summary>
            /// Currently selected slot, 0 until a box is chosen. Rank-up, change-support and
            /// warrior selection all read it when they run.
            /// </summary>
            byte lastBoxPos;
            public GameObject SpRankObj;
            public UnityEngine.UI.Text SpWarKindText;
            public UnityEngine.UI.Text RankText;
            public UnityEngine.UI.Button RankUpBtn;
            public UnityEngine.UI.Text RankUpBtnTxt;
            public GameObject[] RankLvObj;
            /// <summary>
            /// 是否获得了升级所需金币
            /// </summary>
            bool mIsGetMoneyFlag;
            /// <summary>
            /// 是否获得了升级所需经验
            /// </summary>
            bool mIsGetExpFlag;
            /// <summary>
            /// 升级所需金币
            /// </summary>
            uint mNeedMoney;
            /// <summary>
            /// 升级所需的经验
            /// </summary>
            uint mNeedExp;
            /// <summary>
            /// Copy of lastBoxPos taken when a request is sent, so the reply handlers play effects
            /// on and update the slot that was sent, even if the selection has moved since.
            /// </summary>
            public byte SendLastBosPos;
            /// <summary>
            /// The warrior index that sat in the slot before a swap request; Rcv_4_65Back resets
            /// that warrior's state unless it is 255.
            /// </summary>
            private byte LastWarriorBoxIdx;
            #region 常量
            /// <summary>
            /// Components are written on a 0-255 scale and the whole Color is divided by 255 to get
            /// Unity's 0-1 range; for example, green 255/255 gives 1.0 and red 92/255 gives about
            /// 0.36.
            /// </summary>
            private Color TIES_GREEN = new Color(92.0f, 255.0f, 113f, 255f) / 255.0f;
            private Color TIES_GRAY = new Color(223.0f, 223.0f, 223f, 255f) / 255.0f;
            /// <summary>
            /// Per-slot unlock thresholds. CheckLv compares slots 0-2 with the player level and
            /// slots 3-5 with the VIP level, and RefleshUI prints the same number in the lock text.
            /// </summary>
            byte[] LIMIT_LV = { 38, 51, 81, 3, 8, 12 };
            #endregion
            /// <summary>
            /// [0] holds the slot-unlock price and [1] the random-change price, filled in the order
            /// of the ids queried in Init.
            /// </summary>
            private uint[] unlockCost = new uint[2];
            /// <summary>
            /// Called each time the Support state is drawn. RemoveAllListeners runs before each
            /// AddListener so repeated calls don't stack duplicate click handlers.
            /// </summary>
            public void Init()
            {
                ChangWarriorBtn.onClick.RemoveAllListeners();
                ChangWarriorBtn.onClick.AddListener(delegate ()
                {
                    ChageWarrior();
                });
                RankUpBtn.onClick.RemoveAllListeners();
                RankUpBtn.onClick.AddListener(delegate ()
                {
                    DoSendUpWarSupRank();
                });

                // When IsVisableValue is true, the change-support button is only hidden; its
                // listeners are left as they were.
                switch (IsVisableValue)
                {
                    case true: ChangSupportBtn.gameObject.SetActive(false); break;
                    case false:
                        ChangSupportBtn.onClick.RemoveAllListeners();
                        ChangSupportBtn.onClick.AddListener(delegate ()
                                    {
                                        ChangSupport();
                                    });
                        break;

                }
                // Prices are queried only in the main-open case, and the slots are redrawn only
                // inside the reply callback, so the boxes show their prices once the query
                // answers.
                if (UI.isMainOpen)
                {
                    EUISell[] ids = { EUISell.WarSupSlotUnlock, EUISell.WarSupSlotRandom };
                    Singleton<UIConsumeSys>.Inst.Send_UIQuery(ids, delegate (bool success, EUISell[] id)
                    {
                        // Index i follows the order of ids in the array: WarSupSlotUnlock fills
                        // unlockCost[0] and WarSupSlotRandom fills unlockCost[1]. The success flag
                        // isn't checked before reading the prices.
                        for (byte i = 0; i < id.Length; i++)
                            unlockCost[i] = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[i]);
                        mUI.mWarriotSupportUI.RefleshUI();
                    }, false);
                }

            }

            /// <summary>
            /// Reopens the role list for the slot that is currently selected.
            /// </summary>
            private void ChageWarrior()
            {
                SelectWarrior(lastBoxPos);
            }
            private void DoSendUpWarSupRank()
            {

                // Rank 3 at level 9 is the cap: a notice is shown and no request is sent.
                if (Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].Rank >= 3 &&
                    Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].Lv == 9)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(68710));
                    return;
                }
                // Both flags are cleared before the two requests go out, so values left from an
                // earlier attempt can't open the confirm box early. The money and exp replies may
                // arrive in either order.
                mIsGetMoneyFlag = false;
                mIsGetExpFlag = false;
                SendMoneyUpdate(lastBoxPos);
                SendExpUpdate(lastBoxPos);
            }
            /// <summary>
            /// 查询升阶需要的金币
            /// </summary>
            public void SendMoneyUpdate(byte pos)
            {
                // At level 9 or above the next step is a rank-up priced by the current rank (0-2);
                // below it, a level-up priced by rank 0-3. For example, rank 1 at level 9 picks
                // WarSupAptUp_Blue, and rank 3 at level 4 picks WarSupLvUp_Gold.
                bool maxLv = Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].Lv >= 9;
                EUISell id;
                if (maxLv) 
                    switch (Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].Rank)
                    {
                        case 0: id = EUISell.WarSupAptUp_Green; break;
                        case 1: id = EUISell.WarSupAptUp_Blue; break;
                        case 2: id = EUISell.WarSupAptUp_Purple; break;
                        default: id = EUISell.None; break;
                    }
                else
                    switch (Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].Rank)
                    {
                        case 0: id = EUISell.WarSupLvUp_Green; break;
                        case 1: id = EUISell.WarSupLvUp_Blue; break;
                        case 2: id = EUISell.WarSupLvUp_Purple; break;
                        case 3: id = EUISell.WarSupLvUp_Gold; break;
                        default: id = EUISell.None; break;
                    }
                // With None (for example rank 3 at level 9), the money flag stays false, so
                // DoCheckUpWarSupRank never opens the dialog for this attempt.
                if (id == EUISell.None)
                    return;
                // The price query carries the slot as an extra argument, and the needed money is
                // read as the next price of the first returned id.
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(id, delegate (bool success, EUISell[] id2)
                {
                    // On a failed query nothing is stored, and the money flag stays false.
                    if (success)
                    {
                        mNeedMoney = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id2[0]);
                        mIsGetMoneyFlag = true;
                        DoCheckUpWarSupRank();
                    }
                }, true, pos);
            }
            /// <summary>
            /// 查询升阶需要的经验(4,68)
            /// </summary>
            public void SendExpUpdate(byte pos)
            {
                // The slot byte is pushed into the shared packet buffer before the send, so it
                // travels with this message; the answer comes back through SetNeedExp.
                TPacket.PushByte(lastBoxPos);
                GSocket.SendMsg((ushort)4, (ushort)68, true);
            }
            /// <summary>
            /// 获取升阶需要的经验(收包函数调)
            /// </summary>
            /// <param name="exp"></param>
            public void SetNeedExp(uint exp)
            {
                // This is the exp half of the pair; the dialog opens only when the money half has
                // also arrived.
                mNeedExp = exp;
                mIsGetExpFlag = true;
                DoCheckUpWarSupRank();
            }
            /// <summary>
            /// Gate for the two async answers: only the call that completes the pair moves on to
            /// the dialog.
            /// </summary>
            private void DoCheckUpWarSupRank()
            {
                if (mIsGetMoneyFlag && mIsGetExpFlag)
                    DoUpWarSupRank();
            }
            /// <summary>
            /// 请求升阶
            /// </summary>
            private void DoUpWarSupRank()
            {
                // Builds a confirm text showing owned and required exp and money. Owned amounts
                // are colored with Game_Color_33 when they fall short; for example, a pool of 500
                // against 800 needed shows 500 in that color.
                string upInfoMsg = string.Empty;//升级弹窗消息文本
                // Both amounts are copied into locals captured by the confirm delegate, so the
                // values sent are the ones the player saw.
                uint j = mNeedMoney;
                uint maxExpPoll = mNeedExp;
                uint expPool = Singleton<GPlayerData>.Inst.ExpPoolValue;
                string expColor = expPool.ToString();//拥有的经验池颜色
                string jinbiColor = Singleton<GPlayerData>.Inst.Money.ToString();//拥有的金币颜色
                if (expPool < maxExpPoll)
                    expColor = GText.ColorText(expColor, GColor.Game_Color_33);
                if (Singleton<GPlayerData>.Inst.Money < j)
                    jinbiColor = GText.ColorText(jinbiColor, GColor.Game_Color_33);

                uint titlestr = 0;
                // Header line and title switch on the same level-9 split as the price choice:
                // rank-up texts at 9 or above, level-up texts below.
                bool maxLv = Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].Lv >= 9;
                if (maxLv)
                {
                    upInfoMsg += GText.Get(21637) + "\n";
                    titlestr = 68707;
                }
                else
                {
                    upInfoMsg += GText.Get(230937) + "\n";
                    titlestr = 230936;
                }                
                // Each line formats the owned amount (colored or not) together with the required
                // amount.
                upInfoMsg += string.Format(GText.Get(68708), expColor, maxExpPoll) + "\n";
                upInfoMsg += string.Format(GText.Get(68709), jinbiColor, j);
                // Only the confirm callback acts; it hands the captured amounts to
                // SendWarSupRankUp, which checks them again.
                Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(titlestr), upInfoMsg, null, MessageBoxSystem.TYPE.DOWRITE,
                 null, MessageBoxSystem.TYPE.DOWRITE, "", delegate (GameObject a, int b)
                 {
                     SendWarSupRankUp(maxExpPoll, j);
                 }, MessageBoxSystem.TYPE.DOWRITE,"", TextAnchor.MiddleCenter);               
            }
            /// <summary>
            /// Below player level 38 the rank panel is hidden and the buttons and texts move to a
            /// compact layout. 38 is also LIMIT_LV[0] and the level checked in ChangePage before
            /// Support can open. SelectBox reads SpRankObj.activeInHierarchy, so this runs before
            /// it.
            /// </summary>
            public void ResetUIPos()
            {
                if (Singleton<GPlayerData>.Inst.Lv < 38)
                {
                    ChangSupportBtn.transform.localPosition = new Vector3(130, -48, 0);
                    ChangWarriorBtn.transform.localPosition = new Vector3(-130, -48, 0);
                    SupportTip.rectTransform.anchoredPosition = new Vector2(-30, 54);
                    SupportVaule.rectTransform.anchoredPosition = new Vector2(-30, 20);
                    SpRankObj.SetActive(false);
                }
                else
                {
                    ChangSupportBtn.transform.localPosition = new Vector3(170, -48, 0);
                    ChangWarriorBtn.transform.localPosition = new Vector3(0, -48, 0);
                    SupportTip.rectTransform.anchoredPosition = new Vector2(-30, 32);
                    SupportVaule.rectTransform.anchoredPosition = new Vector2(-30, 2);
                    SpRankObj.SetActive(true);
                }
            }
            /// <summary>
            /// Full redraw of the support page: the six slot boxes, the change-button label, the
            /// tie list, the selection and the rank button label. Called from Init's price reply
            /// and after a rank-up succeeds.
            /// </summary>
            public void RefleshUI()
            {
                ResetUIPos();
                // Gold readout from FakeMoney, written to the child named "L01" of GoldObj.
                UI.GoldObj.transform.Find("L01").GetComponent<Text>().text = Singleton<GPlayerData>.Inst.FakeMoney.ToString();
                // Each box is first reset to a neutral state (no listener, no highlight, no
                // effect, frame level 0), and then one of three cases draws it.
                for (byte i = 0; i < 6; i++)
                {
                    // Per-iteration copy for the click lambdas. A C# for-loop variable is shared
                    // across iterations, so capturing i would make every box see the final value
                    // 6.
                    byte pos = i;
                    mWarriorBox[i].Btn.onClick.RemoveAllListeners();
                    mWarriorBox[i].BlockImg.sprite = GFunction.GetColorLvIcon(0);
                    mWarriorBox[i].Select.enabled = false;
                    mWarriorBox[i].Effect.enabled = false;
                    mWarriorBox[i].IconG.SetActive(false);
                    MonoSingleton<EffectSys>.Inst.Return(WarriorEffect[i]);
                    // A slot with ID 0 holds no support. CheckLv splits it into purchasable (level
                    // reached) and locked (shows the needed level).
                    if (Singleton<FormationSys>.Inst.mSupportBox[i].ID == 0)
                    {
                        // Level reached but not bought: lock icon, price and a click that opens
                        // BuyBox for this slot.
                        if (CheckLv(i))
                        {
                            //没解锁                            
                            mWarriorBox[i].HeadImg.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk035");
                            mWarriorBox[i].HeadImg.rectTransform.sizeDelta = new Vector2(40f, 47f);
                            mWarriorBox[i].Name.text = GText.Get(21703);
                            mWarriorBox[i].Name.color = GColor.Game_Color_51;
                            mWarriorBox[i].IconG.SetActive(true);
                            mWarriorBox[i].Btn.onClick.AddListener(delegate ()
                            {
                                BuyBox(pos);
                            });
                            // Shows unlockCost[0], which stays 0 until Init's price query has
                            // answered.
                            mWarriorBox[i].Cost.text = unlockCost[0].ToString();
                        }
                        else
                        {
                            //没解锁                            
                            mWarriorBox[i].HeadImg.rectTransform.sizeDelta = new Vector2(64f, 64f);
                            mWarriorBox[i].HeadImg.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_65532");
                            mWarriorBox[i].Name.color = GColor.Game_Color_91;
                            string levelStr = string.Empty;
                            // Slots 1-2 use one level text and slots 3-5 another, matching
                            // CheckLv's player-level and VIP-level split. Slot 0 has no case, so
                            // its text is formatted from an empty string. For example, slot 4
                            // formats LIMIT_LV[4], which is 8.
                            switch (i)
                            {
                                case 1:
                                case 2:
                                    levelStr = GText.Get(20376);
                                    break;
                                case 3:
                                case 4:
                                case 5:
                                    levelStr = GText.Get(20377);
                                    break;
                            }
                            mWarriorBox[i].Name.text = string.Format(levelStr, LIMIT_LV[i]);
                        }                       
                    }
                    else
                    {
                        // A support exists but WarIdx 255 or 0 counts as no warrior assigned: an
                        // empty frame is shown, and clicking opens the role list for this slot.
                        byte manIdx = Singleton<FormationSys>.Inst.mSupportBox[i].WarIdx;
                        byte Id = Singleton<FormationSys>.Inst.mSupportBox[i].ID;
                        if (manIdx == 255 || manIdx == 0)
                        {
                            mWarriorBox[i].HeadImg.rectTransform.sizeDelta = new Vector2(42f, 42f);
                            mWarriorBox[i].HeadImg.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk036");
                            mWarriorBox[i].Btn.onClick.AddListener(delegate ()
                                                               {
                                                                   SelectWarrior(pos);
                                                               });
                            // The support's name is colored by its Rate plus one as a color level,
                            // so Rate 0 uses color level 1.
                            mWarriorBox[i].Name.text = GText.ColorText(GText.Get(Singleton<GData>.Inst.GetWarriorSupportData(Id).Name),
                                   GColor.GetColorLv((byte)(Singleton<GData>.Inst.GetWarriorSupportData(Id).Rate + 1)));
                            mWarriorBox[i].Name.color = GColor.Game_Color_91;
                           
                        }
                        else
                        {
                            // A warrior is assigned: the box shows its icon and a rarity frame
                            // (Rarity + 1), and a click selects the box.
                            sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
                            sWarriorType manType = Singleton<GData>.Inst.GetWarriorData(man.ID);
                            mWarriorBox[i].HeadImg.sprite = GFunction.GetWarriorIcon(man.ID);
                            mWarriorBox[i].BlockImg.sprite = GFunction.GetColorLvIcon((byte)(manType.Rarity + 1));
                            mWarriorBox[i].Btn.onClick.AddListener(delegate ()
                                                               {
                                                                   SelectBox(pos, manIdx);
                                                               });
                            mWarriorBox[i].Name.text = GText.ColorText(GText.Get(Singleton<GData>.Inst.GetWarriorSupportData(Id).Name),
                                    GColor.GetColorLv((byte)(Singleton<GData>.Inst.GetWarriorSupportData(Id).Rate + 1)));
                            mWarriorBox[i].HeadImg.rectTransform.sizeDelta = new Vector2(64f, 64f);
                            mWarriorBox[i].Effect.enabled = true;

                            // Support bonus match: Camp 1 compares WarriorGroup with the warrior's
                            // Nation, Camp 2 with the warrior type ID, and any other Camp never
                            // matches. A match adds the looping effect 55 on the head image.
                            sWarriorSupport WarriSup = Singleton<GData>.Inst.GetWarriorSupportData(Singleton<FormationSys>.Inst.mSupportBox[i].ID);
                            bool flag = false;
                            switch (WarriSup.Camp)
                            {
                                case 1:
                                    flag = WarriSup.WarriorGroup == manType.Nation;
                                    break;
                                case 2:
                                    flag = WarriSup.WarriorGroup == manType.ID;
                                    break;
                            }


                            if (flag)
                                WarriorEffect[i] = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 55,
                                    true, mWarriorBox[i].HeadImg.transform);
                        }
                    }

                }
                // Owning item 6931 switches the button to a different label; otherwise the label
                // shows the random-change price unlockCost[1]. DoChangeSup makes the same check to
                // choose between the item path and the paid path.
                if (Singleton<ItemSys>.Inst.GetBagItemTotalNum(6931) >= 1)
                {
                    ChangeBtnText.text = GText.Get(68727);
                }
                else
                {
                    ChangeBtnText.text = string.Format(GText.Get(21655), unlockCost[1]);
                }

                // The tie list is rebuilt first, so the scroll is sized from the new count, jumped
                // to the first row and refreshed.
                getAllTies();
                mScrollSys.Init();
                mScrollSys.CommonExpand(mTiesList.Count);
                mScrollSys.MoveToSomeOneForOneUnit(0);
                mScrollSys.RefreshData();
                // In the main-open case the selection is redrawn with slot 0's WarIdx; after
                // returning from the role list, with the warrior last picked there. Both calls
                // keep lastBoxPos as the slot.
                if (UI.isMainOpen)
                    SelectBox(lastBoxPos, Singleton<FormationSys>.Inst.mSupportBox[0].WarIdx);
                else
                {
                    //返回更新支援武将UI
                    SelectBox(lastBoxPos, Singleton<WarriorSys>.Inst.mLastRoleListSelect);
                }

                // Button label follows the same level-9 split used for pricing.
                if (Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].Lv >= 9)
                {
                    RankUpBtnTxt.text = GText.Get(21636);
                }
                else
                {
                    RankUpBtnTxt.text = GText.Get(230935);
                }                
            }

            /// <summary>
            /// Each case compares against that slot's LIMIT_LV entry, and any pos above 5 returns
            /// false. For example, with VIP 8 slot 4 passes (8 &gt;= 8), but slot 5 needs 12.
            /// </summary>
            private bool CheckLv(byte pos)
            {
                int lv = Singleton<GPlayerData>.Inst.Lv;
                int vipLv = Singleton<GPlayerData>.Inst.VipLv;
                switch (pos)
                {
                    case 0: return lv >= LIMIT_LV[pos] ? true : false;
                    case 1: return lv >= LIMIT_LV[pos] ? true : false;
                    case 2: return lv >= LIMIT_LV[pos] ? true : false;

                    case 3: return vipLv >= LIMIT_LV[pos] ? true : false;
                    case 4: return vipLv >= LIMIT_LV[pos] ? true : false;
                    case 5: return vipLv >= LIMIT_LV[pos] ? true : false;
                    default: return false;
                }
            }

            /// <summary>
            /// Moves the highlight to slot pos, records it in lastBoxPos, and fills the name,
            /// effect texts and, when the rank panel is visible, the rank details.
            /// </summary>
            public void SelectBox(byte pos, byte warIdx)
            {
                if (mLastSelectImg != null)
                    mLastSelectImg.enabled = false;

                sWarriorSupport WarriSup = Singleton<GData>.Inst.GetWarriorSupportData(Singleton<FormationSys>.Inst.mSupportBox[pos].ID);
                SupportName.text = GText.Get(WarriSup.Name);
                mWarriorBox[pos].Select.enabled = true;
                lastBoxPos = pos;
                mLastSelectImg = mWarriorBox[pos].Select;

                // With IsVisableValue the value line is hidden and a fixed tip takes the tip
                // text's place.
                if (IsVisableValue)
                {
                    SupportTip.text = GText.Get(21754);
                    SupportVaule.gameObject.SetActive(false);
                }
                else
                {
                    SupportVaule.gameObject.SetActive(true);
                    SupportTip.text = getSupportEffectStr(pos);
                    SupportVaule.text = getSupportEffectValueStr(pos);//支援武将属性信息

                    string WarriorClass = string.Empty;
                    // Rank details are written only while SpRankObj is active, which ResetUIPos
                    // ties to player level 38 or above.
                    if (SpRankObj.activeInHierarchy)
                    {
                        switch (WarriSup.Camp)
                        {
                            case 1:
                                WarriorClass = GFunction.GetTwoNationStr((byte)WarriSup.WarriorGroup);
                                SpWarKindText.text = string.Format(GText.Get(69895), WarriorClass);

                                break;
                            case 2:
                                WarriorClass = GText.Get(Singleton<GData>.Inst.GetWarriorData(WarriSup.WarriorGroup).Name);
                                SpWarKindText.text = string.Format(GText.Get(69895), WarriorClass);
                                break;
                            default:
                                SpWarKindText.text = string.Empty;
                                break;
                        }
                        // The kind text turns Game_Color_94 when the assigned warrior's type Group
                        // equals the support's WarriorGroup; otherwise it copies the name's color.
                        sSaveMan manData = Singleton<GPlayerData>.Inst.GetWarrior(Singleton<FormationSys>.Inst.mSupportBox[pos].WarIdx);
                        if (Singleton<GData>.Inst.GetWarriorData(manData.ID).Group == WarriSup.WarriorGroup)
                            SpWarKindText.color = GColor.Game_Color_94;
                        else
                            SpWarKindText.color = SupportName.color;
                        string rank = string.Empty;
                        // Ranks 0-3 map to four texts, and any other rank leaves the text empty.
                        switch (Singleton<FormationSys>.Inst.mSupportBox[pos].Rank)
                        {
                            case 0:
                                rank = GText.Get(68702);
                                break;
                            case 1:
                                rank = GText.Get(68703);
                                break;
                            case 2:
                                rank = GText.Get(68704);
                                break;
                            case 3:
                                rank = GText.Get(68705);
                                break;
                        }
                        // A non-zero level is appended, so rank 1 at level 4 shows the rank-1 text
                        // followed by "+4".
                        if (Singleton<FormationSys>.Inst.mSupportBox[pos].Lv != 0)
                            rank = rank + "+" + Singleton<FormationSys>.Inst.mSupportBox[pos].Lv.ToString();
                        rank = GText.ColorText(rank, GColor.Yellow);
                        RankText.text = string.Format(GText.Get(68701), rank);
                        // All rank markers are hidden, then markers 0 through Rank are shown, so
                        // rank 2 lights three markers; RankLvObj needs at least Rank+1 entries.
                        for (int i = 0; i < RankLvObj.Length; i++)
                        {
                            RankLvObj[i].SetActive(false);
                        }
                        for (int j = 0; j <= Singleton<FormationSys>.Inst.mSupportBox[pos].Rank; j++)
                        {
                            RankLvObj[j].SetActive(true);
                        }
                    }

                }
            }
            /// <summary>
            /// Fills one scroll row from mTiesList[count]. It builds the warrior's temp data, lets
            /// TiesSys.CheckTies fill its tie flags against the formation of UI.mNowTeam, then
            /// reads the flag for this tie to choose active or inactive styling.
            /// </summary>
            public void SetLeftList(int count, ref WarriorSupportList.WarriorSupListUnit unit)
            {
                sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mTiesList[count].WarIdx);
                sManTemp manTemp = Singleton<GPlayerData>.Inst.CountManTemp(mTiesList[count].WarIdx, man);
                sBattlePosAy pos = Singleton<FormationSys>.Inst.GetFormation((byte)UI.mNowTeam);
                Singleton<TiesSys>.Inst.CheckTies(ref manTemp.Ties, mTiesList[count].WarIdx, 1, manTemp, pos);

                unit.WarriorName.text = GFunction.GetWarName(man.ID);
                unit.titleText.text = GText.Get(mTiesList[count].Ties.Name);
                bool isOpen = false;
                // The flag index is TiesPos + 1, so the first tie in the warrior's Ties array is
                // flag 1.
                isOpen = GUtil.GetFlag(manTemp.Ties, mTiesList[count].TiesPos + 1);
                
                SetTiesTexColor(unit, isOpen);
                unit.Infor.text = Singleton<TiesSys>.Inst.GetTiesInfoStr(mTiesList[count].Ties.ID, man.ID, manTemp.ItemAy, isOpen);
                unit.Infor2.text = GText.ColorText(Singleton<TiesSys>.Inst.GetTiesAddInfoStr(mTiesList[count].Ties.ID), GColor.Game_Color_62);
                unit.enableImg.enabled = isOpen;
            }
            /// <summary>
            /// 设置关系ui文字颜色
            /// </summary>
            public void SetTiesTexColor(WarriorSupportList.WarriorSupListUnit unit, bool isOpen)
            {                
                // An active tie gets Game_Color_21 title text and a green title image; an inactive
                // one gets gray for both.
                unit.titleText.color = isOpen ?
                GColor.Game_Color_21 : TIES_GRAY;
                unit.Infor.color = GColor.Game_Color_1;
                unit.titleImg.color = isOpen ? TIES_GREEN : TIES_GRAY;
            }
            /// <summary>
            /// 设置空缺数据
            /// </summary>            
            public void SetNullTiesData(WarriorSupportList.WarriorSupListUnit unit)
            {
                // Only the two texts are cleared; the colors and enableImg keep whatever the row
                // showed before.
                unit.titleText.text = string.Empty;
                unit.Infor.text = string.Empty;
            }
            /// <summary>
            /// Percent text for a support's effects: (BaseValue + Value * lv) / 1000 * 100 * rate,
            /// where lv is the stored level + 1. For example, base 50, value 10, stored level 2
            /// gives lv 3: (50+30)/1000*100 = 8, so 8% at rate 1.0. With isShowNext the next level
            /// (lv+1, giving 9%) follows in yellow brackets.
            /// </summary>
            private string getSupportEffectStr(byte pos, bool isShowNext = true)
            {
                string info = string.Empty;
                string[] effect = new string[2];
                sWarriorSupport WarriSup = Singleton<GData>.Inst.GetWarriorSupportData(Singleton<FormationSys>.Inst.mSupportBox[pos].ID);
                float warSupRate;

                warSupRate = Singleton<FormationSys>.Inst.GetWarSupRate(pos);
                string addStr = string.Empty;
                // GetWarSupLv is shifted by one, so stored level 0 is computed as lv 1.
                byte warSupLv = (byte)(Singleton<GPlayerData>.Inst.GetWarSupLv(pos) + 1);
                if (isShowNext)
                {
                    for (byte i = 0; i < WarriSup.Effect.Length; i++)
                    {
                        // Effects with Kind 0 are skipped and their string stays null; the final
                        // join includes effect[1] only when Effect[1] has a kind.
                        if (WarriSup.Effect[i].Kind == 0)
                            continue;
                        effect[i] = GFunction.ItemEffect(WarriSup.Effect[i].Kind);
                        // Stored level 9 is the top: a marker text replaces the next-level value.
                        if (warSupLv - 1 == 9)
                        {
                            addStr = "(" + GText.Get(230940) + ")";
                            addStr = GColor.FormatStringColor(GColor.Yellow, addStr);
                            // The current value is rounded to two decimals; the bracketed next
                            // value at 569 is not rounded.
                            effect[i] += System.Math.Round(((WarriSup.Effect[i].BaseValue +
                                WarriSup.Effect[i].Value * warSupLv) / 1000.0f *
                                100 * warSupRate), 2) + "%" + addStr;
                        }

                        else
                        {
                            addStr = "(" + ((WarriSup.Effect[i].BaseValue +
                                WarriSup.Effect[i].Value * (warSupLv + 1)) / 1000.0f *
                                100 * warSupRate) + "%)";
                            addStr = GColor.FormatStringColor(GColor.Yellow, addStr);
                            effect[i] += System.Math.Round(((WarriSup.Effect[i].BaseValue +
                                WarriSup.Effect[i].Value * warSupLv) / 1000.0f *
                                100 * warSupRate), 2) + "%" + addStr;
                        }
                    }
                }
                else
                {
                    // Without isShowNext (used by ChangSupport's dialog) each value is shown
                    // unrounded and with no next-level part.
                    for (byte i = 0; i < WarriSup.Effect.Length; i++)
                    {
                        if (WarriSup.Effect[i].Kind == 0)
                            continue;
                        effect[i] = GFunction.ItemEffect(WarriSup.Effect[i].Kind);
                        effect[i] += ((WarriSup.Effect[i].BaseValue +
                                    WarriSup.Effect[i].Value * warSupLv) / 1000.0f * 100.0f * warSupRate) + "%";
                    }
                }

                if (WarriSup.Effect[1].Kind != 0)
                {
                    info = effect[0] + "、" + effect[1];
                }
                else
                {
                    info = effect[0];
                }

                // The joined text is placed inside text 21634 and wrapped in round brackets.
                return "(" + string.Format(GText.Get(21634), info) + ")";
            }
            /// <summary>
            /// Absolute stat bonus text for the slot. With no warrior (WarIdx 255 or 0) each label
            /// gets "+0". Otherwise the warrior's stat for the effect kind is scaled by the slot
            /// rate and floored, then scaled by (BaseValue + Value * lv) / 1000 and floored again.
            /// </summary>
            private string getSupportEffectValueStr(byte pos)
            {
                sWarriorSupport WarriSup = Singleton<GData>.Inst.GetWarriorSupportData(Singleton<FormationSys>.Inst.mSupportBox[pos].ID);
                byte manIdx = Singleton<FormationSys>.Inst.mSupportBox[pos].WarIdx;
                string info = string.Empty;
                string[] effect = new string[2];
                if (manIdx == 255 || manIdx == 0)
                    for (byte i = 0; i < WarriSup.Effect.Length; i++)
                    {
                        effect[i] = " " + GFunction.ItemEffect(WarriSup.Effect[i].Kind) + "+";
                        if (WarriSup.Effect[i].Kind == 0)
                            continue;
                        effect[i] += "0";
                    }
                else
                {

                    sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
                    sManTemp manTemp = Singleton<GPlayerData>.Inst.GetManTemp(manIdx);
                    manTemp.ItemAy = Singleton<GPlayerData>.Inst.GetManTemp(manIdx).ItemAy;
                    sCountInfo nowInfo = Singleton<GPlayerData>.Inst.GetNowCountInfo(manIdx, Singleton<GPlayerData>.Inst.GetNowTeam());

                    // Fills manTemp with the warrior's computed stats for the current team before
                    // the stats are read below.
                    GCalculate.CountWarSupManTemp(man, ref manTemp, nowInfo);
                    for (byte i = 0; i < WarriSup.Effect.Length; i++)
                    {
                        effect[i] = " " + GFunction.ItemEffect(WarriSup.Effect[i].Kind) + "+";
                        if (WarriSup.Effect[i].Kind == 0)
                            continue;
 
                        // Effect kinds are offset by 28 to index GetManKindValue. For example, a
                        // stat of 1000 at rate 0.8 floors to 800, and with base 50, value 10, lv 3
                        // that becomes floor(800 * 80 / 1000) = 64.
                        int value = GFunction.GetManKindValue(WarriSup.Effect[i].Kind - 28, manTemp);
                        value = (Mathf.FloorToInt(value * Singleton<FormationSys>.Inst.GetWarSupRate(pos)));
                        byte warSupLv = 0;

                        warSupLv = (byte)(Singleton<GPlayerData>.Inst.GetWarSupLv(pos) + 1);
                        value = Mathf.FloorToInt(value * (float)(WarriSup.Effect[i].BaseValue + WarriSup.Effect[i].Value * warSupLv) / 1000.0f);
                        effect[i] += value;
                    }
                }
                if (WarriSup.Effect[1].Kind != 0)
                {
                    info = effect[0] + "、" + effect[1];
                }
                else
                {
                    info = effect[0];
                }
                // The joined effects are colored Game_Color_51 and placed inside text 21634's
                // sibling text 21635.
                return string.Format(GText.Get(21635), GText.ColorText(info, GColor.Game_Color_51));
            }
            /// <summary>
            /// Scans the current team in order and stops at the first slot with WIdx 255. For each
            /// warrior it stops at the first zero tie id and keeps only ties whose Kind is 1. For
            /// example, ties [5, 9, 0] where only 9 has Kind 1 add one entry with TiesPos 1.
            /// </summary>
            private void getAllTies()//读出所在队伍的可点亮关系
            {
                mTiesList = new List<TiesObj>();
                sBattlePosAy pos = Singleton<FormationSys>.Inst.GetFormation(Singleton<FormationSys>.Inst.GetNowTeampTeam());
                sBattlePosMan[] battleMan = pos.batMan;
                for (byte i = 0; i < battleMan.Length; i++)
                {
                    if (battleMan[i].WIdx == 255) break;
                    sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(battleMan[i].WIdx);
                    sWarriorType manType = Singleton<GData>.Inst.GetWarriorData(man.ID);
                    for (ushort j = 0; j < manType.Ties.Length; j++)
                    {
                        if (manType.Ties[j] == 0) break;
                        sTiesType tiesData = Singleton<GData>.Inst.GetTiesData(manType.Ties[j]);
                        if (tiesData.Kind == 1)
                        {
                            TiesObj tiesObj = new TiesObj()
                            {
                                Ties = tiesData,
                                WarIdx = battleMan[i].WIdx,
                                TiesPos = (byte)j
                            };
                            mTiesList.Add(tiesObj);
                        }
                    }
                }
            }

            /// <summary>
            /// Opens the role list for slot pos. Setting isMainOpen to false makes the later
            /// OnShow(int[]) keep the current page and state instead of reading the page array.
            /// mLastRoleListSelect is cleared, and SelectWarriorBack is registered as the pick
            /// callback.
            /// </summary>
            private void SelectWarrior(byte pos)
            {
                lastBoxPos = pos;
                UI.isMainOpen = false;
                Singleton<WarriorSys>.Inst.mLastRoleListSelect = 0;
                Singleton<WarriorSys>.Inst.CilckWarriorEvent = SelectWarriorBack;
                MonoSingleton<UGUIManager>.Inst.NextPage((int)EUI.UI016, 
                    new int[2]{(int)UI016_RoleList.eUIKind.defultPublic, 0} );
            }

            /// <summary>
            /// Checks the captured amounts against the current exp pool and money, since they may
            /// have changed while the dialog was open. It then picks the same sell id as
            /// SendMoneyUpdate and sends the consume request for the selected slot, with
            /// WarSupUpSucess as the reply.
            /// </summary>
            private void SendWarSupRankUp(uint needExp, uint needMoney)
            {
                if (needExp > Singleton<GPlayerData>.Inst.ExpPoolValue)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(28048));
                    return;
                }
                if (needMoney > Singleton<GPlayerData>.Inst.Money)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(28049));
                    return;
                }
                // The slot is saved before the send so WarSupUpSucess updates the slot that was
                // requested.
                SendLastBosPos = lastBoxPos;

                EUISell id;
                bool maxLv = Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].Lv >= 9;
                if (maxLv)
                    switch (Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].Rank)
                    {
                        case 0: id = EUISell.WarSupAptUp_Green; break;
                        case 1: id = EUISell.WarSupAptUp_Blue; break;
                        case 2: id = EUISell.WarSupAptUp_Purple; break;
                        default: id = EUISell.None; break;
                    }
                else
                    switch (Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].Rank)
                    {
                        case 0: id = EUISell.WarSupLvUp_Green; break;
                        case 1: id = EUISell.WarSupLvUp_Blue; break;
                        case 2: id = EUISell.WarSupLvUp_Purple; break;
                        case 3: id = EUISell.WarSupLvUp_Gold; break;
                        default: id = EUISell.None; break;
                    }
                if (id != EUISell.None)
                    Singleton<UIConsumeSys>.Inst.Send_UIConsume(id, TPacket.TempBuf, WarSupUpSucess, (ushort)lastBoxPos);

            }


            /// <summary>
            /// Mirrors the server change locally: at level 9 the rank goes up and the level resets
            /// to 0 (rank 1 level 9 becomes rank 2 level 0); otherwise the level goes up by one.
            /// Then it plays effect 7, shows a notice and redraws everything. A failed result does
            /// nothing.
            /// </summary>
            public void WarSupUpSucess(bool success, EUISell id)
            {
                if (success)
                {
                    if (Singleton<FormationSys>.Inst.mSupportBox[SendLastBosPos].Lv == 9)
                    {
                        Singleton<FormationSys>.Inst.mSupportBox[SendLastBosPos].Rank++;
                        Singleton<FormationSys>.Inst.mSupportBox[SendLastBosPos].Lv = 0;
                    }
                    else
                    {
                        Singleton<FormationSys>.Inst.mSupportBox[SendLastBosPos].Lv++;
                    }

                    SuccessEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 7, false, mWarriorBox[SendLastBosPos].HeadImg.transform);
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(68706));
                    RefleshUI();
                }
            }

            /// <summary>
            /// Keeps the warrior currently in the slot so Rcv_4_65Back can release it, then sends
            /// 4/65 with the slot and the picked roster index, in that byte order.
            /// </summary>
            private void SelectWarriorBack()
            {
                LastWarriorBoxIdx = Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].WarIdx;
                TPacket.PushByte(lastBoxPos);
                TPacket.PushByte(Singleton<WarriorSys>.Inst.mLastRoleListSelect);
                GSocket.SendMsg((ushort)4, (ushort)65, true);
            }

            /// <summary>
            /// One-button confirm showing the unlock price and the player's FakeMoney. SendOpenBox
            /// is the callback, and pos is passed through as its tag index.
            /// </summary>
            private void BuyBox(byte pos)
            {
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(69974),
                                                string.Format(GText.Get(28031), unlockCost[0]) + "\n\n" + string.Format(GText.Get(21460), Singleton<GPlayerData>.Inst.FakeMoney),
                                                null, MessageBoxSystem.TYPE.DOWRITE, SendOpenBox, pos,
                                                GText.Get(20001), TextAnchor.MiddleCenter);
            }

            /// <summary>
            /// Supports with Rate 2 or more get a confirm box showing their name and current effect
            /// before being replaced; lower rates are replaced at once.
            /// </summary>
            private void ChangSupport()
            {
                if (Singleton<GData>.Inst.GetWarriorSupportData(Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].ID).Rate >= 2)
                {
                    string upInfoMsg = string.Empty;                    
                    sWarriorSupport WarriSup = Singleton<GData>.Inst.GetWarriorSupportData(Singleton<FormationSys>.Inst.mSupportBox[lastBoxPos].ID);
                    upInfoMsg += GText.Get(WarriSup.Name) + "\n";
                    upInfoMsg += getSupportEffectStr(lastBoxPos, false) + "\n";
                    upInfoMsg += GText.Get(21641);
                    Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(68711), upInfoMsg, null, MessageBoxSystem.TYPE.DOWRITE,
                     null, MessageBoxSystem.TYPE.DOWRITE, "", delegate (GameObject a, int b)
                     {
                        DoChangeSup();
                     }, MessageBoxSystem.TYPE.DOWRITE, "", TextAnchor.MiddleCenter);
                }
                else
                {
                    DoChangeSup();
                }
            }

            /// <summary>
            /// With item 6931 in the bag, message 4/67 is sent with the slot byte. Otherwise the
            /// WarSupSlotRandom price is queried, and on success a paid consume is sent with the
            /// slot in the temp buffer and Rcv_UISell_13 as the reply.
            /// </summary>
            private void DoChangeSup()
            {
                if (Singleton<ItemSys>.Inst.GetBagItemTotalNum(6931) >= 1)
                {
                    SendLastBosPos = lastBoxPos;
                    TPacket.PushByte(lastBoxPos);
                    GSocket.SendMsg((ushort)4, (ushort)67, true);;
                }
                else
                {
                    Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.WarSupSlotRandom, delegate (bool success, EUISell[] id)
                    {
                        if (success)
                        {
                            SendLastBosPos = lastBoxPos;
                            // The slot byte is pushed and SendBufToTemp is called before TempBuf
                            // is handed to Send_UIConsume, so this order must stay.
                            TPacket.PushByte(lastBoxPos);
                            TPacket.SendBufToTemp();
                            Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.WarSupSlotRandom, TPacket.TempBuf, Rcv_UISell_13, (ushort)0);
                        }
                    }, true, (ushort)0);
                }
            }
            /// <summary>
            /// Plays success effect 7 on the slot saved when the change was sent.
            /// </summary>
            public void WarSupChangeSucess()
            {
                SuccessEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 7, false, mWarriorBox[SendLastBosPos].HeadImg.transform);
            }
            /// <summary>
            /// tagIndex is the slot passed from BuyBox. The unlock price is queried first, and only
            /// a successful query sends the consume with that slot byte.
            /// </summary>
            private void SendOpenBox(GameObject Obj, int tagIndex)
            {
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.WarSupSlotUnlock, delegate (bool success, EUISell[] id)
                {
                    if (success)
                    {
                        TPacket.PushByte((byte)tagIndex);
                        TPacket.SendBufToTemp();
                        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.WarSupSlotUnlock, TPacket.TempBuf, Rcv_UISell_13, (ushort)0);
                    }
                }, true, (ushort)0);
            }

            /// <summary>
            /// Shared result handler for slot unlock and random change: each shows its own notice,
            /// only the random change plays an effect, and failures are ignored.
            /// </summary>
            private void Rcv_UISell_13(bool success, EUISell id)
            {
                if (success)
                {
                    D.log("成功");
                    switch (id)
                    {
                        case EUISell.WarSupSlotUnlock:
                            {
                                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(21704));
                                break;
                            }
                        case EUISell.WarSupSlotRandom:
                            {
                                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(21705));
                                SuccessEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 7, false, mWarriorBox[SendLastBosPos].HeadImg.transform);
                                break;
                            }
                    }
                }
            }
            /// <summary>
            /// Reply to the 4/65 swap. The newly picked warrior's State becomes 7; if the slot had
            /// a warrior before (not 255), that one's State goes back to 0 and the selection is
            /// redrawn. FormationChangeShow is called in both cases.
            /// </summary>
            public void Rcv_4_65Back()
            {
                UI.isMainOpen = true;
                byte manIdx = Singleton<WarriorSys>.Inst.mLastRoleListSelect;
                sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
                man.State = 7;
                Singleton<GPlayerData>.Inst.SetWarrior(manIdx, man, true);

                if (LastWarriorBoxIdx != 255)
                {
                    man = Singleton<GPlayerData>.Inst.GetWarrior(LastWarriorBoxIdx);
                    man.State = 0;
                    Singleton<GPlayerData>.Inst.SetWarrior(LastWarriorBoxIdx, man, true);
                    SelectBox(lastBoxPos, manIdx);
                }
                //发送一条关系已改变信息          
                Singleton<FormationSys>.Inst.FormationChangeShow();
            }
        }
        /// <summary>
        /// 组队管理类
        /// </summary>
        [Serializable]
        public class TeamParty
        {
            /// <summary>
            /// 队伍中保存的队员信息
            /// </summary>
            public struct MemberClass
            {
                public string Name;
                public uint RoleID;
                public FormationSys.MemberVaule[] Vaule;
                /// <summary>
                /// The bool parameter only allows a parameterized struct constructor. Vaule gets
                /// two entries: index 0 is the member's own entry and index 1 the sub warrior, as
                /// UpdateSubWar and SearchPlayerNameByPos treat them.
                /// </summary>
                public MemberClass(bool flag)
                {
                    Name = string.Empty;
                    Vaule = new FormationSys.MemberVaule[2];
                    RoleID = 0;
                }
            }

            /// <summary>
            /// Set by OverridePartyFormation when member 0's name equals the local player's name;
            /// Update refuses party drags when false.
            /// </summary>
            public bool IsLeader;
            UI013_Formation mUI;
            public UI013_Formation UI
            {
                get
                {
                    if (mUI == null)
                        mUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EUI.UI013) as UI013_Formation;
                    return mUI;
                }
            }

            /// <summary>
            /// Three members with two entries each make the six party slots; flat slot index =
            /// member * 2 + entry. The array is null until Init runs.
            /// </summary>
            MemberClass[] mMemberObj;

            public GameObject[] ModelObj = new GameObject[9];
            public GameObject MemberObj;
            public Text MemberName;
            public Text MemberPower;
            public Image MemberIcon;
            /// <summary>
            /// Without a team, shows a notice and goes back a page. Otherwise it resets the three
            /// members and sends 4/152; member data is filled in later by UpdatePlayerState and
            /// OverridePartyFormation.
            /// </summary>
            public void Init()
            {
                if (!Singleton<TeamMemberSys>.Inst.HaveTeam)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(21706)); ;
                    MonoSingleton<UGUIManager>.Inst.LastPage();
                    return;
                }

                mMemberObj = new MemberClass[3];
                for (int i = 0; i < mMemberObj.Length; i++)
                {
                    mMemberObj[i] = new MemberClass(true);
                }
                GSocket.SendMsg((ushort)4, (ushort)152, true);
            }
            /// <summary>
            /// Order matters: SetFirstChoose picks the selected slot before the icons and models
            /// are drawn for it.
            /// </summary>
            public void UpdateUI()
            {
                UI.SetFirstChoose();
                UI.UpdateWarIcon();
                UI.UpdateModel();
            }
            /// <summary>
            /// 更新玩家开关
            /// </summary>
            public void UpdatePlayerState(uint roleID, string Name, FormationSys.MemberVaule[] Obj, byte PlayerNo)
            {
                // PlayerNo must be 0-2. The whole Vaule array is replaced by the passed one.
                mMemberObj[PlayerNo].Name = GText.GetRealString(Name);
                mMemberObj[PlayerNo].Vaule = Obj;
                mMemberObj[PlayerNo].RoleID = roleID;
                D.log(Obj);
            }
            /// <summary>
            /// Writes entry 1 (the sub warrior) of every member whose RoleID matches; with no match
            /// nothing changes.
            /// </summary>
            public void UpdateSubWar(uint roleID, FormationSys.MemberVaule Obj)
            {
                for (int i = 0; i < mMemberObj.Length; i++)
                {
                    if (mMemberObj[i].RoleID == roleID)
                    {
                        mMemberObj[i].Vaule[1] = Obj;
                    }
                }
            }
            /// <summary>
            /// 再次覆写组队信息
            /// </summary>
            public void OverridePartyFormation()
            {
                // Flattens 3 members x 2 entries into six party slots at index i*2+j, converting
                // the 1-based Pos to 0-based. For example, member 1 entry 0 lands at index 2, and
                // Pos 4 becomes 3; Pos 0 wraps to 255 as a byte, the empty value SendTeamMemberPos
                // checks for.
                sPartyPosMan[] memberFormation = new sPartyPosMan[6];
                for (byte i = 0; i < 3; i++)
                {
                    for (byte j = 0; j < 2; j++)
                    {
                        memberFormation[j + i * 2].Pos = (byte)(mMemberObj[i].Vaule[j].Pos - 1);
                        memberFormation[j + i * 2].WarID = mMemberObj[i].Vaule[j].ID;
                        memberFormation[j + i * 2].EvoLv = (byte)mMemberObj[i].Vaule[j].EvoLevel;
                    }
                }
                Singleton<FormationSys>.Inst.SetPartyFormation(memberFormation);
                IsLeader = string.Equals(mMemberObj[0].Name, Singleton<GPlayerData>.Inst.Name);

                // The screen is redrawn only while visible; models are hidden first so UpdateUI
                // reloads them.
                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUI.UI013))
                {
                    RenderTextureManager.HideAll();
                    UI.UpdateUI();
                }
            }
            /// <summary>
            /// Sets the member object.
            /// </summary>
            /// <param name="pos">Position.</param>
            public void SetMemberObj(byte pos)
            {
                // pos here is 1-based (Update passes Index + 1), and 0 means no slot, which hides
                // the panel. The panel text depends on who owns the slot: own main warrior, a
                // member's sub warrior or another entry.
                if (pos != 0)
                {
                    byte idx = SearchWarriorTypeByPos(pos);
                    string tempStr = string.Empty;
                    FormationSys.MemberVaule man = SearchWarriorByPos(pos);
                    sWarriorType manType = Singleton<GData>.Inst.GetWarriorData(man.ID);
                    // An empty entry (ID 0) hides the panel before any text is formatted.
                    if (man.ID == 0)
                    {
                        MemberObj.SetActive(false);
                        return;
                    }
                    switch (idx)
                    {
                        case 0: //领队
                            {
                                tempStr = GText.Get(21625);
                                MemberName.text = string.Format(tempStr, SearchHasPlayerNameByPos(pos), man.Lv);
                                MemberPower.rectTransform.anchoredPosition = new Vector2(46, -20);
                                MemberPower.text = string.Format("<color=#FF5943FF>{0}</color>", man.BattlePoint);
                                break;
                            }
                        case 1:
                            {
                                tempStr = GText.Get(21627);
                                string warName = GText.ColorText(GText.Get(manType.Name), GFunction.GetWarColorLv(manType.Rarity));
                                MemberName.text = string.Format(tempStr, SearchHasPlayerNameByPos(pos),
                                    warName,
                                    man.Lv);
                                MemberPower.rectTransform.anchoredPosition = new Vector2(46, -20);
                                MemberPower.text = string.Format("<color=#FF5943FF>{0}</color>",
                                                                  man.BattlePoint);
                                break;
                            }
                        case 2:
                            {
                                tempStr = GText.Get(21626);
                                MemberName.text = string.Format(tempStr, SearchHasPlayerNameByPos(pos),
                                                                 man.Lv);
                                MemberPower.rectTransform.anchoredPosition = new Vector2(46, -20);
                                MemberPower.text = string.Format("<color=#FF5943FF>{0}</color>",
                                                                  man.BattlePoint);
                                break;
                            }
                    }
                    MemberIcon.sprite = GFunction.GetJobIcon(Singleton<GData>.Inst.GetWarriorData(man.ID).Job);
                    MemberObj.SetActive(true);
                    // The panel is placed relative to the 0-based slot position: +120 x, +170 y,
                    // -500 z.
                    MemberObj.transform.localPosition = new Vector3(Singleton<FormationSys>.Inst.GetFormationPos((byte)(pos - 1)).x + 120,
                        Singleton<FormationSys>.Inst.GetFormationPos((byte)(pos - 1)).y + 170,
                        Singleton<FormationSys>.Inst.GetFormationPos((byte)(pos - 1)).z - 500);
                }
                else
                {
                    MemberObj.SetActive(false);
                }
            }
            /// <summary>
            /// Clears the teammember information.
            /// </summary>
            public void ClearTeamInfor()
            {
                // Replaces the members with default structs whose Vaule is null, until Init or
                // UpdatePlayerState assigns arrays again.
                mMemberObj = new TeamParty.MemberClass[3];
            }
            /// <summary>
            /// 查询队伍某名战士是否在线
            /// </summary>
            /// <returns>The warrior online by pos.</returns>
            /// <param name="pos">Position.</param>
            public byte SearchWarriorOnlineByPos(byte pos)
            {
                // pos is a 0-based slot, compared with the 1-based Pos as pos + 1. It returns the
                // owning member's Online value from TeamMemberSys, or 0 when no entry holds the
                // slot; callers treat 2 as AI.
                byte online = 0;
                for (int i = 0; i < mMemberObj.Length; i++)
                {
                    for (byte j = 0; j < mMemberObj[i].Vaule.Length; j++)
                    {
                        if (mMemberObj[i].Vaule[j].Pos == pos + 1)
                        {
                            return Singleton<TeamMemberSys>.Inst.GetMemberData(i).Online;
                        }
                    }
                }
                return online;
            }

            /// <summary>
            /// 查询玩家战士数据
            /// </summary>
            /// <returns>The warrior by position.</returns>
            /// <param name="pos">Position.</param>
            public FormationSys.MemberVaule SearchWarriorByPos(byte pos)
            {
                // pos is 1-based and compared directly; when nothing matches, a default entry with
                // ID 0 is returned.
                for (int i = 0; i < mMemberObj.Length; i++)
                {
                    for (byte j = 0; j < mMemberObj[i].Vaule.Length; j++)
                    {
                        if (mMemberObj[i].Vaule[j].Pos == pos)
                        {
                            return mMemberObj[i].Vaule[j];
                        }
                    }
                }
                return new FormationSys.MemberVaule();
            }
            /// <summary>
            /// 查找战士属于玩家几号位,返回玩家数
            /// </summary>
            /// <returns>The warrior member number by position.</returns>
            /// <param name="pos">Position.</param>
            public int SearchWarriorMemberNumByPos(byte pos)
            {
                // pos is 0-based. The member number is 0-2, and 3 when no entry matches, which
                // UpdateChoose's switch ignores.
                for (int i = 0; i < mMemberObj.Length; i++)
                {
                    for (byte j = 0; j < mMemberObj[i].Vaule.Length; j++)
                    {
                        if (mMemberObj[i].Vaule[j].Pos == pos + 1)
                        {
                            return i;
                        }
                    }
                }
                return 3;
            }
            /// <summary>
            /// 0:自己|1:玩家|2:AI
            /// </summary>
            /// <returns>The warrior type by position.</returns>
            /// <param name="pos">Position.</param>
            public byte SearchWarriorTypeByPos(byte pos)
            {
                // pos is 1-based. Member 0's own entry returns 0, any entry 1 returns 1, other
                // matches and no match return 2.
                if (mMemberObj[0].Vaule[0].Pos == pos)
                {
                    return 0;
                }
                for (int i = 0; i < mMemberObj.Length; i++)
                {
                    for (byte j = 0; j < mMemberObj[i].Vaule.Length; j++)
                    {
                        if (mMemberObj[i].Vaule[j].Pos == pos)
                        {
                            if (j == 1)
                            {
                                return 1;
                            }
                            else
                            {
                                return 2;
                            }
                        }
                    }
                }
                return 2;
            }
            /// <summary>
            /// Entry 0 yields the member's name; a sub entry yields the warrior's name.
            /// </summary>
            string SearchPlayerNameByPos(byte pos)
            {
                for (int i = 0; i < mMemberObj.Length; i++)
                {
                    for (byte j = 0; j < mMemberObj[i].Vaule.Length; j++)
                    {
                        if (mMemberObj[i].Vaule[j].Pos == pos)
                        {
                            if (j == 0)
                            {
                                return mMemberObj[i].Name;
                            }
                            else
                            {
                                return GFunction.GetWarName(mMemberObj[i].Vaule[j].ID);
                            }
                        }
                    }
                }
                return string.Empty;
            }
            /// <summary>
            /// Returns the owning member's name whichever entry matched, or an empty string.
            /// </summary>
            string SearchHasPlayerNameByPos(byte pos)
            {
                for (int i = 0; i < mMemberObj.Length; i++)
                {
                    for (byte j = 0; j < mMemberObj[i].Vaule.Length; j++)
                    {
                        if (mMemberObj[i].Vaule[j].Pos == pos)
                        {
                            return mMemberObj[i].Name;
                        }
                    }
                }
                return string.Empty;
            }
            /// <summary>
            /// 覆写所有玩家位次
            /// </summary>
            public void SetAllTeamMemberPos(byte[] posAy)
            {
                // Unflattens posAy: i / 2 is the member and i % 2 the entry, so i = 3 writes
                // member 1 entry 1.
                for (int i = 0, idx1, idx2; i < posAy.Length; i++)
                {
                    idx1 = Mathf.FloorToInt(i / 2);
                    idx2 = i % 2;
                    mMemberObj[idx1].Vaule[idx2].Pos = posAy[i];
                }
            }
            /// <summary>
            /// 跟据3+6布阵发送所有玩家位次
            /// </summary>
            public void SendTeamMemberPos()
            {
                // Sends every party slot as 1-based (Pos 2 is sent as 3) and keeps 255 for empty
                // slots, then sends 4/153.
                sPartyPosMan[] posAy = Singleton<FormationSys>.Inst.GetPartyFormation();
                for (int i = 0; i < posAy.Length; i++)
                {
                    if (posAy[i].Pos != 255)
                    {
                        TPacket.PushByte((byte)(posAy[i].Pos + 1));
                    }
                    else
                    {
                        TPacket.PushByte(255);
                    }
                }
                GSocket.SendMsg((ushort)4, (ushort)153, true);
            }
        }
        #endregion 结构

        public enum DragState : int
        {
            Wait = 0,
            Drag
        }

        /// <summary>
        /// Index into mPageObj and mPageBtnObj; ChangePage keeps it equal to the numeric UIState.
        /// </summary>
        byte mNowPage;
        public UIState mUIState;
        /// <summary>
        /// Current team 0-2, set by ChangeNowTeam and read from FormationSys in OnShow.
        /// </summary>
        int mNowTeam;
        DragState mDragState;
        /// <summary>
        /// Selected slot 0-8. It is both the drag source and the slot highlighted by UpdateChoose.
        /// </summary>
        int mNowDragIndex;
        public float mUILenthX;
        public float mUILenthY;
        public float mTexW;
        public float mTexH;

        public GameObject mTargetFloorObj;
        public RawImage mFloorImg;
        public RawImage mTargetFloorImg;

        public GameObject mUseFormationObj;
        public Image mUseImage;
        public Text mUseName;
        public Text mUseLv;
        public Text mUseApt;
        public Text mUseInfo;

        public GameObject[] mPosObj;//定位点
        public RawImage mRawImage2;
        public Image mUseIcon;

        public GameObject mInfoBtn;
        public GameObject mDoNothingGroup;
        public GameObject mDragGroup;
        public Image mUseAptBack;
        public Text mFormaUpBtnText;
        public Text mTitleName;
        public RectTransform mTitleObj;
        public GameObject mNowTeamBtn;
        public GameObject mFormaUpDot;

        [SerializeField]
        public GameObject[] mPageObj = new GameObject[4];
        [SerializeField]
        public Button[] mPageBtnObj = new Button[4];
        [SerializeField]
        public WarriotSupport mWarriotSupportUI;
        [SerializeField]
        public Text[] mOpenLvTextAy;
        [SerializeField]
        public Image[] mWarIcon;
        [SerializeField]
        public Image[] mWarIconColor;
        [SerializeField]
        public Text[] mOnlineTxt;
        [SerializeField]
        public Image[] mWarIconBlock;
        [SerializeField]
        public Button[] mWarIconBtn;
        /// <summary>
        /// Looping effects on empty icons; each is returned on the next UpdateWarIcon before it may
        /// be replayed.
        /// </summary>
        public EffectData[] mIconEffect = new EffectData[GConst.Num_BattleFormation];

        public Button mChangeWarBtn;
        [SerializeField]
        public TeamParty mTeamPartyUI;
        public GameObject BtnArrow;
        /// <summary>
        /// ShowModel counts each model it asks to load here, and LoadEnd counts each finished load
        /// in mWaitModelCount; Update applies the highlight once the two are equal.
        /// </summary>
        public byte mLoadModelCount;
        public byte mWaitModelCount;
        public Text mWarText;
        public Text mLeaderText;
        /// <summary>
        /// Set by ShowModel and cleared by Update after it applies the selection colors.
        /// </summary>
        public bool mWaitModelFlag = false;
        [SerializeField]
        public Button[] mTeamBtnObj = new Button[GConst.Num_BattlePosAy];
        public Vector3 mSingleModelTexPos;
        /// <summary>
        /// Lets InitManTemp run once per visit; CloseUI and ReturnUI set it back to true.
        /// </summary>
        public bool mInitManTempFlag = true;
        public int NowDragIndex { get { return mNowDragIndex; } }
        public GameObject GetTargetFloorObj()
        {
            return mTargetFloorObj;
        }
        public RawImage GetTargetFloorSpr()
        {
            return mTargetFloorImg;
        }
		public GameObject mMgrObj;
        //金钱资源
        public GameObject GoldObj;
        #region 常量
        private const byte PAGE_NUM = 4;
        /// <summary>
        /// Nine formation slots, used for the model loop, the colliders and the highlight loop.
        /// </summary>
        private const byte MaxColliderCount = 9;
        #endregion
        /// <summary>
        /// False only while the support page's role list is open, so OnShow(int[]) keeps the
        /// current page and state on return.
        /// </summary>
        public bool isMainOpen = true;
        private Vector3 screenPoint;
        private Ray ray;
        private RaycastHit[] hitInfo;
        private RaycastHit hit;
        public BoxCollider[] mWarriorCollider = new BoxCollider[MaxColliderCount];
        private byte lastShowPos;
        private Camera mTxtCamera;

        public override string ResName
        {
            get { return "UI013"; }
        }

        /// <summary>
        /// Input is paused while UI029 (the formation list) is visible, during teaching and in
        /// ShowInfo. Otherwise, once all requested models have loaded, the selection colors are
        /// applied once.
        /// </summary>
        private void Update()
        {
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUI.UI029)) return;
            if (Singleton<TeachSys>.Inst.IsTeach) return;
            if (mUIState == UIState.ShowInfo) return;
            if (mWaitModelFlag && mWaitModelCount == mLoadModelCount)
            {
                UpdateChoose();
                mWaitModelFlag = false;
            }

            // The ray is cast from the UI camera through the mouse position each frame.
            screenPoint = Input.mousePosition;
            ray = MonoSingleton<UGUIManager>.Inst.UICamera.ScreenPointToRay(screenPoint);
            Debug.DrawRay(ray.origin, ray.direction * 1000f, Color.yellow);
            #region 点击
            switch (mDragState)
            {
                case DragState.Wait:
                    {
                        // On press, the first hit named "PosObj" is taken, and the loop breaks
                        // after it.
                        if (Input.GetMouseButtonDown(0))
                        {
                            hitInfo = Physics.RaycastAll(ray);
                            for (int i = 0; i < hitInfo.Length; i++)
                            {
                                if (hitInfo[i].transform.gameObject.name == "PosObj")
                                {
                                    hit = hitInfo[i];
                                    var tempClass = hit.transform.gameObject.GetComponent<FormationDragUnit>();
                                    int Widx = 255;
                                    switch (mUIState)
                                    {
                                        // Formation: the slot's info panel is shown and the
                                        // warrior in that slot is looked up; an empty slot (255)
                                        // returns without starting a drag.
                                        case UIState.Formation:
                                            SetMemberObj((byte)tempClass.Index);
                                            sBattlePosAy bPosAy = Singleton<FormationSys>.Inst.GetFormation((byte)mNowTeam);
                                            for (int j = 0; j < bPosAy.batMan.Length; j++)
                                            {
                                                if (bPosAy.batMan[j].TeamPos == tempClass.Index)
                                                    Widx = bPosAy.batMan[j].WIdx;
                                            }
                                            if (Widx == 255)
                                            {
                                                D.log("Pos has no man");
                                                return;
                                            }
                                            break;
                                        // Party: the Index is passed as 1-based, and the slot's
                                        // WarID is looked up.
                                        case UIState.Party:
                                            mTeamPartyUI.SetMemberObj((byte)(tempClass.Index+1));
                                            sPartyPosMan[] bPosAy2 = Singleton<FormationSys>.Inst.GetPartyFormation();
                                            for (int j = 0; j < bPosAy2.Length; j++)
                                            {
                                                if (bPosAy2[j].WarID != 0 && bPosAy2[j].Pos == tempClass.Index)
                                                    Widx = bPosAy2[j].WarID;
                                            }
                                            if (Widx == 0)
                                            {
                                                D.log("Pos has no man");
                                                return;
                                            } 
                                            break;
                                    }

                                    // Starting a drag: record the slot, highlight it, switch to
                                    // Drag and enable all nine colliders.
                                    mNowDragIndex = tempClass.Index;
                                    UpdateChoose();
                                    mDragState = DragState.Drag;
                                    for (int j = 0; j < MaxColliderCount; j++)
                                    {
                                        mWarriorCollider[j].enabled = true;
                                    }
                                    break;
                                }
                            }
                        }
                        break;
                    }
                case DragState.Drag:
                    {
                        // While the button is held, non-leaders in Party state and the ShowInfo
                        // state leave this frame's drag handling before any model moves.
                        if (Input.GetMouseButton(0))
                        {
                            if ((!mTeamPartyUI.IsLeader && mUIState == UIState.Party) || mUIState == UIState.ShowInfo)
                                return;

                            Singleton<FormationSys>.Inst.SetTargetFloorActive(true);
                            CloseMemberObj();
                            switch (mUIState)
                            {
                                case UIState.Formation:
                                    // The mouse is made relative to the screen centre (raised by
                                    // 50) and pushed back 400 in z, then scaled and clamped. For
                                    // example, on 1280x720 a mouse at (640, 410) gives (0, 0,
                                    // -400) before scaling.
                                    RenderTextureManager.SetPosition(mNowDragIndex,
                                    Singleton<FormationSys>.Inst.CheckLimit(((Input.mousePosition - new Vector3(Screen.width / 2f, Screen.height / 2f + 50, 400))) * Singleton<GData>.Inst.GameWidthScale)
                                    );
                                    break;
                                case UIState.Party:
                                    // Slots owned by an AI member (online value 2) can't be moved;
                                    // the drag is cancelled.
                                    if (mTeamPartyUI.SearchWarriorOnlineByPos((byte)mNowDragIndex) == 2)//Online == AI 不允许调动位置
                                    {
                                        mDragState = DragState.Wait;
                                        return;
                                    }
                                    var vec = (Input.mousePosition - new Vector3(Screen.width / 2f, Screen.height / 2f + 50, 400)) * Singleton<GData>.Inst.GameWidthScale;
                                    // The party layout is shifted by 133, matching the x offset
                                    // UpdateUI gives mMgrObj outside Formation.
                                    vec.x -= 133;
                                    Vector3 checkVec = Singleton<FormationSys>.Inst.CheckLimit(vec);
                                    RenderTextureManager.SetPosition(mNowDragIndex, checkVec);
                                    break;
                            }
                            // The slot under the cursor is marked as the target floor while
                            // dragging.
                            hitInfo = Physics.RaycastAll(ray);
                            for (int i = 0; i < hitInfo.Length; i++)
                            {
                                if (hitInfo[i].transform.gameObject.name == "PosObj")
                                {
                                    hit = hitInfo[i];
                                    var tempClass = hit.transform.gameObject.GetComponent<FormationDragUnit>();
                                    if (tempClass == null)
                                    {
                                        return;
                                    }
                                    Singleton<FormationSys>.Inst.UpdateTargetFloor(tempClass.Index);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Release: the target floor is hidden, and the drop slot is found by
                            // the same "PosObj" raycast.
                            if (Input.GetMouseButtonUp(0))
                            {
                                D.log("Put down");
                                Singleton<FormationSys>.Inst.SetTargetFloorActive(false);
                                hitInfo = Physics.RaycastAll(ray);
                                for (int i = 0; i < hitInfo.Length; i++)
                                {
                                    if (hitInfo[i].transform.gameObject.name == "PosObj")
                                    {
                                        hit = hitInfo[i];
                                        var tempClass = hit.transform.gameObject.GetComponent<FormationDragUnit>();
                                        if (tempClass == null)
                                        {
                                            return;
                                        }
                                        var Pidx = tempClass.Index;
                                        switch (mUIState)
                                        {
                                            case UIState.Formation:
                                                // A rejected move snaps the models back; an accepted
                                                // one re-lays them and reports success. Both
                                                // coroutines re-lay the models one frame later.
                                                if (!Singleton<FormationSys>.Inst.ProcessFormation(mNowDragIndex, Pidx, mNowTeam))
                                                    CoroutineMgr.StartCoroutineEx(BackModel());
                                                else
                                                {
                                                    CoroutineMgr.StartCoroutineEx(ReturnModel());
                                                    Singleton<FormationSys>.Inst.ChangeFormationSucess();
                                                }
                                                SetMemberObj((byte)tempClass.Index);
                                                break;
                                            case UIState.Party:
                                                // Only the leader applies party moves and sends the
                                                // new positions; other members still get the success
                                                // report and the info panel.
                                                if (mTeamPartyUI.IsLeader)
                                                {
                                                    if (mTeamPartyUI.SearchWarriorOnlineByPos((byte)mNowDragIndex) == 2)//Online == AI 不允许调动位置
                                                    {
                                                        mDragState = DragState.Wait;
                                                        return;
                                                    }
                                                    if (!Singleton<FormationSys>.Inst.ProcessPartyFormation(mNowDragIndex, Pidx, mNowTeam))
                                                        CoroutineMgr.StartCoroutineEx(BackModel());
                                                    else
                                                    {
                                                        CoroutineMgr.StartCoroutineEx(ReturnModel());
                                                        mTeamPartyUI.SendTeamMemberPos();
                                                    }
                                                }
                                                Singleton<FormationSys>.Inst.ChangeFormationSucess();
                                                mTeamPartyUI.SetMemberObj((byte)(tempClass.Index+1));
                                                break;
                                        }

                                        // The selection follows the slot the model was dropped on.
                                        mNowDragIndex = tempClass.Index;
                                        break;
                                    }
                                    // Runs for each hit checked before a "PosObj" hit is found,
                                    // and for every hit when none is one, re-laying the models.
                                    CoroutineMgr.StartCoroutineEx(BackModel());
                                }
                                // A release over nothing also snaps the models back.
                                if (hitInfo.Length == 0)
                                {
                                    CoroutineMgr.StartCoroutineEx(BackModel());
                                }
                                D.log("Now Pos : " + mNowDragIndex);
                                // Any release ends the drag.
                                mDragState = DragState.Wait;
                            }
                        }
                        break;
                    }
            }
            #endregion
        }
        #region 弹回
        /// <summary>
        /// Waits one frame (yield return 0), then re-lays the models from FormationSys for the
        /// current state; ShowInfo isn't handled.
        /// </summary>
        IEnumerator BackModel()
        {
            yield return 0;
            switch (mUIState)
            {
                case UIState.Formation: Singleton<FormationSys>.Inst.SetModelPos(); break;
                case UIState.Party: Singleton<FormationSys>.Inst.SetPartyPos(); break;
            }
        }
        IEnumerator ReturnModel()
        {
            yield return 0;
            switch (mUIState)
            {
                case UIState.Formation: Singleton<FormationSys>.Inst.SetModelPos(); break;
                case UIState.Party: Singleton<FormationSys>.Inst.SetPartyPos(); break;
            }
        }
        #endregion
        #region 点击方法
        /// <summary>
        /// Buttons B04, B05 and B06 choose the page. B05 only acts from Party or Support and goes
        /// to page 0. B06 needs the support function unlocked and level 38 or above; it sends the
        /// formation and refreshes the warrior list before switching to page 3. Unknown names fall
        /// through to page 0.
        /// </summary>
        public void ChangePage(GameObject obj)
        {
            byte nextPage = 0;
            switch (obj.name)
            {
                case "B04": //阵形谱
                    nextPage = 0;
                    break;
                case "B05"://小队
                    if (mUIState == UIState.Formation || mUIState == UIState.ShowInfo) return;
                    nextPage = 0;
                    break;
                case "B06":
                    if (mUIState == UIState.Support) return;
                    if (GFunction.CheckFunctionLock(EFunctionNum.FormationSupport, true)) return;
                    if (Singleton<GPlayerData>.Inst.Level.Lv < 38) { Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(69971)); return; }
                    Singleton<FormationSys>.Inst.SendFormation();
                    Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.NoUse, WarriorSys.OutListKind.NoPlayer, false);
                    nextPage = 3;
                    break;
            }
            mNowPage = nextPage;
            // The page index is cast to the state: 0 becomes Formation, 3 becomes Support.
            mUIState = (UIState)nextPage;
            UpdateUI();
        }
        /// <summary>
        /// During a battle this goes back a page instead of to the main UI. Both paths hide models,
        /// send the formation and re-arm mInitManTempFlag.
        /// </summary>
        public void CloseUI()
        {
            if (MonoSingleton<BattleSys>.Inst.IsInBattle)
            {
                ReturnUI();
                return;
            }
            RenderTextureManager.HideAll();
            Singleton<FormationSys>.Inst.SendFormation();
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
            mInitManTempFlag = true;
        }
        public void ReturnUI()
        {
            RenderTextureManager.HideAll();
            Singleton<FormationSys>.Inst.SendFormation();
            MonoSingleton<UGUIManager>.Inst.LastPage();
            mInitManTempFlag = true;
        }
        /// <summary>
        /// 开队伍列表
        /// </summary>
        public void DoClickWarriorIcon(GameObject obj)
        {
            int posIdx = 0;
            switch (obj.name)
            {
                case "G01":
                    posIdx = 0;
                    break;
                case "G02":
                    posIdx = 1;
                    break;
                case "G03":
                    posIdx = 2;
                    break;
                case "G04":
                    posIdx = 3;
                    break;
                case "G05":
                    posIdx = 4;
                    break;
                case "G06":
                    posIdx = 5;
                    break;
            }
            switch (mUIState)
            {
                case UIState.Formation:
                    byte idx = Singleton<WarriorSys>.Inst.GetTeamLimitCount();
                    if (posIdx > idx)
                    {
                        return;
                    }
                    sBattlePosAy pos = Singleton<FormationSys>.Inst.GetFormation((byte)mNowTeam);
                    if (pos.batMan[posIdx].WIdx != 255)
                    {
                        mNowDragIndex = pos.batMan[posIdx].TeamPos;
                        UpdateChoose();
                    }
                    else
                        OpenWarriorList();
                    break;
                case UIState.Party:
                    sPartyPosMan[] posAy = Singleton<FormationSys>.Inst.GetPartyFormation();
                    if (posAy[posIdx].WarID != 0)
                    {
                        mNowDragIndex = posAy[posIdx].Pos;
                        UpdateChoose();
                    }
                    break;
            }
        }
        /// <summary>
        /// 无任务可接时的点击按钮
        /// </summary>
        public void DoClickNothingCanDoBtn()
        {
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
            Singleton<FormationSys>.Inst.SendFormation();
            if (Singleton<GPlayerData>.Inst.CheckFlagAy(814))
                GFunction.ClickUINavigate(InstructionType.Move, 10003);
             else
                GFunction.ClickUINavigate(InstructionType.Move, 10029);
        }
        /// <summary>
        /// 更多按钮
        /// </summary>
        public void DoClickChangeNowMan()
        {
            if (mUIState != UIState.Formation) return;
            sBattlePosAy posAy = Singleton<FormationSys>.Inst.GetFormation(Singleton<FormationSys>.Inst.GetNowTeampTeam());
            for (int i = 0; i < posAy.batMan.Length; i++)
            {
                if (posAy.batMan[i].TeamPos == mNowDragIndex && posAy.batMan[i].WIdx == 0)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(69973));
                    return;
                }
            }
            OpenWarriorChangeList();
        }
        /// <summary>
        /// 3路
        /// </summary>
        public void ChangeNowTeam(GameObject obj)
        {
            byte teamIdx = 0;
            switch (obj.name)
            {
                case "B01":
                    teamIdx = 0;
                    break;
                case "B02":
                    teamIdx = 1;
                    break;
                case "B03":
                    teamIdx = 2;
                    break;
            }
            if (mNowTeam == teamIdx)
                return;
            Singleton<FormationSys>.Inst.SetTeam(teamIdx);
            mNowTeam = teamIdx;
            ReSetAllModel();
            UpdateUI();
            Singleton<FormationSys>.Inst.SendFormation();
            if (mUIState == UIState.Formation || mUIState == UIState.Support)
                Singleton<FormationSys>.Inst.FormationChangeShow();
        }
        public void ReSetAllModel()
        {
            RenderTextureManager.HideAll();
        }
        /// <summary>
        /// ShowInfo shows a notice and Party does nothing. Otherwise it hides models and finds the
        /// warrior in the selected slot. If SendFormation returns true, only OpenWarriorUIFlag is
        /// set; otherwise UI015 opens at once.
        /// </summary>
        public void GoRoleInfoUI()
        {
            switch (mUIState)
            {
                case UIState.ShowInfo:
                    {
                        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(20541));
                        return;
                    }
                case UIState.Party:
                    {
                        return;
                    }
                default:
                    RenderTextureManager.HideAll();
                    {
                        sBattlePosAy pos = Singleton<FormationSys>.Inst.GetFormation((byte)mNowTeam);
                        for (int i = 0; i < pos.batMan.Length; i++)
                        {
                            if (pos.batMan[i].TeamPos == mNowDragIndex)
                            {
                                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
                                Singleton<WarriorSys>.Inst.SetNowRoleIdx(pos.batMan[i].WIdx);
                                if (Singleton<FormationSys>.Inst.SendFormation())
                                {
                                    Singleton<FormationSys>.Inst.OpenWarriorUIFlag = true;
                                }
                                else
                                {
                                    MonoSingleton<UGUIManager>.Inst.NextPage((int)EUI.UI015);
                                }
                                break;
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Opens the warrior list with kind 2 for an empty slot (and kind 3 in the change version
        /// below), Formation state only.
        /// </summary>
        void OpenWarriorList()
        {
            if (mUIState != UIState.Formation) return;
            MonoSingleton<UGUIManager>.Inst.NextPage((int)EUI.UI016, new int[] { 2 });
        }
        void OpenWarriorChangeList()
        {
            if (mUIState != UIState.Formation) return;
            MonoSingleton<UGUIManager>.Inst.NextPage((int)EUI.UI016, new int[] { 3 });
        }
        #endregion

        /// <summary>
        /// Selects the TeamPos of the current team's first battle entry.
        /// </summary>
        public void SetFirstChoose()
        {
            mNowDragIndex = Singleton<FormationSys>.Inst.GetBattleFormation((byte)mNowTeam, 0).TeamPos;
        }

        /// <summary>
        /// Colors all nine slots: the selected one yellow in Formation, or in Party by owning
        /// member (0 yellow, 1 Game_Color_61, 2 Game_Color_71), and every other slot black. In
        /// ShowInfo the selected slot's color is not set.
        /// </summary>
        private void UpdateChoose()
        {
            int idx = 0;
            for (int i = 0; i < MaxColliderCount; i++)
            {
                if (mNowDragIndex == i)
                {
                    switch (mUIState)
                    {
                        case UIState.Formation:
                            RenderTextureManager.SetModelChoose((byte)i, GColor.Yellow);
                            break;
                        case UIState.Party:
                            idx = mTeamPartyUI.SearchWarriorMemberNumByPos((byte)i);
                            switch (idx)
                            {
                                case 0: RenderTextureManager.SetModelChoose((byte)i, GColor.Yellow); break;
                                case 1: RenderTextureManager.SetModelChoose((byte)i, GColor.Game_Color_61); break;
                                case 2: RenderTextureManager.SetModelChoose((byte)i, GColor.Game_Color_71); break;
                            }
                            break;
                    }
                }
                else
                    RenderTextureManager.SetModelChoose((byte)i, GColor.Black);
            }
        }

        /// <summary>
        /// Plain opening: page 0 and Formation state, current team, floor textures, full redraw,
        /// then StartFormaUpFlag.
        /// </summary>
        protected override void OnShow(bool isShow)
        {
            if (isShow)
            {
                mNowPage = 0;
                mUIState = UIState.Formation;
                mNowTeam = Singleton<FormationSys>.Inst.GetNowTeampTeam();
                UpdateTexture();
                UpdateUI();
                Singleton<FormationSys>.Inst.StartFormaUpFlag();
            }
        }
        /// <summary>
        /// pageAy[0] is a 1-based page and pageAy[1] the state, so {1, 0} opens page 0 in
        /// Formation. When returning from the support role list (isMainOpen false), the previous
        /// page and state are kept and the flag is set back.
        /// </summary>
        protected override void OnShow(int[] pageAy)
        {
            if (isMainOpen)
            {
                mNowPage = (byte)(pageAy[0] - 1);
                mUIState = EnumUtil.ToEnum<UIState>(pageAy[1]);
            }
            else
                isMainOpen = true;
            mNowTeam = Singleton<FormationSys>.Inst.GetNowTeampTeam();
            UpdateTexture();
            switch (mUIState)
            {
                case UIState.Formation:
                case UIState.Support:
                    // InitManTemp runs only on the first show after a close or return.
                    if (mInitManTempFlag)
                    {
                        mInitManTempFlag = false;
                        Singleton<FormationSys>.Inst.InitManTemp();
                    }
                    UpdateUI();
                    break;
                case UIState.ShowInfo:
                    UpdateUI();
                    break;
                case UIState.Party:
                    // Party defers drawing to TeamParty.Init, which may leave the page when there
                    // is no team.
                    mTeamPartyUI.Init();
                    break;
            }

            if (mUIState == UIState.Formation)
                Singleton<FormationSys>.Inst.StartFormaUpFlag();
        }
        /// <summary>
        /// Draws the six slot icons for the current state. mOpenLvTextAy is indexed i-1 (icon 0 has
        /// no lock text), and mOnlineTxt is indexed i-2 (icons 0-1 have none).
        /// </summary>
        public void UpdateWarIcon()
        {
            byte opLimit = 0;
            sPartyPosMan[] tempPos;
            switch (mUIState)
            {
                case UIState.Formation:
                    sBattlePosAy pos = Singleton<FormationSys>.Inst.GetFormation((byte)mNowTeam);
                    opLimit = Singleton<WarriorSys>.Inst.GetTeamLimitCount();
                    for (int i = 0; i < mWarIcon.Length; i++)
                    {
                        if (i > 1)
                            mOnlineTxt[i - 2].gameObject.SetActive(false);
                        mWarIcon[i].color = GColor.Game_Color_0;
                        mWarIconColor[i].color = GColor.Game_Color_1;
                        if (mIconEffect[i] != null)
                            MonoSingleton<EffectSys>.Inst.Return(mIconEffect[i]);
                        mWarIcon[i].transform.SetLocalPositionY(0);
                        mWarIconBtn[i].interactable = true;
                        // Icons above the team limit are locked and show their unlock level from
                        // FormationLimitByPlayerLv[i]; for example, a limit of 3 locks icons 4 and
                        // 5. Icon 0 is never locked, so index i-1 stays valid.
                        if (i > opLimit)
                        {
                            mWarIcon[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk035");
                            mWarIcon[i].rectTransform.sizeDelta = new Vector2(42f, 42f);
                            mWarIcon[i].transform.SetLocalPositionY(8);
                            mWarIconBtn[i].interactable = false;
                            mOpenLvTextAy[i - 1].gameObject.SetActive(true);
                            mOpenLvTextAy[i - 1].text = string.Format(GText.Get(20008), GConst.FormationLimitByPlayerLv[i]);
                        }
                        else
                        {
                            if (i > 0)
                                mOpenLvTextAy[i - 1].gameObject.SetActive(false);
                            if (pos.batMan[i].WIdx != 255)
                            {
                                sSaveMan MData = Singleton<GPlayerData>.Inst.GetWarrior(pos.batMan[i].WIdx);
                                mWarIcon[i].sprite = GFunction.GetWarriorIcon(MData.ID);
                                mWarIcon[i].rectTransform.sizeDelta = new Vector2(64f, 64f);
                            }
                            else
                            {
                                mWarIcon[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk036");
                                mWarIcon[i].rectTransform.sizeDelta = new Vector2(42f, 42f);
                                // Empty unlocked slots get looping effect 55, returned at the
                                // start of the next call.
                                mIconEffect[i] = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 55, true, mWarIcon[i].transform);
                            }
                        }
                    }
                    break;
                case UIState.Party:
                    // Party: icon pairs 0-1, 2-3 and 4-5 are colored by member, matching the
                    // member * 2 + entry layout of the party formation.
                    tempPos = Singleton<FormationSys>.Inst.GetPartyFormation();
                    for (int i = 0; i < mWarIcon.Length; i++)
                    {
                        if (mIconEffect[i] != null)
                            MonoSingleton<EffectSys>.Inst.Return(mIconEffect[i]);
                        switch (i)
                        {
                            case 0:
                            case 1:
                                mWarIconColor[i].color = GColor.Game_Color_51;
                                break;
                            case 2:
                            case 3:
                                mWarIconColor[i].color = GColor.Game_Color_61;
                                break;
                            case 4:
                            case 5:
                                mWarIconColor[i].color = GColor.Game_Color_71;
                                break;
                        }
                        mWarIcon[i].transform.SetLocalPositionY(0);
                        if (i > 0)
                            mOpenLvTextAy[i - 1].gameObject.SetActive(false);
                        if (i > 1)
                            mOnlineTxt[i - 2].gameObject.SetActive(false);
                        if (tempPos[i].WarID != 0)
                        {
                            mWarIcon[i].sprite = GFunction.GetWarriorIcon(tempPos[i].WarID);
                            mWarIcon[i].rectTransform.sizeDelta = new Vector2(64f, 64f);
                            // Online value 1 draws the icon normally; values 2 and 3 show a status
                            // text and dim the icon, but only for icons 2-5.
                            switch (mTeamPartyUI.SearchWarriorOnlineByPos(tempPos[i].Pos))
                            {
                                case 1:
                                    mWarIcon[i].color = GColor.Game_Color_0;
                                    break;
                                case 2:
                                    if (i > 1)
                                    {
                                        mOnlineTxt[i - 2].gameObject.SetActive(true);
                                        mOnlineTxt[i - 2].text = GText.Get(220078);
                                        mWarIcon[i].color = GColor.Game_Color_3;
                                    }
                                    break;
                                case 3:
                                    if (i > 1)
                                    {
                                        mOnlineTxt[i - 2].gameObject.SetActive(true);
                                        mOnlineTxt[i - 2].text = GText.Get(220101);

                                        mWarIcon[i].color = GColor.Game_Color_3;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            mWarIcon[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk118");
                            mWarIcon[i].rectTransform.sizeDelta = new Vector2(42f, 42f);
                        }
                    }
                    break;
                case UIState.ShowInfo:
                    tempPos = Singleton<FormationSys>.Inst.GetPartyFormation();
                    // ShowInfo uses the team limit for a stored player level rather than the
                    // current one.
                    opLimit = Singleton<WarriorSys>.Inst.GetTeamLimitCount(Singleton<FormationSys>.Inst.GetPlayerLvTemp());

                    for (int i = 0; i < mWarIcon.Length; i++)
                    {
                        if (i > 1)
                            mOnlineTxt[i - 2].gameObject.SetActive(false);
                        mWarIcon[i].transform.SetLocalPositionY(0);
                        if (i > opLimit)
                        {
                            mWarIcon[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk035");
                            mWarIcon[i].rectTransform.sizeDelta = new Vector2(42f, 42f);
                            mWarIcon[i].transform.SetLocalPositionY(8);
                            mWarIconBtn[i].interactable = false;
                            mOpenLvTextAy[i - 1].gameObject.SetActive(true);
                            mOpenLvTextAy[i - 1].text = string.Format(GText.Get(20008), GConst.FormationLimitByPlayerLv[i]);
                        }
                        else
                        {
                            if (i > 0)
                                mOpenLvTextAy[i - 1].gameObject.SetActive(false);
                            if (tempPos[i].WarID != 0)
                            {
                                mWarIcon[i].sprite = GFunction.GetWarriorIcon(tempPos[i].WarID);
                                mWarIcon[i].rectTransform.sizeDelta = new Vector2(64f, 64f);
                            }
                            else
                            {
                                mWarIcon[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk036");
                                mWarIcon[i].rectTransform.sizeDelta = new Vector2(42f, 42f);
                            }
                        }
                    }
                    break;
            }
        }
        private void UpdateTexture()
        {
            TextureManager.Load("T_Formation_1", mFloorImg);
            TextureManager.Load("T_Formation_2", mTargetFloorImg, false);
            TextureManager.Load("T_002", mRawImage2);
        }
        /// <summary>
        /// Starts model loading and resets the drag state, so a refresh during a drag ends it.
        /// </summary>
        public void UpdateModel()
        {
            CoroutineMgr.StartCoroutineEx(ShowModel());
            mDragState = DragState.Wait;
        }
        /// <summary>
        /// Order: formation info, page objects, state-specific layout, team button tints, then
        /// colliders.
        /// </summary>
        public void UpdateUI()
        {
            UpdateUseInfo();
            UpdatePageObj();
            switch (mUIState)
            {
                case UIState.Formation:
                case UIState.Party:
                case UIState.ShowInfo:
                    mTitleObj.anchoredPosition = new Vector2(220, mTitleObj.anchoredPosition.y);
                    mWarText.text = GText.Get(69942);
                    mLeaderText.text = GText.Get(69940);

                    if (mUIState != UIState.Formation)
                    {
                        // Outside Formation the model root moves to x 133, which the Party drag
                        // offsets by -133.
                        mMgrObj.transform.localPosition = new Vector3(133, -60, 0);
                        if (mUIState == UIState.ShowInfo) mTitleName.text = GText.Get(21064);
                        else if (mUIState == UIState.Party)
                        {
                            mWarText.text = GText.Get(220178);
                            mLeaderText.text = GText.Get(20683);
                            mTitleName.text = GText.Get(220177);
                            mTitleObj.anchoredPosition = new Vector2(260, mTitleObj.anchoredPosition.y);
                        }
                    }

                    else
                    {
                        BtnArrow.transform.SetLocalPositionX(180);
                        mTitleName.text = GText.Get(21064);
                        mMgrObj.transform.localPosition = new Vector3(0, -60, 0);
                        // Below player level 8 the formation slot shows a locked placeholder and
                        // its button is disabled, overriding what UpdateUseInfo just wrote.
                        if (Singleton<GPlayerData>.Inst.Level.Lv < 8)
                        {
                            mUseName.text = GText.Get(21662);
                            mUseImage.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_65532");
                            mUseImage.rectTransform.sizeDelta = new Vector2(67f, 67f);
                            mUseImage.transform.parent.GetComponent<UnityEngine.UI.Button>().interactable = false;
                        }
                        else
                            mUseImage.transform.parent.GetComponent<UnityEngine.UI.Button>().interactable = true;
                    }

                    mTeamPartyUI.MemberObj.SetActive(false);
                    mDragGroup.SetActive(true);
                    mChangeWarBtn.gameObject.SetActive(true);
                    mInfoBtn.SetActive(true);
                    mDoNothingGroup.SetActive(true);
                    GoldObj.SetActive(false);
                    // These three objects are visible only in the Formation state.
                    mUseFormationObj.SetActive(mUIState == UIState.Formation);
                    mPageBtnObj[3].gameObject.SetActive(mUIState == UIState.Formation);
                    mNowTeamBtn.SetActive(mUIState == UIState.Formation);
                    // The selection must be set before icons and models are drawn; ShowModel reads
                    // mUIState to choose its data source.
                    SetFirstChoose();
                    UpdateWarIcon();
                    UpdateModel();
                    Singleton<FormationSys>.Inst.SetTargetFloorActive(false);
                    break;
                // Support hides the member panel and hands drawing to the support Init, which
                // queries prices and then redraws the slots.
                case UIState.Support:
                    CloseMemberObj();
                    mWarriotSupportUI.Init();
                    mTitleName.text = GText.Get(20075);
                    BtnArrow.transform.SetLocalPositionX(312);
                    GoldObj.SetActive(true);
                    break;
            }

            // The current team's button and its "L01" text are white, and the others gray.
            for (byte i = 0; i < mTeamBtnObj.Length; i++)//上面UI的变色
            {
                UnityEngine.Color iconColor = mNowTeam == i ? UnityEngine.Color.white : UnityEngine.Color.gray;
                mTeamBtnObj[i].GetComponent<Image>().color = iconColor;
                mTeamBtnObj[i].transform.Find("L01").GetComponent<Text>().color = iconColor;
            }
            Singleton<FormationSys>.Inst.ReNewWarriorCollider();
        }

        /// <summary>
        /// Shows only the mNowPage object, grays every page button, then highlights the current
        /// one.
        /// </summary>
        private void UpdatePageObj()
        {
            for (byte i = 0; i < mPageObj.Length; i++)
            {
                if (mPageObj[i] != null)
                    mPageObj[i].SetActive(i == mNowPage);
                if (mPageBtnObj[i] != null)
                    mPageBtnObj[i].gameObject.GetComponent<Image>().color = Color.gray;
            }
            mPageBtnObj[mNowPage].gameObject.GetComponent<Image>().color = GColor.Game_Color_0;
        }
        /// <summary>
        /// Formation and Party show the formation item at NowUseIdx, ShowInfo shows a stored one,
        /// and Support keeps the default item with ID 0, which draws the placeholder.
        /// </summary>
        private void UpdateUseInfo()
        {
            Singleton<FormationSys>.Inst.UpdateFormationList();
            sSaveItem tempItem = new sSaveItem();
            switch (mUIState)
            {
                case UIState.Formation:
                    tempItem = Singleton<FormationSys>.Inst.GetFormationListByBagIdx(Singleton<FormationSys>.Inst.NowUseIdx).Item;
                    break;
                case UIState.Party:
                    tempItem = Singleton<FormationSys>.Inst.GetFormationListByBagIdx(Singleton<FormationSys>.Inst.NowUseIdx).Item;
                    break;
                case UIState.ShowInfo:
                    tempItem = Singleton<FormationSys>.Inst.GetUseFormationTemp();
                    break;
            }

            if (tempItem.ID != 0)
            {
                sItemType itemData = Singleton<GData>.Inst.GetItemType(tempItem.ID);
                // The item's SetOfEquip is used as the formation id; an unknown formation (ID 0)
                // leaves the old texts in place.
                sFormationType tempFormationType = Singleton<GData>.Inst.GetFormationData((byte)itemData.SetOfEquip);
                if (tempFormationType.ID != 0)
                {
                    mUseImage.sprite = GFunction.GetFormationIcon(tempFormationType.IconNo);
                    mUseImage.rectTransform.sizeDelta = new Vector2(67f, 67f);
                    mUseName.text = GText.Get(tempFormationType.NameStr);
                    // GrowLv is shown plus one, so grow level 0 reads as level 1.
                    mUseLv.text = string.Format(GText.Get(20008), tempItem.GrowLv + 1);
                    mUseApt.text = GFunction.GetFormationAptStr2((byte)tempItem.AttrAy[0]);
                    mUseAptBack.color = GColor.GetColorLv((byte)(tempItem.AttrAy[0] + 1));
                    var str = new StringBuilder();
                    str.Length = 0;
                    string color = string.Empty, value = string.Empty, effectStr = string.Empty;
                    float vaule = 0;
                    // Up to four effects, skipping ValueKind 0. Each value is Base + Up * GrowLv
                    // floored; base 20, up 5, grow 3 gives 35.
                    for (int i = 0; i <= 3; i++)
                    {
                        if (tempFormationType.EffectAy[i].ValueKind == 0)
                            continue;
                        vaule = Mathf.FloorToInt(tempFormationType.EffectAy[i].BaseValue + tempFormationType.EffectAy[i].UpValue * tempItem.GrowLv);
                        color = GetKindStr(tempFormationType.EffectAy[i].TargetKind) + GFunction.ItemEffect(tempFormationType.EffectAy[i].ValueKind);
                        // Kinds 29 and above are per-mille values shown as percent: 35 becomes
                        // floor(3.5) = 3%.
                        if (tempFormationType.EffectAy[i].ValueKind >= 29)
                            value = "+" + Mathf.FloorToInt (vaule / 10) + "%\n";
                        else
                            value = "+" + vaule + "\n";

                        effectStr = color + value;
                        // Effects up to index AttrAy[0] are yellow and the rest gray, so an
                        // aptitude of 1 lights effects 0 and 1.
                        if (i <= tempItem.AttrAy[0])
                            effectStr = GText.ColorText(effectStr, GColor.Yellow);
                        else
                            effectStr = GText.ColorText(effectStr, GColor.Game_Color_91);
                        str.Append(effectStr);
                    }
                    mUseInfo.text = str.ToString();
                }
            }
            else
            {
                // No formation in use: placeholder icon and texts with four "--" rows.
                mUseImage.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk036");
                mUseImage.rectTransform.sizeDelta = new Vector2(42f, 42f);
                mUseName.text = GText.Get(20084);
                mUseLv.text = string.Format(GText.Get(20008), "-");
                mUseApt.text = GText.Get(69990);
                var str = new StringBuilder();
                str.Length = 0;
                string effectStr = string.Empty;
                for (int i = 0; i <= 3; i++)
                {
                    effectStr = "   --\n";
                    str.Append(effectStr);
                }
                mUseInfo.text = str.ToString();

            }

        }
        public string GetKindStr(byte kind)
        {
            // Text id is 69800 plus kind; kind 2 reads text 69802.
            uint nameValue = 69800u + kind;
            return GText.Get(nameValue);
        }
        #region Fromation
        /// <summary>
        /// 阵法选择UI
        /// </summary>
        public void OpenFormationList()
        {
            // ShowInfo can't open the list, and an empty list shows a notice. Opening UI029 pauses
            // Update's input handling while it is visible.
            if (mUIState == UIState.ShowInfo) return;
            Singleton<FormationSys>.Inst.UpdateFormationList();
            if (Singleton<FormationSys>.Inst.GetFormationListCount() == 0)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(21172));
                return;
            }
            mDragGroup.SetActive(false);
            MonoSingleton<UGUIManager>.Inst.OpenUI((int)EUI.UI029, new int[2]);
        }
        public void SetFormaUpBtnLab(byte state)
        {
            // Only state 2 shows the dot; state 0 and any unknown state use the same label.
            switch (state)
            {
                case 0:
                    mFormaUpBtnText.text = GText.Get(20080);
                    mFormaUpDot.SetActive(false);
                    break;
                case 1:
                    mFormaUpBtnText.text = GText.Get(20081);
                    mFormaUpDot.SetActive(false);
                    break;
                case 2:
                    mFormaUpBtnText.text = GText.Get(20009);
                    mFormaUpDot.SetActive(true);
                    break;
                default:
                    mFormaUpBtnText.text = GText.Get(20080);
                    mFormaUpDot.SetActive(false);
                    break;
            }
        }
        #endregion
        #region Party
        /// <summary>
        /// Sets the member object.
        /// 队伍相关
        /// </summary>
        /// <param name="pos">Position.</param>
        public void SetMemberObj(byte pos)
        {
            // pos is a 0-based slot. idx is the battle entry whose TeamPos matches (the last match
            // wins) and also indexes FormationSys.mManTemp for the power value; no match (255) or
            // an empty warrior hides the panel.
            byte idx = 255;
            sBattlePosAy posAy = Singleton<FormationSys>.Inst.GetFormation(Singleton<FormationSys>.Inst.GetNowTeampTeam());
            for (int i = 0; i < posAy.batMan.Length; i++)
            {
                if (posAy.batMan[i].TeamPos == pos)
                {
                    idx = (byte)i;
                }
            }
            if (idx == 255)
            {
                mTeamPartyUI.MemberObj.SetActive(false);
                return;
            }
            sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(posAy.batMan[idx].WIdx);
            sManTemp manTemp = Singleton<FormationSys>.Inst.mManTemp[idx];
            sWarriorType manType = Singleton<GData>.Inst.GetWarriorData(man.ID);
            if (man.ID == 0)
            {
                mTeamPartyUI.MemberObj.SetActive(false);
                return;
            }
            D.error("idx : " + idx + "   Widx:" + posAy.batMan[idx].WIdx + "  PosIdx" + pos);
            string tempStr = GText.ColorText(GText.Get(manType.Name), GFunction.GetWarColorLv(manType.Rarity));
            mTeamPartyUI.MemberName.text = string.Format(GText.Get(21629), tempStr, man.Level.Lv);
            mTeamPartyUI.MemberPower.rectTransform.anchoredPosition = new Vector2(46, -10);
            mTeamPartyUI.MemberPower.text = string.Format("<color=#FF5943FF>{0}</color>", manTemp.BattlePoint);
            mTeamPartyUI.MemberIcon.sprite = GFunction.GetJobIcon(manType.Job);
            mTeamPartyUI.MemberObj.SetActive(true);
            // The panel sits at the slot position offset by +10 x and +170 y, at z -500.
            mTeamPartyUI.MemberObj.transform.localPosition = new Vector3(Singleton<FormationSys>.Inst.GetFormationPos(pos).x + 10,
                Singleton<FormationSys>.Inst.GetFormationPos(pos).y + 170,
                -500);
        }
        public void CloseMemberObj()
        {
            mTeamPartyUI.MemberObj.SetActive(false);
        }
        #endregion

        /// <summary>
        /// For each of the nine slots, finds the warrior placed there (team data in Formation,
        /// party data otherwise). Slots with no appearance are skipped without being counted, and
        /// each load is counted before it starts. The loop runs within a single frame, with yield
        /// break at the end.
        /// </summary>
        private IEnumerator ShowModel()
        {
            sBattlePosAy pos = Singleton<FormationSys>.Inst.GetFormation((byte)mNowTeam);
            sPartyPosMan[] party = Singleton<FormationSys>.Inst.GetPartyFormation();
            ushort appIdx = 0;
            byte sex = 0;
            sSaveMan man;
            sWarriorType manType;
            Appearance app = new Appearance();
            mLoadModelCount = 0;
            mWaitModelCount = 0;
            mWaitModelFlag = true;
            for (int i = 0; i < MaxColliderCount; i++)
            {
                appIdx = 0;
                man = new sSaveMan();
                manType = new sWarriorType();
                switch (mUIState)
                {
                    case UIState.Formation:
                        for (int j = 0; j < pos.batMan.Length; j++)
                        {
                            if (pos.batMan[j].TeamPos == i)
                            {
                                if (pos.batMan[j].WIdx == 255) continue;
                                man = Singleton<GPlayerData>.Inst.GetWarrior(pos.batMan[j].WIdx);
                                if (man.ID == 0) continue;
                                manType = Singleton<GData>.Inst.GetWarriorData(man.ID);
                                if (manType.ID == 0) continue;
                                // Formation evolution levels are 1-based here, so level 1 uses
                                // EvoModule[0]. Party entries use the same 1-based mapping.
                                appIdx = manType.EvoModule[man.EvoLevel.Lv - 1];
                                sex = manType.Sex;
                            }
                        }
                        // appIdx 0 means nothing to show, so the slot is skipped without starting
                        // a load.
                        if (appIdx != 0)
                            app = new Appearance((uint)appIdx, manType, (man.EvoLevel.Lv - 1));
                        else
                            continue;
                        break;
                    case UIState.Party:
                    case UIState.ShowInfo:
                        byte evoLv = 0;
                        for (byte j = 0; j < party.Length; j++)
                        {
                            if (party[j].Pos == i)
                            {
                                if (party[j].WarID == 0) continue;
                                // EvoLv 0 is skipped because EvoModule is read at EvoLv - 1.
                                if (party[j].EvoLv == 0) continue;
                                manType = Singleton<GData>.Inst.GetWarriorData(party[j].WarID);
                                appIdx = manType.EvoModule[(int)party[j].EvoLv - 1];
                                sex = manType.Sex;
                                evoLv = party[j].EvoLv;
                            }
                        }
                        if (appIdx != 0)
                            app = new Appearance((uint)appIdx, manType, evoLv - 1);
                        else
                            continue;
                        break;
                }
                // Counting before the load starts keeps mLoadModelCount equal to the number of
                // LoadEnd calls Update waits for.
                mLoadModelCount++;
                CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(i, mMgrObj.transform, app, LoadEnd, true));
            }
            yield break;
        }
        /// <summary>
        /// Load callback: places the model at its slot position with a fixed rotation and a scale
        /// of 70, and counts it as done. In Party the model is tinted by the owner's online value:
        /// 1 normal, 2 or 3 dimmed.
        /// </summary>
        public void LoadEnd(int idx, GameObject obj)
        {
            obj.transform.localPosition = Singleton<FormationSys>.Inst.GetFormationPos((byte)idx);
            obj.transform.localEulerAngles = new Vector3(14, 220, 9);
            obj.transform.localScale = new Vector3(70, 70, 70);
            mWaitModelCount++;
            switch (mUIState)
            {
                case UIState.Party:
                    switch (mTeamPartyUI.SearchWarriorOnlineByPos((byte)idx))
                    {
                        case 1:
                            RenderTextureManager.SetModelColor((byte)idx, GColor.Game_Color_0);
                            break;
                        case 2:
                        case 3:
                            RenderTextureManager.SetModelColor((byte)idx, GColor.Game_Color_3);
                            break;
                    }
                    break;
                default:
                    break;
            }
            D.log("Wait Model Count : " + mWaitModelCount);
        }
    }
}
