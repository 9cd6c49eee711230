/*
 * Tracks a consumption-ranking activity (activity ID 101). It keeps a local top-100 list of
 * players ordered by spend, the current player's own entry, stage rewards unlocked by cumulative
 * spend, and the activity's open window. Spending reported through SetPlayerSpend flows into
 * CheckRank, which inserts or replaces the player's entry; when the list changed, it sorts and
 * renumbers it so m_MyRankData mirrors its list entry. Stage and tier counts, the reward ID and
 * the activity times are computed lazily from m_ActRankData and cached in fields that Clear leaves
 * alone. The other methods turn this state into UI values: rank-range labels, progress-bar lengths
 * and ratios, claimable stage indices and the main-menu red dot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class ConsumerRankSys : Singleton<ConsumerRankSys>
{
    public const ushort CON_ACT_ID = 101;

    /// <summary>
    /// Slots of GetActData().ValueAy are read by position: 0 feeds GetRewardID, 1 SellPrize, 2 the
    /// start offset in minutes, 3 the duration in minutes, and 4 GetNo1RewardID.
    /// </summary>
    public ActivePackage m_ActRankData = new ActivePackage(CON_ACT_ID);

    /// <summary>
    /// After each SortAndRank this is ordered by spend descending, capped at CONST_RANK_MAX
    /// entries, and each entry's Rank equals its position + 1.
    /// </summary>
    public List<sConsumePlayerData> m_PlayerDataList = new List<sConsumePlayerData>();

    /// <summary>
    /// Rank 0 means not on the list. SetDataListRank overwrites this with the list copy whose
    /// PlayerID matches the player's ManID.
    /// </summary>
    public sConsumePlayerData m_MyRankData = new sConsumePlayerData(true);

    /// <summary>
    /// ActID 0 means the window has not been built yet, so IsActOpen calls BuildActTime.
    /// </summary>
    private sActTime m_ActTime = new sActTime();



    public ConsumerRankSys()
    {


        // Cached for CheckUIBtn, which reads the red-dot object on the main UI.
        m_MainUI = (UI002_Main)UGUIManager.Inst.GetUIComponent(UGUIManager.eUIname.UI002_Main);
    }

    public sActPrize GetMyPrizeData
    {

        get
        {

            // Looked up with GetRewardID(), which stays 0 until the activity data has a nonzero
            // ActID.
            return GData.Inst.GetActPrize(GetRewardID());

        }

    }

    public uint SellPrize
    {
        get
        {

            return m_ActRankData.GetActData().ValueAy[1];

        }
    }

    #region UI方法區
    /// <summary>
    /// 開啟UI 
    /// </summary>
    public void Open_UI095()
    {
        UGUIManager.Inst.NextPage(UGUIManager.eUIname.UI095_ConsumerRank);

    }

    private UI095_ConsumerRank m_UI095;

    public UI095_ConsumerRank Get_UI095
    {

        get
        {
            if (m_UI095 == null)
            {
                m_UI095 = (UI095_ConsumerRank)UGUIManager.Inst.GetUIComponent(UGUIManager.eUIname.UI095_ConsumerRank);
            }
            return m_UI095;

        }
    }



    #endregion

    #region 購買協定區

    /// <summary>
    /// 購買排名購買箱
    /// </summary>
    /// <param name="iEKind"> 1:代幣  2:蛋     </param>
    public void SendSellBuyBox(EUISell iEKind)
    {
        // Only ConsumerRankOne and ConsumerRankTen are expected. Any other kind is not rejected
        // here and still continues to the price check and send below.
        switch (iEKind)
        {
            case EUISell.ConsumerRankOne:
            case EUISell.ConsumerRankTen:
                break;
            default:
                D.error("Send Sell Kind error");
                break;
        }


        // The packet carries only the sell kind as a word. If the player cannot afford the next
        // price, nothing is sent and message 21149 is shown instead.
        if (IsCheckPrice(iEKind))
        {
            TPacket.PushWord((ushort)iEKind);

            GSocket.SendMsg((short)PROTOCOL.CSMG.MODULE, (byte)CSPG.CONSUMER_RAND_INFO, true);
        }
        else
        {
            GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(21149));
        }

        D.log("SendSellBuyBox");

    }
    /// <summary>
    /// 判斷價格是否足夠
    /// </summary>
    /// <param name="iEKind"></param>
    /// <returns></returns>
    private bool IsCheckPrice(EUISell iEKind)
    {
        // Price and currency kind come from UIConsumeSys's cached query result for this sell kind.
        // Kind 1 is checked against FakeMoney and kind 2 against GoldMoney; any other kind,
        // including 0 before a query, returns false.
        uint prcie = UIConsumeSys.Inst.GetUIConsumerNextPrice(iEKind);
        uint kind = UIConsumeSys.Inst.GetUIConsumerUsekind(iEKind);

        if (kind == 1)
        {
            return GPlayerData.Inst.FakeMoney >= prcie;
        }
        else if (kind == 2)
        {
            return GPlayerData.Inst.GoldMoney >= prcie;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region 排名判斷


    public void SetPlayerSpend(uint iCoin)
    {
        // Identity fields are refreshed first, so an entry created earlier still carries the
        // current ManID, level and name. Spend accumulates rather than being replaced.
        GetPlayerData(ref m_MyRankData);
        m_MyRankData.Spend += iCoin;


        CheckRank();
    }

    /// <summary>
    /// 玩家資料
    /// </summary>
    /// <param name="iPlayerData"></param>
    private void GetPlayerData(ref sConsumePlayerData iPlayerData)
    {
        // Only identity fields are copied; Spend and Rank are left untouched.
        iPlayerData.PlayerID = GPlayerData.Inst.ManID;
        iPlayerData.HeadID = GPlayerData.Inst.GetWarrior(0).ID;
        iPlayerData.Lv = GPlayerData.Inst.Lv;
        iPlayerData.Name = GPlayerData.Inst.Name;
    }

    /// <summary>
    /// 進行排名
    /// </summary>
    public void SortAndRank()
    {


        // Spend descending; ties keep the lower previous Rank first, so the earlier holder of a
        // tied spend is not overtaken.
        m_PlayerDataList.Sort(RankSort);
        SetDataListRank();

    }

    /// <summary>
    /// 檢查排名  
    ///  MyRankData
    ///  RankList  20150908
    /// </summary>
    public void CheckRank()
    {

        // Decides how the player's updated entry reaches the list, and only branches that change
        // it fall through to SortAndRank. Example with a full list whose last entry spent 500:
        // spend 480 returns at once. Spend 520 with Rank 0 is appended as a 101st entry, then
        // SortAndRank sorts it in and trims back to 100.
        if (m_PlayerDataList.Count == 0)
        {//第一筆資料
            MyRankJoinList();
        }
        else if (m_MyRankData.Rank == 0 && m_PlayerDataList.Count < CONST_RANK_MAX)
        {//第一位加入 
            MyRankJoinList();
        }
        else if (m_MyRankData.Spend > m_PlayerDataList[m_PlayerDataList.Count - 1].Spend)
        {// 進入榜單裡
            // Already ranked, so the old copy at index Rank - 1 is overwritten and the player is
            // not listed twice. This relies on Rank matching list position, which SetDataListRank
            // guarantees after each sort.
            if (m_MyRankData.Rank <= CONST_RANK_MAX && m_MyRankData.Rank != 0)
            {//榜單內直接替換
                m_PlayerDataList[(int)(m_MyRankData.Rank - 1)] = m_MyRankData;

            }
            else
            {//榜單外 加入
                MyRankJoinList();

            }

        }
        else { return; }

        SortAndRank();

    }
    /// <summary>
    /// 自己直接加入榜單
    /// </summary>
    private void MyRankJoinList()
    {
        if (m_MyRankData.PlayerID != GPlayerData.Inst.ManID)
        {
            GetPlayerData(ref m_MyRankData);
        }

        // This is a provisional rank just past the end. It serves as the tie-break in RankSort and
        // is then replaced by SetDataListRank.
        m_MyRankData.Rank = (uint)(m_PlayerDataList.Count + 1);

        m_PlayerDataList.Add(m_MyRankData);
    }

    /// <summary>
    /// 進行排名後進行排名歸屬 取前100筆  設定 m_MyRankData
    /// </summary>
    private void SetDataListRank()
    {

        // Entries beyond the cap are trimmed before renumbering. If the player's own entry is cut,
        // m_MyRankData keeps the provisional Rank from MyRankJoinList (101 for a full list), which
        // IsInRank treats as outside.
        if (m_PlayerDataList.Count > CONST_RANK_MAX)
        {
            m_PlayerDataList.RemoveRange(CONST_RANK_MAX, m_PlayerDataList.Count - CONST_RANK_MAX);

        }

        for (byte i = 0; i < m_PlayerDataList.Count; i++)
        {
            sConsumePlayerData TempPlayerData = new sConsumePlayerData();

            // The entry is read out, given its new Rank and written back, so the list element
            // itself carries the updated value.
            TempPlayerData = m_PlayerDataList[i];
            TempPlayerData.Rank = (byte)(i + 1);

            m_PlayerDataList[i] = TempPlayerData;
            if (GPlayerData.Inst.ManID == TempPlayerData.PlayerID)
            {
                m_MyRankData = TempPlayerData;
            }
        }

    }

    /// <summary>
    /// Example: A with spend 500 and Rank 3 against B with spend 500 and Rank 5 returns -1, placing
    /// A first. Equal spend and equal rank return 0.
    /// </summary>
    private int RankSort(sConsumePlayerData iTempA, sConsumePlayerData iTempB)
    {
        if (iTempA.Spend > iTempB.Spend)
        { return -1; }
        if (iTempA.Spend < iTempB.Spend)
        { return 1; }
        else
        {
            if (iTempA.Rank > iTempB.Rank)
            { return 1; }
            if (iTempA.Rank < iTempB.Rank)
            { return -1; }
            else
            { return 0; }
        }
    }



    /// <summary>
    /// 是否為新資料  warning ：不含等於      除非兩個都為零。
    /// </summary>
    /// <param name="iDataList"></param>
    /// <returns></returns>
    public bool IsNewData(List<sConsumePlayerData> iDataList)
    {

        // An empty incoming list is never new, and a different count always is. When the player
        // holds rank 1 to 99, an incoming entry at that position with less spend than the local
        // copy means local data is ahead, so false is returned. Every other case returns true.
        if (iDataList.Count == 0)
        {
            return false;
        }

        if (iDataList.Count != m_PlayerDataList.Count)
        {
            return true;
        }

        if (m_MyRankData.Rank > 0 && m_MyRankData.Rank < CONST_RANK_MAX)
        {
            if (iDataList[(int)m_MyRankData.Rank - 1].Spend < m_MyRankData.Spend)
            {
                return false;
            }
        }


        return true;
    }

    #endregion



    #region 進度條相關 區間 選擇

    /// <summary>
    /// InfoAy[i].Value is the last rank covered by tier i. Tier 0 starts at 1: Value 1 gives "1"
    /// and Value 3 gives "1-3". Later tiers start one past the previous bound: previous 3 and
    /// current 4 give "4", previous 3 and current 10 give "4-10". A bound not above the previous
    /// one yields an empty result.
    /// </summary>
    public string GetRankRangeSTR(int iIndex)
    {
        string STR = string.Empty;
        if (iIndex == 0)
        {
            if (m_ActRankData.GetPrize().InfoAy[iIndex].Value > 1)
            {
                STR = "1-";
            }
            STR += m_ActRankData.GetPrize().InfoAy[iIndex].Value.ToString();

        }
        else if (iIndex > 0)
        {
            if (((m_ActRankData.GetPrize().InfoAy[iIndex - 1].Value) + 1) == m_ActRankData.GetPrize().InfoAy[iIndex].Value)
            {
                STR = m_ActRankData.GetPrize().InfoAy[iIndex].Value.ToString();
            }
            else if (((m_ActRankData.GetPrize().InfoAy[iIndex - 1].Value) + 1) > m_ActRankData.GetPrize().InfoAy[iIndex].Value)
            {
                D.error("ACT獎勵排名區間錯誤 ID : {0}", m_ActRankData.GetPrize().ID);
            }
            else
            {
                STR = ((m_ActRankData.GetPrize().InfoAy[iIndex - 1].Value) + 1).ToString() + "-" + m_ActRankData.GetPrize().InfoAy[iIndex].Value.ToString();

            }
        }

        // An empty string is returned unformatted, which also covers negative indices. A non-empty
        // range is inserted into the tier's Explan text.
        STR = STR == string.Empty ? string.Empty : string.Format(GText.Get(m_ActRankData.GetPrize().InfoAy[iIndex].Explan), STR);
        return STR;
    }


    public int GetSelfPrizeIndex() //顯示相關背景
    {
        // Returns the first tier whose bound reaches the player's rank: rank 7 with bounds 1, 3,
        // 10 gives 2. Returns -1 when unranked or past every tier.
        if (m_MyRankData.Rank != 0)
        {
            for (int i = 0; i < m_ActRankData.GetPrize().InfoAy.Length; i++)
            {
                if (m_MyRankData.Rank <= m_ActRankData.GetPrize().InfoAy[i].Value)
                {
                    return i;
                }

            }

        }
        return -1;

    }

    public bool IsInRank(uint iRank)
    {
        if (iRank > 0 && iRank <= CONST_RANK_MAX)
        {
            return true;
        }
        return false;
    }

    #endregion


    /// <summary>
    /// Bar layout units: each stage box is CON_BOX_WIDTH wide and a CON_BOX_LAST tail is added (see
    /// GetBarLeght).
    /// </summary>
    const byte CON_BOX_WIDTH = 133;
    const byte CON_BOX_LAST = 50;
    const byte CON_MIN_SIZE = 4;
    const byte CONST_RANK_MAX = 100;
    public const byte CONST_RANK_TEN = 10;
    /// <summary>
    /// Both counts are cached after the first nonzero result. Since 0 means not yet computed, an
    /// empty table is recounted on every call, and Clear does not reset them.
    /// </summary>
    private int m_StageRewardCount = 0;
    private int m_RankRewardCount = 0;

    /// <summary>
    /// 階段獎勵數
    /// </summary>
    /// <returns></returns>
    public int GetStageRewardCount()
    {

        int JJ = 0;
        // Counts leading stages with a nonzero PrizeID and stops at the first zero. A count below
        // CON_MIN_SIZE hits the error call on every call but is still returned.
        if (m_StageRewardCount == 0)
        {
            if (GetMyPrizeData.ID != 0)
            {
                for (byte i = 0; i < GetMyPrizeData.InfoAy.Length; i++)
                {
                    if (GetMyPrizeData.InfoAy[i].PrizeID != 0)
                    {
                        JJ += 1;
                    }
                    else
                    {
                        break;
                    }
                }
                m_StageRewardCount = JJ;
            }
        }

        if (m_StageRewardCount < CON_MIN_SIZE)
        {
            D.error("街斷獎勵少餘 : " + CON_MIN_SIZE + " 次!!");
        }
        return m_StageRewardCount;
    }

    /// <summary>
    /// 排名獎勵數
    /// </summary>
    /// <returns></returns>
    public int GetRankRewardCount()
    {


        int JJ = 0;
        if (m_RankRewardCount == 0)
        {
            // The same leading-entry count over the rank prize table, stopping at the first zero
            // Value.
            if (m_ActRankData.GetPrize().ID != 0)
            {
                for (byte i = 0; i < m_ActRankData.GetPrize().InfoAy.Length; i++)
                {
                    if (m_ActRankData.GetPrize().InfoAy[i].Value != 0)
                    {
                        JJ += 1;
                    }
                    else
                    {
                        break;
                    }
                }
                m_RankRewardCount = JJ;
            }
        }

        return m_RankRewardCount;
    }
    private ushort m_RewardID = 0;

    /// <summary>
    /// 取得感獎勵資料
    /// </summary>
    /// <returns></returns>
    public ushort GetRewardID()
    {
        // Cached once the activity data has a nonzero ActID. Before that, 0 is returned and the
        // lookup is retried on the next call.
        if (m_RewardID == 0)
        {

            if (m_ActRankData.GetActData().ActID != 0)
            {
                m_RewardID = (ushort)m_ActRankData.GetActData().ValueAy[0];

            }
        }
        return m_RewardID;
    }

    /// <summary>
    /// 取得感獎勵資料
    /// </summary>
    /// <returns></returns>
    public ushort GetNo1RewardID()
    {
        // Unlike GetRewardID, this is read fresh on each call.
        ushort RetID = 0;

        if (m_ActRankData.GetActData().ActID != 0)
        {
            RetID = (ushort)m_ActRankData.GetActData().ValueAy[4];

        }

        return RetID;
    }

    /// <summary>
    /// A single-shot callback that RewardBack runs and then clears.
    /// </summary>
    public System.Action d_CallBack_Reward;

    /// <summary>
    /// 取得寶箱Index
    /// </summary>
    /// <returns></returns>
    public int GetNowStageIndex()
    {



        // Finds the last stage whose threshold Spend has reached, assuming ascending thresholds.
        // Thresholds 100, 300, 600, 1000 with spend 350 give 1. Spend 1200 reaches index 3, the
        // last stage, so the result wraps to 0; no stage reached also gives 0.
        int RetNum = 0;

        for (byte i = 0; i < GetStageRewardCount(); i++)
        {
            if (m_MyRankData.Spend >= GetMyPrizeData.InfoAy[i].Value)
            {
                RetNum = i;
            }
            else
            {
                break;
            }

        }


        RetNum = RetNum + 1 == GetStageRewardCount() ? 0 : RetNum;
        return RetNum;
    }


    #region 活動相關
    /// <summary>
    /// 活動是否在進行中
    /// </summary>
    /// <returns></returns>
    public bool IsActOpen()
    {
        // The window is built once and reused. Server time must be at or after the start and
        // before the end.
        if (m_ActTime.ActID == 0)
        {
            BuildActTime();
        }

        if (GData.Inst.ServerDateTime >= m_StartTime && GData.Inst.ServerDateTime < m_EndTime)
        {
            return true;
        }
        return false;
    }

    DateTime m_StartTime;
    DateTime m_EndTime;

    /// <summary>
    /// 取得活動開始 並 計算活動結束時間
    /// </summary>
    /// <returns></returns>
    private void BuildActTime()
    {
        m_ActTime = GData.Inst.GetFirstActTimeByID(m_ActRankData.GetActData().Idx);

        // Only the date of StartDate is kept; the time of day comes from ValueAy[2] minutes.
        m_StartTime = new DateTime(m_ActTime.StartDate.Year, m_ActTime.StartDate.Month, m_ActTime.StartDate.Day);
        m_StartTime = m_StartTime.AddMinutes(m_ActRankData.GetActData().ValueAy[2]);

        //活動時間結束 加上活動開始時間
        m_EndTime = new DateTime().AddMinutes(m_ActRankData.GetActData().ValueAy[3]);
        // Example: ValueAy[2] = 600 and ValueAy[3] = 1440 give a window from 10:00 on the start
        // date to 10:00 the next day.
        m_EndTime = m_EndTime.AddTicks(m_StartTime.Ticks);
    }
    #endregion





    /// <summary>
    /// 顯示獲得物品
    /// </summary>
    /// <param name="prizeAy"></param>
    public void ShowReward(sPrizeReward[] prizeAy)
    {
        RewardSys.Inst.SetRewardData(prizeAy, RewardSys.eSortKind.NoSort, true);
        RewardSys.Inst.OpenRewardUI(GText.Get(360149), GText.Get(20109), RewardSys.eOpenKind.NextPage);
    }
    /// <summary>
    /// 取得條 長度
    /// </summary>
    /// <returns></returns>
    public float GetBarLeght()
    {

        float FF = 0;

        // Example: 4 stages give 4 × 133 + 50 = 582.
        FF = GetStageRewardCount() * CON_BOX_WIDTH + CON_BOX_LAST;// 與UI lanage 調整相關

        return FF;
    }


    /// <summary>
    /// 取得USER進度條進度
    /// </summary>
    /// <returns></returns>
    public float GetBarFolat()
    {
        // A zero first threshold yields 0 rather than dividing by zero in the loop.
        if (GetMyPrizeData.InfoAy[0].Value <= 0) { return 0; }

        float Radio = 0;

        uint Last_Money = 0;

        // CB is the tail and CW half a box, both as fractions of the bar. A partial ratio is
        // scaled by 1 - CB - CW so it stops short of the end, while a complete bar stays exactly
        // 1.
        float CB = CON_BOX_LAST / GetBarLeght();
        float CW = CON_BOX_WIDTH / GetBarLeght() / 2;// 減少一做BOX 長度偏移
        // Each reached stage adds 1 and the current stage adds its fraction. Thresholds 100, 300,
        // 600, 1000 with spend 450 give 1 + 1 + 150/300 = 2.5, divided by 4 = 0.625. With the 582
        // bar, CB ≈ 0.086 and CW ≈ 0.114, so the result is about 0.625 × 0.80 ≈ 0.50.
        for (byte i = 0; i < GetStageRewardCount(); i++)
        {
            if (m_MyRankData.Spend >= GetMyPrizeData.InfoAy[i].Value)
            {
                Radio += 1;
                Last_Money = GetMyPrizeData.InfoAy[i].Value;
            }
            else
            {
                Radio += ((float)m_MyRankData.Spend - Last_Money) / (GetMyPrizeData.InfoAy[i].Value - Last_Money);
                break;
            }
        }

        Radio = Radio / GetStageRewardCount();

        Radio = Radio == 1 ? Radio : Radio * (1 - CB - CW);


        return Radio;
    }



    /// <summary>
    /// 獎勵後 呼叫 address
    /// </summary>
    public void RewardBack()
    {
        if (d_CallBack_Reward != null)
        {

            d_CallBack_Reward();
        }
        // Clearing after the call means each assignment fires at most once.
        d_CallBack_Reward = null;
    }
    /// <summary>
    /// 檢查領獎旗標
    /// </summary>
    /// <param name="iIndex"></param>
    /// <returns></returns>
    public bool IsPrizeFlag(byte iIndex)
    {
        return GPlayerData.Inst.CheckFlagAy(this.GetMyPrizeData.InfoAy[iIndex].PrizeFlag);
    }

    public int GetStageIndex()
    {
        // Returns the first stage already reached by Spend whose prize flag is not yet set, or -1
        // when there is none. Scanning stops at the first unreached threshold.
        for (byte i = 0; i < GetStageRewardCount(); i++)
        {
            if (m_MyRankData.Spend >= GetMyPrizeData.InfoAy[i].Value)
            {

                if (!IsPrizeFlag(i))
                {
                    return i;
                }

            }
            else
            {
                break;
            }
        }
        return -1;
    }

    #region 紅點

    private UI002_Main m_MainUI;
    /// <summary>
    /// 是否有獎勵
    /// </summary>
    /// <returns></returns>
    private bool IsHaveReward()
    {
        if (GetStageIndex() >= 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// 是否可購買
    /// </summary>
    /// <returns></returns>
    private bool IsEnoughCash()
    {
        uint cash = 0;
        // Both values being 0 means the ConsumerRankOne price has not been queried yet. A query is
        // sent, and false is returned until its callback reruns GetRedDot.
        if (UIConsumeSys.Inst.GetUIConsumerUsekind(EUISell.ConsumerRankOne) == 0 && UIConsumeSys.Inst.GetUIConsumerNextPrice(EUISell.ConsumerRankOne) == 0)
        {
            CheckOnePrice();
            return false;
        }

        cash = UIConsumeSys.Inst.GetUIConsumerNextPrice(EUISell.ConsumerRankOne);

        // Compared against GoldMoney only.
        return GPlayerData.Inst.GoldMoney >= cash;
    }


    private void CheckOnePrice()
    {

        EUISell[] ttsell = { EUISell.ConsumerRankOne };
        UIConsumeSys.Inst.Send_UIQuery(ttsell, delegate (bool success, EUISell[] id)
        {
            // The return value is discarded. The rerun still refreshes the main-menu button
            // through CheckUIBtn.
            GetRedDot();

        });



    }


    /// <summary>
    /// 取得玩家紅點狀態
    /// </summary>
    /// <returns></returns>
    public bool GetRedDot()
    {

        CheckUIBtn();

        // IsEnoughCash runs only when no stage reward is claimable, so the price query is sent
        // only in that case.
        return IsActOpen() && (IsHaveReward() || IsEnoughCash());


    }


    private void CheckUIBtn()
    {

        // ResetMainUIButton is called only when the active state of the red dot's parent disagrees
        // with IsActOpen.
        if (IsActOpen() && !m_MainUI.mConsumerRankDot.transform.parent.gameObject.activeSelf)
        {
            m_MainUI.ResetMainUIButton();
            D.log("刷新_MainUI 開啟抽箱排行按鈕");
        }
        else if (!IsActOpen() && m_MainUI.mConsumerRankDot.transform.parent.gameObject.activeSelf)
        {
            m_MainUI.ResetMainUIButton();
            D.log("刷新_MainUI 關閉抽箱排行按鈕");
        }

    }

    #endregion

    #region 重置

    public void Clear()
    {
        // Only ranking data is reset. The cached counts, reward ID and activity window are kept.
        m_PlayerDataList.Clear();
        m_MyRankData = new sConsumePlayerData(true);

    }



    #endregion

}
