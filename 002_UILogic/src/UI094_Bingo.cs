/*
 * Runs the bingo screen. Button clicks go to the BingoSys singleton, SetBingoUI sets the panels
 * and buttons from BingoSys.curStatus, and Update animates each frame. In Move, a light effect
 * steps cell by cell over bgAy while three slot icons scroll. After RunMoveLoopCount laps the
 * status becomes Stop: the light slows for RunStopLoopCount laps, then steps until it lands on
 * rewardIdxAy[rewardNum - 1]. Landing sets isTime, which starts DelayTime; the slot icons settle
 * and, after 1.5 s, either another draw starts in Move or, once rewardNum reaches rewardCount, the
 * status becomes Reward. BingoSys's curIdx, frameCount, rewardNum, isTime and isStop, and the
 * local loop counter, are reset at each of these transitions.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class UI094_Bingo : BaseUGUI
{
    #region Inspector Variables

    [Header("規則跟獎項")]
    public GameObject pnl_Rule;
    public GameObject pnl_Award;
    [Header("Text")]
    public Text txtTitle;
    public Text coinNumTxt;
    public Text insertCoinTxt;
    public Text ruleTxt;

    #region InfoRegion
    public Text[] infoTxtAy = new Text[6];
    public Text[] spTxtAy = new Text[6];
    #endregion

    #region BINGOInfo
    [Header("Map")]
    public RawImage mapBG;
    /// <summary>
    /// Holds one entry per map cell, sized from infoMapAy when the field initializers run; iconAy,
    /// bgAy and rewardBgAy share that index, and bgAy's positions are also the path the slot light
    /// follows.
    /// </summary>
    public Image[] iconAy = new Image[Singleton<BingoSys>.Inst.infoMapAy.Length];
    public Image[] bgAy = new Image[Singleton<BingoSys>.Inst.infoMapAy.Length];
    public Image[] rewardBgAy = new Image[Singleton<BingoSys>.Inst.infoMapAy.Length];
    /// <summary>
    /// The three slot columns; spIconAy, spBgAy and bigAwardLightAy are indexed in parallel, since
    /// the light loops use spBgAy.Length to index bigAwardLightAy.
    /// </summary>
    public Image[] spIconAy = new Image[3];
    public Image[] spBgAy = new Image[3];
    /// <summary>
    /// Pool of sprites the scrolling slots pick from at random, filled in OnLoadComplete from the
    /// award list.
    /// </summary>
    public List<Sprite> bingoIconList = new List<Sprite>();
    public Button[] btnAy = new Button[7];
    public Button btnBG;
    public Button[] slotAy = new Button[20];
    #endregion
    #endregion Inspector Variables


    #region Constant
    /// <summary>
    /// Effect id used for the moving slot light and the three big-award lights; BINGO_BIG_LIGHT_ID
    /// marks landed non-basic cells.
    /// </summary>
    public const ushort BINGO_LIGHT_ID = 67;
    public const ushort BINGO_BIG_LIGHT_ID = 68;
    public enum EBingo_OnClick : byte
    {
        Back = 0,
        ChangeBingoMap = 1,
        SetDouble = 2,
        ChargeBingoCoin = 3,
        UseCoin = 4,
        PlayBingo = 5,
        Info = 6,
        ShowReward = 7,
    }
    public const byte LOOP_COUNT = 3;
    // 設定BINGO大圖地圖圖片名稱=T_046
    public const string BINGO_TEXTURE_NAME = "T_046";
    // 設定BINGO Button底圖名稱
    public const string BTN_ORANGE = "but01";
    public const string BTN_GREEN = "but02";
    public const string BTN_RED = "but03";
    public const string BTN_GRAY = "but04";
    // 設定BINGO未知底圖名稱
    public const string ICON_GRAY = "bk044";
    #endregion

    #region Private Variables
    #region 光
    public EffectData slotLight = new EffectData();
    /// <summary>
    /// Counts full laps of the light in the current phase; it is set back to 0 when the Move phase
    /// ends and on every draw or reward transition.
    /// </summary>
    private int loop;

    /// <summary>
    /// Effects for landed non-basic cells, keyed by the rewardNum of the draw that hit them, so
    /// each draw adds at most one and ClearBingoMap can return them all.
    /// </summary>
    private Dictionary<int, EffectData> bingoMapawardDic = new Dictionary<int, EffectData>();
    public EffectData[] bigAwardLightAy = new EffectData[3];
    #endregion

    #region Slot控制區
    /// <summary>
    /// Counts how often a slot icon has wrapped past the top during StopBingoSlot; the slot result
    /// is shown once it exceeds the number of icons.
    /// </summary>
    private int stopIcon;
    /// <summary>
    /// Per-column speed multipliers, so the three slot columns scroll at different rates (1.2, 1.8
    /// and 1.4 times the base speed).
    /// </summary>
    public float[] randSpeedAy = new float[3] { 1.2f, 1.8f, 1.4f };
    public float MoveLoopCount = 1;
    public float StopLoopCount = 1;
    /// <summary>
    /// Number of Update calls between light steps while moving; SlotSlowFrame and SlotStopFrame are
    /// larger, so the light slows down as it nears the result.
    /// </summary>
    public float SlotFrame = 2f;
    public float SlotSlowFrame = 4f;
    public float SlotStopFrame = 16;

    #region 四張以上
    public float MuchMoveLoopCount = 1;
    public float MuchStopLoopCount = 1;
    public float MuchSlotFrame = 2f;
    public float MuchSlotSlowFrame = 4f;
    public float MuchSlotStopFrame = 16;
    #endregion

    /// <summary>
    /// Run* values are the timing actually used by Update. InitBingoLight copies either the
    /// single-reward set or the Much* set into them at the start of a play.
    /// </summary>
    private float RunMoveLoopCount = 1;
    private float RunStopLoopCount = 1;
    private float RunSlotFrame = 2f;
    private float RunSlotSlowFrame = 4f;
    private float RunSlotStopFrame = 16;

    public float bingoSlotSpeed = 2;
    public float bingoSlotSlowSpeed = 1.5f;
    /// <summary>
    /// Set when the light first moves in a draw; MoveBingoSlot does nothing until then, and
    /// DelayTime clears it before the next draw.
    /// </summary>
    private bool startMoveLight;
    /// <summary>
    /// Marks that a DelayTime coroutine should act after its wait; the first one to finish clears
    /// it, so later ones stop there.
    /// </summary>
    private bool loopReset;
    #endregion
    #endregion Private Variables


    #region UI
    /// <summary>
    /// The int comes from the button binding and is cast straight to EBingo_OnClick; values with no
    /// case are ignored.
    /// </summary>
    public void OnClickEvent(int idx)
    {
        switch ((EBingo_OnClick)idx)
        {
            case EBingo_OnClick.Back:
                MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
                break;
            case EBingo_OnClick.ChangeBingoMap:
                Singleton<BingoSys>.Inst.ChangeBingoMap();
                break;
            case EBingo_OnClick.SetDouble:
                Singleton<BingoSys>.Inst.SetDouble();
                break;
            case EBingo_OnClick.ChargeBingoCoin:
                Singleton<BingoSys>.Inst.ChargeBingoCoin();
                break;
            case EBingo_OnClick.UseCoin:
                Singleton<BingoSys>.Inst.PrepareCoin();
                break;
            case EBingo_OnClick.PlayBingo:
                Singleton<BingoSys>.Inst.PlayBingo();
                break;
            case EBingo_OnClick.Info:
                Singleton<BingoSys>.Inst.ShowAwardInfo();
                break;
            // Skips the animation: it does the same reset as the last branch of DelayTime, with
            // rewardNum and loop zeroed so the next play starts from scratch.
            case EBingo_OnClick.ShowReward:
                Singleton<BingoSys>.Inst.SetBingoUI(BingoSys.EBingo_Status.Reward);
                Singleton<BingoSys>.Inst.isTime = false;
                Singleton<BingoSys>.Inst.rewardNum = 0;
                loop = 0;
                break;
        }

    }

    public void SetBingoUI()
    {
        // Baseline for every status: the use-coin and play buttons are shown and btnBG is hidden,
        // and the cases below then change what they need.
        coinNumTxt.text = Singleton<BingoSys>.Inst.bingoCoinShow.ToString();
        // Shows the draws still left; for example, with insertCountShow 3 and rewardNum 1 the
        // format gets 2.
        insertCoinTxt.text = string.Format(GText.Get(39517), Singleton<BingoSys>.Inst.insertCountShow - Singleton<BingoSys>.Inst.rewardNum);
        btnAy[4].gameObject.SetActive(true);
        btnAy[5].gameObject.SetActive(true);
        btnBG.gameObject.SetActive(false);
        switch (BingoSys.curStatus)
        {
            case BingoSys.EBingo_Status.NotReady:
                {
                    // A pending repay notice is shown once, and its flag is cleared before the
                    // message so it does not repeat on the next refresh.
                    if (Singleton<BingoSys>.Inst.bingoCoinRepay)
                    {
                        Singleton<BingoSys>.Inst.bingoCoinRepay = false;
                        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Floating, GText.Get(39525));
                    }
                    Singleton<BingoSys>.Inst.Clear();
                    ClearBingoMap();
                    pnl_Rule.gameObject.SetActive(true);
                    pnl_Award.gameObject.SetActive(false);
                    SetBingoButton(btnAy[4], Singleton<BingoSys>.Inst.HaveCoin(), BTN_ORANGE);
                    btnAy[5].gameObject.SetActive(false);
                    SetBingoButton(btnAy[3], true, BTN_GREEN);
                    SetBingoButton(btnAy[1], false, BTN_GRAY);
                    SetBingoButton(btnAy[2], false, BTN_GRAY);
                }
                break;
            case BingoSys.EBingo_Status.Ready:
                {
                    pnl_Rule.gameObject.SetActive(false);
                    pnl_Award.gameObject.SetActive(true);
                    btnAy[4].gameObject.SetActive(false);
                    SetBingoButton(btnAy[5], true, BTN_ORANGE);
                    SetBingoButton(btnAy[3], true, BTN_GREEN);
                    SetBingoButton(btnAy[1], Singleton<BingoSys>.Inst.HaveCoin(), BTN_GREEN);
                    SetBingoButton(btnAy[2], Singleton<BingoSys>.Inst.HaveCoin(), BTN_RED);
                    Singleton<BingoSys>.Inst.RefreshBingoButton();
                }
                break;
            // InitBingoLight runs before the buttons are disabled; every action button is grayed,
            // and btnBG is active only in this state.
            case BingoSys.EBingo_Status.Move:
                {
                    InitBingoLight();
                    pnl_Rule.gameObject.SetActive(false);
                    pnl_Award.gameObject.SetActive(true);
                    btnAy[4].gameObject.SetActive(false);
                    SetBingoButton(btnAy[5], false, BTN_GRAY);
                    SetBingoButton(btnAy[3], false, BTN_GRAY);
                    SetBingoButton(btnAy[1], false, BTN_GRAY);
                    SetBingoButton(btnAy[2], false, BTN_GRAY);
                    btnBG.gameObject.SetActive(true);
                }
                break;
            // Stop changes nothing on screen; Update drives that phase.
            case BingoSys.EBingo_Status.Stop:
                {

                }
                break;
            // Reward shows the result messages, then clears BingoSys state, puts the light index
            // back to cell 0 and hides the slot light.
            case BingoSys.EBingo_Status.Reward:
                {
                    Singleton<BingoSys>.Inst.ShowBingoMSG();
                    Singleton<BingoSys>.Inst.ShowRewardRes();
                    Singleton<BingoSys>.Inst.Clear();
                    Singleton<BingoSys>.Inst.curIdx = 0;
                    slotLight.Hide();
                }
                break;
        }
    }

    /// <summary>
    /// Disabling the Button component blocks clicks but keeps the button visible; an inactive
    /// button always gets the gray sprite, whatever color is passed.
    /// </summary>
    public void SetBingoButton(Button btn, bool active, string color = BTN_GRAY)
    {
        btn.enabled = active;
        if (active == true)
        {
            btn.image.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(color);
        }
        else
        {
            btn.image.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_GRAY);
        }
    }

    public void ShowBlankBingoMap()
    {
        for (int i = 0; i < Singleton<BingoSys>.Inst.infoMapAy.Length; ++i)
        {
            iconAy[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(GConst.UNKNOWN_ICON_STR);
        }
    }

    /// <summary>
    /// Item hints and role popups open only in Ready, so cell taps do nothing while the light is
    /// running or results are shown.
    /// </summary>
    public void OnClick_SlotItemHint(ushort itemID)
    {
        if (BingoSys.curStatus == BingoSys.EBingo_Status.Ready)
        {
            GFunction.ItemHint(itemID);
        }
    }

    private void OnClick_OpenSlotRoleUI(ushort ID)
    {
        if (BingoSys.curStatus == BingoSys.EBingo_Status.Ready)
        {
            Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(ID, null);
        }
    }

    /// <summary>
    /// First pass fills cell icons and tap handlers for keys 0 to infoMapDic.Count - 1; second pass
    /// fills the text rows from infoMapAy.
    /// </summary>
    public void ShowBingoMap()
    {
        sItemType itemType = new sItemType();
        for (int i = 0; i < Singleton<BingoSys>.Inst.infoMapDic.Count; ++i)
        {
            itemType = Singleton<GData>.Inst.GetItemType(Singleton<BingoSys>.Inst.infoMapDic[i].ItemID);
            if (itemType.ID > 0)
            {
                // For the SRWC item type, ItemNum holds a warrior ID rather than a count, so the
                // icon, frame (rarity + 1) and tap handler come from the warrior data.
                if (Singleton<BingoSys>.Inst.infoMapDic[i].ItemID == (byte)EItemCountType.SRWC)
                {
                    ushort WarID = (ushort)Singleton<BingoSys>.Inst.infoMapDic[i].ItemNum;
                    iconAy[i].sprite = GFunction.GetWarriorIcon(WarID);
                    bgAy[i].sprite = GFunction.GetColorLvIcon((byte)(Singleton<GData>.Inst.GetWarriorData(WarID).Rarity + 1));
                    GFunction.SetButtonListen(ref slotAy[i], OnClick_OpenSlotRoleUI, WarID);
                }
                else
                {
                    iconAy[i].sprite = GFunction.GetItemIcon(itemType.ID);
                    bgAy[i].sprite = GFunction.GetColorLvIcon(itemType.ColorLv);
                    GFunction.SetButtonListen(ref slotAy[i], OnClick_SlotItemHint, Singleton<BingoSys>.Inst.infoMapDic[i].ItemID);
                }
                D.log(Singleton<BingoSys>.Inst.infoMapAy[i].ItemID + GText.Get(itemType.Name) + "x" + Singleton<BingoSys>.Inst.infoMapAy[i].ItemNum);
            }
        }

        for (int i = 0; i < Singleton<BingoSys>.Inst.infoMapAy.Length; ++i)
        {
            itemType = Singleton<GData>.Inst.GetItemType(Singleton<BingoSys>.Inst.infoMapAy[i].ItemID);
            // Only entries whose Kind is at most Basic get a text row; higher kinds are left with
            // whatever ClearBingoMap set.
            if (itemType.ID > 0 && Singleton<BingoSys>.Inst.infoMapAy[i].Kind <= (byte)EBingo_RewardKind.Basic)
            {
                spTxtAy[i].text = Singleton<BingoSys>.Inst.GetBingoSPText(Singleton<BingoSys>.Inst.infoMapAy[i].Kind);
                if (Singleton<BingoSys>.Inst.infoMapAy[i].ItemID == (byte)EItemCountType.SRWC)
                {
                    infoTxtAy[i].text = GFunction.GetWarName((ushort)Singleton<BingoSys>.Inst.infoMapAy[i].ItemNum);
                }
                else
                {
                    infoTxtAy[i].text = GText.Get(itemType.Name) + "x" + Singleton<BingoSys>.Inst.infoMapAy[i].ItemNum.ToString();
                }
            }

        }
    }

    /// <summary>
    /// Returns every cell, slot and text row to its unknown/gray state, then hands the landed-cell
    /// effects back to EffectSys before emptying the dictionary.
    /// </summary>
    public void ClearBingoMap()
    {
        for (int i = 0; i < Singleton<BingoSys>.Inst.infoMapAy.Length; ++i)
        {
            iconAy[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(GConst.UNKNOWN_ICON_STR);
            bgAy[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(ICON_GRAY);
            rewardBgAy[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < 3; ++i)
        {
            spIconAy[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(GConst.UNKNOWN_ICON_STR);
        }

        for (int i = 0; i < 3; ++i)
        {
            spBgAy[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(ICON_GRAY);
        }

        // Six matches the sizes of infoTxtAy and spTxtAy.
        for (int i = 0; i < 6; ++i)
        {
            infoTxtAy[i].text = string.Empty;
            spTxtAy[i].text = string.Empty;
        }
        //移除特效
        foreach (KeyValuePair<int, EffectData> data in bingoMapawardDic)
        {
            MonoSingleton<EffectSys>.Inst.Return(data.Value);
        }
        bingoMapawardDic.Clear();
        ResetBingoSlot();
    }

    /// <summary>
    /// Runs on each entry into Move, but after the first draw of a play rewardNum is above 0, so
    /// timing, loop and insertCountShow stay as they were for the remaining draws.
    /// </summary>
    public void InitBingoLight()
    {
        if (Singleton<BingoSys>.Inst.rewardNum > 0)
        {
            return;
        }

        loop = 0;
        Singleton<BingoSys>.Inst.insertCountShow = Singleton<BingoSys>.Inst.insertCount;

        // One reward uses the normal timing; any other rewardCount uses the Much* set.
        if (Singleton<BingoSys>.Inst.rewardCount == 1)
        {
            RunMoveLoopCount = MoveLoopCount;
            RunStopLoopCount = StopLoopCount;
            RunSlotFrame = SlotFrame;
            RunSlotSlowFrame = SlotSlowFrame;
            RunSlotStopFrame = SlotStopFrame;
        }
        else
        {
            RunMoveLoopCount = MuchMoveLoopCount;
            RunStopLoopCount = MuchStopLoopCount;
            RunSlotFrame = MuchSlotFrame;
            RunSlotSlowFrame = MuchSlotSlowFrame;
            RunSlotStopFrame = MuchSlotStopFrame;
        }
        //設定光圈初始位置
        if (slotLight.gameObject == null)
        {
            slotLight = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, BINGO_LIGHT_ID, 5, true, bgAy[0].transform);
        }

        slotLight.Play();

        // Big-award lights are made once per column under spBgAy and start hidden;
        // ShowBingoBigAwardLight shows them for a win.
        for (int i = 0; i < spBgAy.Length; ++i)
        {
            if (bigAwardLightAy[i] == null)
            {
                bigAwardLightAy[i] = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, BINGO_LIGHT_ID, true, spBgAy[i].transform);
            }
            bigAwardLightAy[i].Hide();
        }
    }

    /// <summary>
    /// Advances one step every `frame` calls: frameCount counts up, and past the threshold the
    /// light moves to curIdx and the index advances, so with frame 2 it steps every second Update.
    /// Wrapping from the last cell adds one to loop; once loop reaches loopCount, the next step
    /// ends the phase.
    /// </summary>
    public void MoveBingoLight(float frame, float loopCount)
    {
        Singleton<BingoSys>.Inst.frameCount++;

        if (Singleton<BingoSys>.Inst.frameCount < frame)
        {
            return;
        }

        if (loop < loopCount)
        {
            if (slotLight.gameObject != null)
            {
                slotLight.gameObject.transform.position = bgAy[Singleton<BingoSys>.Inst.curIdx].gameObject.transform.position;
                MonoSingleton<MultimediaSys>.Inst.PlayAudio(1039, MultimediaSys.PlayMode.PlayBoth, 1.0f);
                startMoveLight = true;
            }
            if (Singleton<BingoSys>.Inst.curIdx < bgAy.Length - 1)
            {
                Singleton<BingoSys>.Inst.curIdx++;
            }
            else
            {
                Singleton<BingoSys>.Inst.curIdx = 0;
                loop++;
            }
        }
        else
        {
            // rewardNum is raised here, before Stop, so StopBingoLight and the slot code can read
            // index rewardNum - 1 for the current draw.
            loop = 0;
            Singleton<BingoSys>.Inst.rewardNum++;
            BingoSys.curStatus = BingoSys.EBingo_Status.Stop;
        }
        Singleton<BingoSys>.Inst.frameCount = 0;
    }

    /// <summary>
    /// Works like the Move step with a larger frame count; Update calls it until loop reaches
    /// RunStopLoopCount, and loop starts at 0 because MoveBingoLight reset it.
    /// </summary>
    public void SlowBingoLight(float frame)
    {
        Singleton<BingoSys>.Inst.frameCount++;

        if (Singleton<BingoSys>.Inst.frameCount < frame)
        {
            return;
        }

        if (slotLight.gameObject != null)
        {
            slotLight.gameObject.transform.position = bgAy[Singleton<BingoSys>.Inst.curIdx].gameObject.transform.position;
            MonoSingleton<MultimediaSys>.Inst.PlayAudio(1039, MultimediaSys.PlayMode.PlayBoth, 1.0f);
        }

        if (Singleton<BingoSys>.Inst.curIdx < bgAy.Length - 1)
        {
            Singleton<BingoSys>.Inst.curIdx++;
        }
        else
        {
            Singleton<BingoSys>.Inst.curIdx = 0;
            loop++;
        }

        Singleton<BingoSys>.Inst.frameCount = 0;
    }

    /// <summary>
    /// Keeps stepping until curIdx equals this draw's target cell. On the last cell the index wraps
    /// to 0 on that tick without moving the light.
    /// </summary>
    public void StopBingoLight(float frame)
    {
        Singleton<BingoSys>.Inst.frameCount++;

        if (Singleton<BingoSys>.Inst.frameCount < frame)
        {
            return;
        }

        if (Singleton<BingoSys>.Inst.curIdx != Singleton<BingoSys>.Inst.rewardIdxAy[(Singleton<BingoSys>.Inst.rewardNum - 1)])
        {
            if (Singleton<BingoSys>.Inst.curIdx < bgAy.Length - 1)
            {
                if (slotLight.gameObject != null)
                {
                    slotLight.gameObject.transform.position = bgAy[Singleton<BingoSys>.Inst.curIdx].gameObject.transform.position;
                    MonoSingleton<MultimediaSys>.Inst.PlayAudio(1039, MultimediaSys.PlayMode.PlayOneShot, 1.0f);
                }
                Singleton<BingoSys>.Inst.curIdx++;
            }
            else
            {
                Singleton<BingoSys>.Inst.curIdx = 0;
            }
        }
        else
        {
            if (slotLight.gameObject != null)
            {
                slotLight.gameObject.transform.position = bgAy[Singleton<BingoSys>.Inst.curIdx].transform.position;
            }
            byte curIdx = Singleton<BingoSys>.Inst.curIdx;
            if (Singleton<BingoSys>.Inst.infoMapDic.ContainsKey(curIdx))
            {
                //非基本獎項播放閃光        
                if (Singleton<BingoSys>.Inst.infoMapDic[curIdx].Kind < (byte)EBingo_RewardKind.Basic && !bingoMapawardDic.ContainsKey(Singleton<BingoSys>.Inst.rewardNum))
                {
                    bingoMapawardDic.Add(Singleton<BingoSys>.Inst.rewardNum, MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, BINGO_BIG_LIGHT_ID, 5, true, bgAy[Singleton<BingoSys>.Inst.curIdx].transform));
                }
            }

            rewardBgAy[Singleton<BingoSys>.Inst.curIdx].gameObject.SetActive(true);
            // isTime makes Update start DelayTime, which settles the slots and moves on to the
            // next draw or the reward.
            Singleton<BingoSys>.Inst.isTime = true;
        }
        Singleton<BingoSys>.Inst.frameCount = 0;
    }

    /// <summary>
    /// Scrolls each column upward by speed × its multiplier per second; when an icon passes one
    /// icon height it jumps back one height below zero with a random sprite, which gives an endless
    /// reel.
    /// </summary>
    public void MoveBingoSlot(float speed)
    {
        if (Singleton<BingoSys>.Inst.isStop)
        {
            return;
        }
        if (startMoveLight == false)
        {
            return;
        }

        for (int i = 0; i < spIconAy.Length; ++i)
        {
            if (spIconAy[i].gameObject.transform.localPosition.y < spIconAy[i].rectTransform.sizeDelta.y)
            {
                spIconAy[i].gameObject.transform.Translate(new Vector2(localPosition.x, 1) * Time.deltaTime * speed * randSpeedAy[i]);
            }
            else
            {
                TransformUtil.SetLocalPositionY(spIconAy[i].gameObject.transform, -spIconAy[i].rectTransform.sizeDelta.y);
                spIconAy[i].sprite = bingoIconList[UnityEngine.Random.Range(0, bingoIconList.Count)];
            }
        }
    }

    /// <summary>
    /// Scrolls the columns at a tenth of their base rate and counts wraps in stopIcon. With three
    /// icons it needs four wraps; then it resets positions, sets the result icons, then the lights,
    /// and sets isStop, so later calls only zero stopIcon.
    /// </summary>
    public void StopBingoSlot(byte idx)
    {
        if (Singleton<BingoSys>.Inst.isStop)
        {
            stopIcon = 0;
            return;
        }

        for (int i = 0; i < spIconAy.Length; ++i)
        {
            if (spIconAy[i].gameObject.transform.localPosition.y < spIconAy[i].rectTransform.sizeDelta.y)
            {
                spIconAy[i].gameObject.transform.Translate(new Vector2(localPosition.x, 1) * Time.deltaTime * randSpeedAy[i] * 0.1f);
            }
            else
            {
                stopIcon++;
                TransformUtil.SetLocalPositionY(spIconAy[i].gameObject.transform, -spIconAy[i].rectTransform.sizeDelta.y);
            }
        }

        if (stopIcon > spIconAy.Length)
        {
            ResetBingoSlot();
            SetBingoSlotIcon(idx);
            ShowBingoBigAwardLight();
            Singleton<BingoSys>.Inst.isStop = true;
        }
    }

    /// <summary>
    /// getBingoAy[rewardNum - 1] says whether this draw won the bingo prize. A win shows the prize
    /// item from GetBingoData(idx) in all three columns; a miss shows random icons on color level
    /// 0. This must run before ShowBingoBigAwardLight, which clears that flag.
    /// </summary>
    public void SetBingoSlotIcon(byte idx)
    {
        sBingoItemType bingoType = Singleton<GData>.Inst.GetBingoData(idx);
        sItemType itemType = Singleton<GData>.Inst.GetItemType(bingoType.ItemID);
        for (int i = 0; i < spIconAy.Length; ++i)
        {
            if (Singleton<BingoSys>.Inst.getBingoAy[Singleton<BingoSys>.Inst.rewardNum - 1] == true)
            {
                spIconAy[i].sprite = GFunction.GetItemIcon(itemType.ID);
                if (itemType.ID == (byte)EItemCountType.SRWC)
                {
                    ushort WarID = (ushort)Singleton<BingoSys>.Inst.infoMapAy[i].ItemNum;
                    spBgAy[i].sprite = GFunction.GetColorLvIcon((byte)(Singleton<GData>.Inst.GetWarriorData(WarID).Rarity + 1));
                }
                else
                {
                    spBgAy[i].sprite = GFunction.GetColorLvIcon(itemType.ColorLv);
                }
            }
            else
            {
                spIconAy[i].sprite = bingoIconList[UnityEngine.Random.Range(0, bingoIconList.Count)];
                spBgAy[i].sprite = GFunction.GetColorLvIcon(0);
            }
        }
    }

    public void ShowBingoBigAwardLight()
    {
        // The flag is cleared after the lights play, so a win lights up only once per draw.
        if (Singleton<BingoSys>.Inst.getBingoAy[Singleton<BingoSys>.Inst.rewardNum - 1] == true)
        {
            for (int i = 0; i < spBgAy.Length; ++i)
            {
                if (bigAwardLightAy[i] != null)
                {
                    bigAwardLightAy[i].Play();
                }
            }
            Singleton<BingoSys>.Inst.getBingoAy[Singleton<BingoSys>.Inst.rewardNum - 1] = false;
        }
        else
        {
            for (int i = 0; i < spBgAy.Length; ++i)
            {
                if (bigAwardLightAy[i] != null)
                {
                    bigAwardLightAy[i].Hide();
                }
            }
        }
    }

    /// <summary>
    /// Puts the slot icons back at y = 0 and hides the big-award lights; it is used both when
    /// clearing the map and when the slots finish stopping.
    /// </summary>
    public void ResetBingoSlot()
    {
        for (int i = 0; i < spIconAy.Length; ++i)
        {
            TransformUtil.SetLocalPositionY(spIconAy[i].gameObject.transform, 0);
        }

        for (int i = 0; i < spBgAy.Length; ++i)
        {
            if (bigAwardLightAy[i] != null)
            {
                bigAwardLightAy[i].Hide();
            }
        }
    }

    /// <summary>
    /// Move steps the light and scrolls fast. Stop scrolls slowly, takes the slow laps and then the
    /// final steps, and once isTime is set it starts DelayTime.
    /// </summary>
    void Update()
    {
        switch (BingoSys.curStatus)
        {
            case BingoSys.EBingo_Status.Move:
                {
                    MoveBingoLight(RunSlotFrame, RunMoveLoopCount);
                    MoveBingoSlot(bingoSlotSpeed);
                }
                break;
            case BingoSys.EBingo_Status.Stop:
                {
                    MoveBingoSlot(bingoSlotSlowSpeed);
                    if (loop < RunStopLoopCount)
                    {
                        SlowBingoLight(RunSlotSlowFrame);
                    }
                    else
                    {
                        StopBingoLight(RunSlotStopFrame);
                    }
                    // This is true on every frame until a DelayTime finishes its wait, so a new
                    // coroutine starts each frame. Each one advances StopBingoSlot once, which is
                    // what lets stopIcon build up across frames.
                    if (Singleton<BingoSys>.Inst.isTime)
                    {
                        loopReset = true;
                        StartCoroutine(DelayTime());
                    }
                }
                break;
        }
    }

    /// <summary>
    /// After 1.5 s, the first coroutine that still sees loopReset decides: all draws done goes to
    /// Reward; otherwise the lights are hidden and Move starts again with frameCount, isStop,
    /// isTime and loop reset.
    /// </summary>
    IEnumerator DelayTime()
    {
        StopBingoSlot(Singleton<BingoSys>.Inst.bingoIdx);

        yield return new WaitForSeconds(1.5f);

        if (loopReset == true)
        {
            startMoveLight = false;
            // For example, rewardCount 3 with rewardNum now 3 ends the play; rewardNum 1 or 2
            // starts another draw.
            if (Singleton<BingoSys>.Inst.rewardNum >= Singleton<BingoSys>.Inst.rewardCount)
            {
                Singleton<BingoSys>.Inst.SetBingoUI(BingoSys.EBingo_Status.Reward);
                Singleton<BingoSys>.Inst.isTime = false;
                Singleton<BingoSys>.Inst.rewardNum = 0;
                loop = 0;
            }
            else
            {
                for (int i = 0; i < spBgAy.Length; ++i)
                {
                    if (bigAwardLightAy[i] != null)
                    {
                        bigAwardLightAy[i].Hide();
                    }
                }
                Singleton<BingoSys>.Inst.SetBingoUI(BingoSys.EBingo_Status.Move);
                Singleton<BingoSys>.Inst.isTime = false;
                Singleton<BingoSys>.Inst.frameCount = 0;
                Singleton<BingoSys>.Inst.isStop = false;
                loop = 0;
            }
            loopReset = false;
        }
    }
    #endregion

    #region UI - Inherit
    public override string ResName
    {
        get { return "UI094"; }
    }

    /// <summary>
    /// Fetches the award data and adds each non-zero item's icon to bingoIconList; the list is
    /// appended to, not cleared, on each load.
    /// </summary>
    protected override void OnLoadComplete()
    {
        ruleTxt.text = GText.Get(39510);
        ClearBingoMap();
        Singleton<BingoSys>.Inst.GetBingoAwardData();
        for (int i = 0; i < Singleton<BingoSys>.Inst.bingoAwardList.Count; i++)
        {
            if (Singleton<BingoSys>.Inst.bingoAwardList[i].ItemID != 0)
            {
                bingoIconList.Add(GFunction.GetItemIcon(Singleton<BingoSys>.Inst.bingoAwardList[i].ItemID));
            }
        }

    }

    // 設定BINGO大圖地圖圖片名稱=T_046
    protected override void OnShow(bool show)
    {
        // The status comes from whether coins are already inserted, and the coin display is synced
        // before SetBingoUI runs. ShowBingoMap runs after it, so in NotReady the map is cleared
        // first.
        if (show)
        {
            TextureManager.Load(BINGO_TEXTURE_NAME, mapBG, true, null);
            if (Singleton<SettingSys>.Inst.musicEnable)
            {
                MonoSingleton<MultimediaSys>.Inst.PlayAudio(14, MultimediaSys.PlayMode.PlayOneShot, 1.0f);
            }
            if (Singleton<BingoSys>.Inst.HaveInsertCoin())
            {
                BingoSys.curStatus = BingoSys.EBingo_Status.Ready;
            }
            else
            {
                BingoSys.curStatus = BingoSys.EBingo_Status.NotReady;
            }
            Singleton<BingoSys>.Inst.bingoCoinShow = Singleton<BingoSys>.Inst.bingoCoin;
            SetBingoUI();
            ShowBingoMap();
            Singleton<BingoSys>.Inst.PlayBingoStart = false;
        }
        else if (Singleton<SettingSys>.Inst.musicEnable && BingoSys.curStatus != BingoSys.EBingo_Status.Reward)
        {
            MonoSingleton<SceneSys>.Inst.PlaySceneAudio();
        }
    }
    #endregion
}
