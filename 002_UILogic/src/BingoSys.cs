/*
 * Holds the client state of the bingo game and turns player actions into server messages. Actions
 * such as PrepareCoin, SetDouble, ChangeBingoMap, ChargeBingoCoin and PlayBingo check coin counts,
 * player flags or the bag. They often confirm through a message box, then send a request via
 * GSocket. The public index arrays, coin counts and reward arrays hold the board and reward state
 * that the display methods read. The UI094_Bingo page is looked up on each access, and the UI
 * helpers return early when it is missing. Static bingo data from GData becomes prize lists for
 * the reward box and per-kind percentage rates for the rates page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BingoSys : Singleton<BingoSys>
{
    /// <summary>
    /// Board size: bingoMapIdxAy, bingoRewardIdxAy, infoMapAy and infoRewardAy are all sized by
    /// this.
    /// </summary>
    public const byte MAX_BINGO_COUNT = 20;
    public const byte MAX_BINGO_TXT_COUNT = 6;
    public const byte MAX_BINGO_SP_COUNT = 3;
    public const byte MAX_BTN_COUNT = 7;

    public const ushort ITEM_ID_BINGO_COIN = 53;

    /// <summary>
    /// Player flag IDs checked with CheckFlagAy; a set flag blocks the double or change-map action.
    /// </summary>
    public const ushort FLAG_DOUBLE = 238;
    public const ushort FLAG_CHANGE_MAP = 239;
    public enum EBingo_Status
    {
        NotReady,
        Ready,
        Move,
        Stop,
        Reward,
    }

    public struct sBingoPrizeRate
    {
        public byte Kind;
        public ushort ItemID;
        public uint ItemNum;
        public float Rate;
    }

    /// <summary>
    /// Static, so one status is shared by all accesses; SetBingoUI writes it before asking the page
    /// to redraw, and Clear returns it to NotReady.
    /// </summary>
    public static EBingo_Status curStatus = EBingo_Status.NotReady;

    public const ushort WARRIOR_ITEM_ID = 15;       //傭兵item id
    public const byte MAX_BINGO_INSERT_COIN = 5;    //組合硬幣, 最大個數
    
    public byte curIdx;
    public byte rewardCount;
    public int rewardNum;
    public bool[] getBingoAy = new bool[5];
    public byte bingoIdx;
    public float frameCount;

    public byte[] rewardIdxAy = new byte[5];
    public byte[] bingoMapIdxAy = new byte[MAX_BINGO_COUNT];
    public byte[] bingoRewardIdxAy = new byte[MAX_BINGO_COUNT];
    public bool isTime = false;
    public bool isStop = false;

    /// <summary>
    /// Board entries in board order; infoMapDic holds the same entries keyed by a shuffled position
    /// from GetShowBingoMapFromServer.
    /// </summary>
    public sBingoItemType[] infoMapAy = new sBingoItemType[MAX_BINGO_COUNT];
    public Dictionary<int, sBingoItemType> infoMapDic = new Dictionary<int, sBingoItemType>();
    /// <summary>
    /// Rewards to announce; ShowBingoMSG reads the Kind 5 entries and then refills every slot with
    /// a fresh sBingoItemType(true).
    /// </summary>
    public sBingoItemType[] infoRewardAy = new sBingoItemType[MAX_BINGO_COUNT];
    public List<sPrizeReward> bingoBigRewardList = new List<sPrizeReward>();
    public List<sPrizeReward> bingoAwardList = new List<sPrizeReward>();

    List<sBingoPrizeRate> mBingoPrizeRates = new List<sBingoPrizeRate>();

    /// <summary>
    /// bingoCoin is the held count; bingoCoinShow is the displayed one and is synced from it only
    /// while no play is in progress.
    /// </summary>
    public uint bingoCoin;
    public uint bingoCoinShow;
    public bool PlayBingoStart = false;  
    public bool bingoCoinRepay = false;
    public byte insertCount = 0;
    public byte insertCountShow = 0;

    public UI094_Bingo BingoUI
    {
        get
        {
            // Looked up on every access rather than cached; the methods below treat null as the
            // page being unavailable and return early.
            return MonoSingleton<UGUIManager>.Inst.GetUIComponent((byte)EUINum.UI094_Bingo) as UI094_Bingo;
        }
    }

    public void SetBingoUI(EBingo_Status status)
    {
        if (BingoUI == null)
            return;
        // The status changes only when the page exists; the page then redraws from it.
        curStatus = status;
        BingoUI.SetBingoUI();
    }

    public void ShowBingoMap()
    {
        if (BingoUI == null)
            return;
        BingoUI.ShowBingoMap();
    }

    public void ShowCoinNumTxt()
    {
        if (BingoUI == null)
            return;
    }

    public void RefreshBingoButton()
    {
        if (BingoUI == null)
            return;
        // Slots 1 and 2 are the change-map and double buttons; each gets true when its flag is not
        // yet set.
        BingoUI.SetBingoButton(BingoUI.btnAy[1], !Singleton<GPlayerData>.Inst.CheckFlagAy(FLAG_CHANGE_MAP), "but02");
        BingoUI.SetBingoButton(BingoUI.btnAy[2], !Singleton<GPlayerData>.Inst.CheckFlagAy(FLAG_DOUBLE), "but03");
    }

    public void SetRewardRes(sPrizeReward[] prizeAy)
    {
        Singleton<RewardSys>.Inst.SetRewardData(prizeAy);
    }

    public void ShowRewardRes()
    {
        MonoSingleton<MultimediaSys>.Inst.PlayAudio(1019);
        Singleton<RewardSys>.Inst.OpenRewardUI(GText.Get(20109), RewardSys.eOpenKind.NextPage);
    }

    public void ShowBingoMSG()
    {
        List<string> _msgAy = new List<string>();
        
        for (int i = 0; i < infoRewardAy.Length; i++)
        {
            if (infoRewardAy[i].ItemID != 0)
            {
                string _str = string.Empty;
                string _name = string.Empty;

                // Only Kind 5 rewards are announced. For the warrior item, ItemNum holds the
                // warrior ID, so the line shows that warrior's name with a fixed X1; other items
                // show the item name followed by X and the count.
                if (infoRewardAy[i].Kind == 5 && infoRewardAy[i].ItemID > 0)
                {
                    if (infoRewardAy[i].ItemID == WARRIOR_ITEM_ID)
                    {
                        _name = GText.Get(Singleton<GData>.Inst.GetWarriorData((ushort)infoRewardAy[i].ItemNum).Name);
                        _str = _name + "X1";
                    }
                    else
                    {
                        _str = GFunction.GetItemName(infoRewardAy[i].ItemID) + "X" + infoRewardAy[i].ItemNum;
                    }
                    _msgAy.Add(_str);
                }
            }
        }

        int count = _msgAy.Count;

        // The header message is sent only when at least one reward line follows.
        if (count > 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Bingo, GText.Get(39524));
        }

        for (int i = 0; i < count; i++)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Bingo, _msgAy[i] );
        }

        // Every slot is reset after announcing, so a second call shows nothing until the array is
        // filled again.
        for (int i = 0; i < infoRewardAy.Length; i++)
        {
            infoRewardAy[i] = new sBingoItemType(true);
        }
    }

    public void UpdateBingoCoinShow()
    {
        // While PlayBingoStart is set, the shown count stays at its old value.
        if (!PlayBingoStart)
        {
            bingoCoinShow = bingoCoin;
        }
    }

    public sBingoItemType[] GetBingoMapFromServer()
    {
        // Resolves each board index through GData into a new array the same length as the board;
        // nothing here is stored.
        sBingoItemType[] dataty = new sBingoItemType[bingoMapIdxAy.Length];
        for (byte i = 0; i < (byte)bingoMapIdxAy.Length; i++)
        {
            dataty[i] = Singleton<GData>.Inst.GetBingoData(bingoMapIdxAy[i]);
        }
        return dataty;
    }

    public void GetShowBingoMapFromServer()
    {
        infoMapDic.Clear();
        int _randomIdx = 0;
        byte[] _dataAy = new byte[bingoMapIdxAy.Length];

        // Starts from the order 0..N-1 and swaps each position with a random one, so the keys
        // remain a permutation with no duplicates and the Add calls below cannot collide.
        for (byte i = 0; i < bingoMapIdxAy.Length; i++)
        {
            _dataAy[i] = i;
        }
        byte swap = 0;
        for (byte i = 0; i < bingoMapIdxAy.Length; i++)
        {
            _randomIdx = UnityEngine.Random.Range(0, (bingoMapIdxAy.Length - 1));
            swap = _dataAy[i];
            _dataAy[i] = _dataAy[_randomIdx];
            _dataAy[_randomIdx] = swap;
        }

        for (byte i = 0; i < bingoMapIdxAy.Length; i++)
        {
            // Board entry i is stored under the shuffled key _dataAy[i].
            infoMapDic.Add(_dataAy[i], infoMapAy[i]);
        }

        D.log(infoMapDic);
    }

    public void GetBigAwardBingoData()
    {
        bingoBigRewardList.Clear();
        sBingoItemType[] bAy = Singleton<GData>.Inst.mBingoItemDic();
        for (int i = 0; i < bAy.Length; i++)
        {
            // Kind 1 entries are the big prizes and carry their rate as Probability for the reward
            // box.
            if (bAy[i].Kind == 1)
            {
                sPrizeReward t = new sPrizeReward();
                t.ItemID = bAy[i].ItemID;
                t.Num = bAy[i].ItemNum;
                t.Probability = bAy[i].Rates;
                bingoBigRewardList.Add(t);
            }
        }
    }

    public void GetBingoAwardData()
    {
        bingoAwardList.Clear();
        sBingoItemType[] bAy = Singleton<GData>.Inst.mBingoItemDic();
        for (int i = 0; i < bAy.Length; i++)
        {
            // Kind 5 entries are collected without a probability.
            if (bAy[i].Kind == 5)
            {
                sPrizeReward t = new sPrizeReward();
                t.ItemID = bAy[i].ItemID;
                t.Num = bAy[i].ItemNum;
                bingoAwardList.Add(t);
            }
        }
    }

    public bool HaveCoin()
    {
        if (bingoCoin > 0)
            return true;
        else
            return false;
    }

    public bool HaveInsertCoin()
    {
        if (insertCount > 0)
            return true;
        else
            return false;
    }

    public void Clear()
    {
        // Beyond Reset, Clear also resets the status, inserted coins and the play flag; Reset
        // alone wipes only the board indices, board entries, frame counter and stop flag.
        curStatus = EBingo_Status.NotReady;
        insertCount = 0;
        PlayBingoStart = false;
        Reset();
    }

    public void Reset()
    {
        infoMapDic.Clear();

        for (int i = 0; i < bingoMapIdxAy.Length; i++)
        {
            bingoMapIdxAy[i] = 0;
        }
        for (int i = 0; i < bingoRewardIdxAy.Length; i++)
        {
            bingoRewardIdxAy[i] = 0;
        }
        for (int i = 0; i < infoMapAy.Length; i++)
        {
            infoMapAy[i] = new sBingoItemType(true);
        }
        frameCount = 0;
        isStop = false;

    }

    public string GetBingoSPText(byte num)
    {
        // Only 1 to 3 have texts; any other value gives an empty string.
        switch (num)
        {
            case 1:
                return GText.Get(39518);
            case 2:
                return GText.Get(39519);
            case 3:
                return GText.Get(39520);
        }
        return string.Empty;
    }

    //換一個地圖
    public void ChangeBingoMap()
    {
        // Blocked once the change-map flag is set; the board is blanked before the request is
        // sent.
        if (Singleton<GPlayerData>.Inst.CheckFlagAy(FLAG_CHANGE_MAP))
            return;
        if (BingoUI == null)
            return;
        BingoUI.ShowBlankBingoMap();
        GSocket.SendMsg(EBINGO.MAIN_ID, (ushort)EBingo.PROP_SECRET_MAP);
    }

    public void SetDouble()
    {
        // Doubling needs at least as many held coins as inserted ones; e.g. 2 held and 3 inserted
        // shows the not-enough box. Otherwise a confirm box naming the inserted count calls
        // SetDoubleProtocol on confirm.
        if (bingoCoin < insertCount)
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28098), GText.Get(39504), null, 0, null, 0, GText.Get(20001), TextAnchor.MiddleCenter);
            return;
        }

        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(39514), string.Format(GText.Get(39521), insertCount), null, 0, null, 0, string.Empty, SetDoubleProtocol, 0, string.Empty, TextAnchor.MiddleCenter);
    }


    public void SetDoubleProtocol(GameObject Obj, int Num)
    {
        // The flag is checked again at confirm time; once it is set, nothing is sent.
        if (Singleton<GPlayerData>.Inst.CheckFlagAy(FLAG_DOUBLE))
            return;
        GSocket.SendMsg(EBINGO.MAIN_ID, (ushort)EBingo.FLAGS_DOUBLE);
    }

    public void ChargeBingoCoin()
    {
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.BingoCoinCharge, (success, id) => 
        {
            // A failed or mismatched query reply only logs a warning and shows nothing.
            if (!success || id == null || id.Length == 0 || id[0] != EUISell.BingoCoinCharge)
            {
                D.warn("BingoCoinCharge Failed!");
                return;
            }
            var buy_value = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.BingoCoinCharge);
            var uc_usekind = Singleton<UIConsumeSys>.Inst.GetUIConsumerUsekind(EUISell.BingoCoinCharge);
            Sprite itemSprite = null;
            uint canUseValue = 0;
            // Use kind 1 pays with FakeMoney and kind 2 with GoldMoney; any other kind leaves the
            // usable amount at 0.
            if (uc_usekind == 1)
            {
                canUseValue = Singleton<GPlayerData>.Inst.FakeMoney;
                itemSprite = GFunction.GetItemIcon((ushort)uc_usekind);
            }
            else if (uc_usekind == 2)
            {
                canUseValue = Singleton<GPlayerData>.Inst.GoldMoney;
                itemSprite = GFunction.GetItemIcon((ushort)uc_usekind);
            }

            // Number of affordable purchases, capped at 255; e.g. 1000 available at price 30 gives
            // 33.
            int maxBuyTimes = Math.Min(255, (int)(canUseValue / buy_value));
            // Too little for even one purchase offers the purchase page instead of the quantity
            // dialog.
            if (canUseValue < buy_value)
            {
                Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28098), GText.Get(28002), null, 0, null, 0, string.Empty,
                                OpenPurchaseEvent, 0, GText.Get(20004), TextAnchor.MiddleCenter);
                return;
            }

            // Quantity dialog ranging from 1 to maxBuyTimes and starting at 1; SendUISell and
            // UpdateGoldNum are passed as its handlers.
            Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(
                    GText.Get(20501),
                    GText.Get(39523),
                    1,                  //Min
                    maxBuyTimes,        //Max
                    1,                  //start
                    GText.Get(20328),
                    GText.Get(39515),
                    itemSprite,
                    (Sprite)null,
                    buy_value.ToString(),
                    string.Empty,       //need num
                    (OnClickEvent3)null,
                    SendUISell,
                    GText.Get(20001),
                    UpdateGoldNum);
        }, false);
    }
    private void UpdateGoldNum(GameObject Obj, int Num)
    {
        // Queries the current price again before showing the cost, so the shown total is Num times
        // the latest price; e.g. 4 at 30 shows 120.
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.BingoCoinCharge, (success, id) =>
        {
            if (!success || id == null || id.Length == 0 || id[0] != EUISell.BingoCoinCharge)
            {
                D.warn("BingoCoinCharge Failed!");
                return;
            }
            var buy_value = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.BingoCoinCharge);
            Singleton<GMessage>.Inst.UpdateCheckValueShopNeedInfo(
                (Num * buy_value).ToString(),
                string.Empty);
        }, false);
    }
    private void SendUISell(GameObject Obj, int Num)
    {
        // The count is pushed before sending so it travels in this message.
        TPacket.PushDWord(Num);
        GSocket.SendMsg(EUIConsume.MAIN_ID, (ushort)EUIConsume.EtcCharge);
    }

    public void PrepareCoin()
    {
        // Caps the insertable coins at MAX_BINGO_INSERT_COIN. E.g. 12 held gives a dialog from 1
        // to 5 starting at 5, 3 held gives 1 to 3 starting at 3, 1 held sends at once with no
        // dialog, and 0 does nothing.
        int num = (int)bingoCoin;
        if (num >= MAX_BINGO_INSERT_COIN)
        {
            num = MAX_BINGO_INSERT_COIN;
        }
        if (num <= 0)
        {
            return;
        }
        if (num == 1)
        {
            UseCoin(null, num);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(GText.Get(39502), GText.Get(39503), 1, num, num, GText.Get(20328), string.Empty, GFunction.GetItemIcon(ITEM_ID_BINGO_COIN), null, num.ToString(), string.Empty, null, UseCoin, GText.Get(39516), UpdateBingoCoinNum);
        }
    }

    void OpenBagEvent(GameObject Obj, int Num)
    {
        Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.Bag);
    }

    void OpenMeltingEvent(GameObject Obj, int Num)
    {
        Singleton<MeltingSys>.Inst.OpenUI(MeltingSys.eKindOfForge.Warrior);
    }

    void OpenPurchaseEvent(GameObject Obj, int Num)
    {
        //這部分沒有使用序號，僅開啟最後開啟過的頁面
        Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }

    private void UpdateBingoCoinNum(GameObject Obj, int Num)
    {
        Singleton<GMessage>.Inst.UpdateCheckValueShopNeedInfo(Num.ToString(), string.Empty);
    }

    /// 使用轉轉樂硬幣
    public void UseCoin(GameObject Obj, int Num)
    {
        // The count is narrowed to a byte; PrepareCoin keeps it between 1 and
        // MAX_BINGO_INSERT_COIN.
        TPacket.PushByte((byte)Num);
        GSocket.SendMsg(EBINGO.MAIN_ID, (ushort)EBingo.COIN_USE);
    }

    public void PlayBingo()
    {
        // A full bag stops the play and offers melting or opening the bag instead.
        if (GFunction.CheckBagIsFull())
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28097), GText.Get(38144), null, 0,
                                    OpenMeltingEvent, 0, GText.Get(38142),
                                    OpenBagEvent, 0, GText.Get(38143), TextAnchor.MiddleCenter);
            return;
        }


        // Set before sending so UpdateBingoCoinShow stops syncing the displayed coin count.
        Singleton<BingoSys>.Inst.PlayBingoStart = true;
        GSocket.SendMsg(EBINGO.MAIN_ID, (ushort)EBingo.PLAY);

    }

    public void ShowAwardInfo()
    {
        D.warn("轉轉樂機率顯示:" + GFunction.CheckBingoRatesShow());
        // Rebuilds the big-prize list on every call before handing it to the reward box.
        GetBigAwardBingoData();
        Singleton<RewardBoxSys>.Inst.SetRewards(bingoBigRewardList);
        Singleton<RewardBoxSys>.Inst.OpenBingoRewardBox(GText.Get(39511), GText.Get(39512));
    }

    public List<sBingoPrizeRate> BingoPrizeRates
    {
        get { return mBingoPrizeRates; }
    }

    /// 初始化轉轉樂機率資料(去掉項目Count，重新計算機率)
    public void InitBingoRates()
    {
        // Empty entries and Kind 5 entries are left out; the rest are normalized per kind by
        // SetBingoRates.
        List<sBingoPrizeRate> list = new List<sBingoPrizeRate>();

        foreach (sBingoItemType bd in Singleton<GData>.Inst.mBingoItemDic())
        {
            if (bd.ItemID == 0 || bd.Kind == 5) continue;

            sBingoPrizeRate bpr = new sBingoPrizeRate
            {
                Kind = bd.Kind,
                ItemID = bd.ItemID,
                ItemNum = bd.ItemNum,
                Rate = bd.Rates
            };
            list.Add(bpr);
        }
        SetBingoRates(list);
    }

    /// 設定轉轉樂機率
    private void SetBingoRates(List<sBingoPrizeRate> list)
    {
        mBingoPrizeRates.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            sBingoPrizeRate bpr = list[i];

            // Each rate becomes its share of its kind's total, as a percentage; e.g. kind 1 rates
            // 2, 3 and 5 sum to 10 and become 20, 30 and 50. The sum is recomputed for every
            // entry.
            double x = (double)(bpr.Rate / GetSumRates(bpr.Kind, list));
            bpr.Rate = (float)(x * 100);

            mBingoPrizeRates.Add(bpr);
        }
    }

    /// 取得整種類機率
    public float GetSumRates(byte kind, List<sBingoPrizeRate> list)
    {
        // Sums the raw rates of one kind over the given list; gives 0 when no entry matches.
        var s = 0f;

        for (int i = 0; i < list.Count; i++)
        {
            var bpr = list[i];

            if (bpr.Kind == kind)
            {
                s += bpr.Rate;
            }
        }
        return s;
    }

    public void BingoRatesShow()
    {
        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.BingoRates);
    }
}
