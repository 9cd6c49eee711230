/*
 * Client-side logic for the city-management screens. It keeps the fortress and land state received
 * from the server in m_InternalAffairsData and sends the group-25 requests that open, build,
 * upgrade, rebuild and clear land. Replies are written back into the cached arrays, and then
 * whichever of the UI140 or UI143 screens is visible is refreshed. Paid actions run in three
 * steps: a price query through UIConsumeSys, a confirmation box showing the returned price, and a
 * consume request sent from the box's confirm callback. Free actions check table data and the bag
 * first, cache need and have amounts in the m_Build fields, and re-test them on confirm. Each flow
 * keeps its target city and slot in fields between the first call and the confirm callback, so
 * starting another flow of the same kind before confirming replaces the target.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 內政系統流程:
/// 開啟內政介面在 ReqData <ReqFortressInfo_25_1> 以比較每個格子的ES狀態下發
/// 創造地圖是在 ReceiverFortressInfo_25_1 內依序創造以及設定圖檔等...
/// 使用何種按鈕開啟介面時間軸請到 UI140_InternalAffairs_MAP.cs的 Update()作參考
/// 建造界面是基於第一次創建地圖的資訊處理
/// 後續更新界面是依據 25_10 收到的資訊內容重設
/// 基本上流程即需發生的事件即封包下發要求項目如下:
/// 1.開城:     25_11
/// 2.開土地:   25_12
/// 3.蓋房子:   25_13
/// 4.加速蓋:   25_14(該協議已刪除 使用道具時作用的協議為 25_20)
/// 5.升級:   25_23
/// 6.重建:   25_24
/// 7.移除該土地:25_29
/// 
/// </summary>
public partial class InternalAffairsSys : Singleton<InternalAffairsSys>
{
    /// <summary>
    /// Screen references filled lazily by the Get_UI140 to Get_UI143 properties; if a lookup
    /// returns null, the next access looks it up again.
    /// </summary>
    private UI140_InternalAffairs_MAP m_UI140 = null;//建設產出觀看界面
    private UI141_InternalAffairs_Assist m_UI141 = null;//英雄歷練求助界面
    private UI142_InternalAffairs_Raven m_UI142 = null;//歷練掠奪界面
    private UI143_InternalAffairs_Build m_UI143 = null;//歷練派遣武將界面
    private int m_OpenLandCityID = 0;//開啟土地要螢幕傳輸位置
    /// <summary>
    /// Pairs with m_OpenLandCityID; both are set by CheckPriceOpenLand and read again by
    /// SendSellOpenLand after the user confirms.
    /// </summary>
    private int m_OpenLandBuildIdx = 0;
    private int m_AddSpeedCityID = 0;//送出加速要傳送位置
    /// <summary>
    /// Set by CheckPriceFinishBuild and reused by SendSellFinishBuild to rebuild the same price
    /// index; the arguments given to Check_FinishBuild do not change what is sent.
    /// </summary>
    private int m_AddSpeedBuildIdx = 0;
    private int m_RemoveCityID = 0;//送出移除建築物要傳輸位置
    /// <summary>
    /// Set by CheckPriceRemoveBuild and reused by SendSellRemoveBuild to rebuild the same price
    /// index.
    /// </summary>
    private int m_RemoveBuildIdx = 0;
    /// <summary>
    /// Filled by SetWarIdxRemoveBuild; after a successful paid removal, each listed warrior index
    /// is given man state 0.
    /// </summary>
    private byte[] m_RemoveBuildWarIdx = null;//送出移除建築物要傳輸武將座標
    /// <summary>
    /// Updated only by GetRavenRoleCount from the Plunder entry of the role-count reply; both stay
    /// 0 until such a reply carries that entry.
    /// </summary>
    private byte mNowRavenTime = 0;//排行榜掠奪日誌奪取次數
    private byte mRavenMaxTime = 0;

    /// <summary>
    /// Space added per expansion; CheckBox_SpaceUp shows the size after expansion as current size
    /// plus this, so a size of 6 is shown becoming 9.
    /// </summary>
    public const uint CityAddSpace = 3u;
    public const ushort COIN = 3;
    public const byte MAXUPBUILDSPACE = 5;
    public const byte EXPLAINCOUNT = 3;
    public sInternalAffairsTownData[][] m_CityKindData;
    public List<sInternalAffairsBuildData> m_OpenBuildList;
    /// <summary>
    /// Reputation required by the most recent city-level or space confirmation box; CheckCityUp and
    /// CheckSpaceUp both read it, so opening one box overwrites the value set by the other.
    /// </summary>
    private uint m_LvUpNeedReputation;
    public const byte MAXCOUNT = 9;
    public const byte DISX = 123;
    public const byte DISY = 135;
    /// <summary>
    /// Need and have values cached by Check_BuildNeed, Check_LandLvUp and Check_ReBuild so the
    /// confirm callbacks BuildCheck, LandLvUp and LandReBuild can re-test them; the have values are
    /// snapshots taken when the box opened.
    /// </summary>
    private uint m_BuildNeedCoin;
    private uint m_BuildHaveCoin;
    private ushort m_BuildNeedItem;
    private ushort m_BuildHaveItem;
    private int m_BuildNeedSpace;
    private int m_BuildHaveSpace;
    private int m_BuildNeedBuildCount;
    private int m_BuildHaveBuildCount;
    /// <summary>
    /// Remaining number of buildings of the selected type: the table limit minus how many of that
    /// type already exist.
    /// </summary>
    private int m_BuildLastBuildCount;
    /// <summary>
    /// Target city and land slot for the build, upgrade and rebuild confirm callbacks;
    /// Check_FinishBuild and Check_RemoveBuild also write them.
    /// </summary>
    private int m_BuildCityID;
    private int m_BuildLandIdx;

    /// <summary>
    /// Indexed by the byte value of EBtnPicType; its ten entries match the ten enum members, and
    /// only NotBuild, Open and Building map to a picture name.
    /// </summary>
    private string[] m_PicName = new string[] { string.Empty, "bk309", "bk305", "bk307", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

    /// <summary> 0 非法輸入 (字斷) 
    /// 1 開啟土地
    /// 2 建造中
    /// 3 更換建築
    /// 4 無滯留
    /// 5 可收成
    /// 6 獲得獎勵
    /// 7 未來擴充</summary>
    public enum EBtnPicType : byte
    {
        /// <summary>
        /// Values double as indexes into m_PicName, so a new member needs a matching array entry.
        /// </summary>
        non = 0,
        NotBuild,
        Open,
        Building,
        NoStagnation,
        Harvest,
        Reward,
        LvUping,
        BuildBreak,
        ReBuild,
    }
    /// <summary>
    /// Resolved through GText once, when the instance is constructed; only the first four entries
    /// carry text.
    /// </summary>
    public string[] m_TextLandState = new string[] { GText.Get((uint)350749), GText.Get((uint)350751), GText.Get((uint)350750), GText.Get((uint)350915), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

    /// <summary>
    /// Indexed by EBuildType's byte value; entries 0 to 19 cover every member before Max, and only
    /// 1 to 6 name a texture.
    /// </summary>
    private string[] m_TextureName = new string[] { string.Empty, "T_047_01", "T_047_02", "T_047_03", "T_047_04", "T_047_05", "T_047_06", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

    /// <summary>0 N
    /// 1 兵營
    /// 2 庶民區
    /// 3 衙門
    /// 4 鍜造工房
    /// 5 私塾
    /// 6 學堂
    /// 7 伐木場
    /// 8 儲鐵坑
    /// 9 採石場
    /// 10 市集
    /// 11 研習所
    /// 12 魏
    /// 13 蜀
    /// 14 吳
    /// 15 諸侯
    /// 16 莊園
    /// 17 珍藏館
    /// 18 丞相府
    /// 19 金礦
    /// </summary>
    //建築種類
    public enum EBuildType : byte
    {
        /// <summary>
        /// Values are indexes into m_TextureName; Max equals the number of members before it.
        /// </summary>
        non = 0,
        Barrack,     //兵營
        Settlement,      //庶民區
        OfficialMansion,   //官舍
        Blacksmith,    //鍜造
        PrivateSchool,   //私塾
        College,    //學堂
        Sawmill,     //伐木
        IronOre,     //儲鐵坑
        Quarry,    //採石場
        Market,    //市集
        WisdomVillage,  //研習所
        Wei,   //魏
        Shu,   //蜀
        Wu,    //吳
        Heros,   //諸候
        Manor,    //莊園
        Collection,    //珍藏館
        PrimeMinister,   //丞相府
        Gold,     //金礦
        Max,
    }

    /// <summary>
    /// [0]上 [1]中 [2]下
    /// [0]左 [1]中 [2]右
    /// </summary>
    public short[,] m_Jiugongge = new short[,] { { 0, 1 }, { 1, 1 }, { 2, 1 }, { 0, 0 }, { 1, 0 }, { 2, 0 }, { 0, -1 }, { 1, -1 }, { 2, -1 } };//記錄9空格~

    /// <summary>
    /// Lookups in this class index FortressAy and LandAy with 1-based ids minus one, except
    /// GetFortressInfo and GetFortressLandInfo, which take 0-based indexes.
    /// </summary>
    public sInternalAffairs m_InternalAffairsData = new sInternalAffairs(true);//內政資料統整
    //儲存界面上使用
    /// <summary>"TBL_Building.bin"第一欄 兵營 庶民區 官舍 鍜造 私塾 </summary>
    public string[] m_CityTextureName = new string[]{
      string.Empty,
       "T_006_08",  //臨
       "T_006_11",  //朔方
       "T_006_02",  //西平
       "T_006_02",  //河間
       "T_006_01",  //江陵
       "T_006_01",  //寿春
       "T_006_02",  //永安
       "T_006_01",  //襄陽
       "T_006_02",   //合肥
       "T_006_01",  //漢陽
    };
    /// <summary> "TBL_Building.bin"第二欄 建築種類
    /// 兵營 庶民區 官舍 鍜造 私塾 </summary>
    public string[] m_BuildClassName = new string[] {
         string.Empty,
         GText.Get((uint)350720),   //兵營
         GText.Get((uint)350721),   //庶民區
         GText.Get((uint)350722),   //官舍
         GText.Get((uint)350723),   //作坊
         GText.Get((uint)350724),   //私塾
    };//內政用建築種類
   
    /// <summary>
    /// Plunder candidates; SendToGetRobbableList reuses the list when it is non-empty instead of
    /// asking the server again, and ClearInternalAffairsAllData empties it.
    /// </summary>
    private System.Collections.Generic.List<sRobbableInfo> mRobbableInfoList = new System.Collections.Generic.List<sRobbableInfo>();
    private System.Collections.Generic.List<sRobLogInfo> mRobLogInfo = new System.Collections.Generic.List<sRobLogInfo>();

    #region 內政檔案取得界面
    //開啟界面:::::(req)
    public void Open_UI140()
    {
        // With a zero PlayerID the call does nothing, so the map screen only opens once
        // m_InternalAffairsData carries a player id.
        if (this.m_InternalAffairsData.PlayerID != 0u)
        {
           UGUIManager.Inst.NextPage(140);
        }
    }
    public void Open_UI141()
    {
        UI141_InternalAffairs_Assist tempUI141 = UGUIManager.Inst.GetUIComponent(141) as UI141_InternalAffairs_Assist;
        // When the assist screen is already showing, its list is rebuilt in place rather than
        // pushing another page.
        if (tempUI141 != null && tempUI141.Visible == true)
        {
            tempUI141.SetScrollUI();
        }
        else
        {
            UGUIManager.Inst.NextPage(141);
        }
    }
    /// <summary>
    /// Opens the plunder screen directly; SendToGetRobbableList calls this when a list is already
    /// cached.
    /// </summary>
    public void Open_UI142()//材料掠奪 歷練<適用120等 棄用>
    {
        UGUIManager.Inst.NextPage(142);
    }
    public void Open_UI143()
    {
        UGUIManager.Inst.NextPage(143);
    }

    //取得界面UI
    public UI140_InternalAffairs_MAP Get_UI140
    {
        get {
            // The first non-null lookup is cached; while the component is missing, null is
            // returned and the lookup repeats on the next access.
            if (this.m_UI140 == null)
                this.m_UI140 = UGUIManager.Inst.GetUIComponent(140) as UI140_InternalAffairs_MAP;
            return this.m_UI140;
        }
    }
    public UI141_InternalAffairs_Assist Get_UI141
    {
        get
        {
            if (this.m_UI141 == null)
                this.m_UI141 = UGUIManager.Inst.GetUIComponent(141) as UI141_InternalAffairs_Assist;
            return this.m_UI141;
        }
    }
    public UI142_InternalAffairs_Raven Get_UI142
    {
        get
        {
            if (this.m_UI142 == null)
                this.m_UI142 = UGUIManager.Inst.GetUIComponent(142) as UI142_InternalAffairs_Raven;
            return this.m_UI142;
        }
    }
    public UI143_InternalAffairs_Build Get_UI143
    {
        get
        {
            if (this.m_UI143 == null)
                this.m_UI143 = UGUIManager.Inst.GetUIComponent(143) as UI143_InternalAffairs_Build;
            return this.m_UI143;
        }
    }
    #endregion 近期使用
    #region//城市建築相關
    //城市建築:::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::

    
    /// <summary>
    /// 取得組合 
    /// </summary>
    /// <param name="iCity"> 城池ID:1~</param>
    /// <param name="iBuild"> 土地ID:0~2</param>
    /// <returns></returns>
    public ushort GetCombination(int iCity, int iBuild)
    {
        // Slot values 0 to 3 pass; anything else logs and returns 0, which every caller here
        // treats as a signal to stop.
        if (iBuild > 3 || iBuild < 0)
        {
            D.log("build exceed 3");
            return 0;
        }
        // City times ten plus slot; for example, city 2 and slot 1 give price index 21, which is
        // passed to UIConsumeSys.
        return (ushort)((iCity * 10) + iBuild);
    }

    /// <summary>
    /// 開啟新土地
    /// </summary>
    /// <param name="iCity">第幾座城池索引</param>
    /// <param name="iBuild">第幾個位子</param>
    public void CheckPriceOpenLand(int iCity, int iBuild)
    {
        // The target is kept in fields because the price reply and the confirmation arrive later
        // through callbacks that carry no position.
        this.m_OpenLandCityID = iCity;
        this.m_OpenLandBuildIdx = iBuild;
        ushort price_index = this.GetCombination(this.m_OpenLandCityID, this.m_OpenLandBuildIdx);
        if (price_index == 0)
        {
            return;
        }
        //傳輸的位置編號需計算
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.OpenLand, PriceOpenLandBack, true, price_index);
    }

    private void PriceOpenLandBack(bool success, EUISell[] id)
    {
        // Stops on a failed query, or when the first returned sell id is not OpenLand, so a reply
        // for another purchase does not open this box.
        if (!success || id[0] != EUISell.OpenLand)
        {
            D.log("PriceOpenLandBack error");
            return;
        }
        // Reads the price the query cached for the next OpenLand purchase.
        uint price = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.OpenLand);
        this.OpenLandMsgBox(price);
    }

    public void OpenLandMsgBox(uint price)
    {
        // Shows the price and the player's FakeAndGoldMoney balance; the confirm button runs
        // SendSellOpenLand.
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get((uint)350859),
             string.Format(GText.Get((uint)350860), (object)price, (Singleton<GPlayerData>.Inst.FakeAndGoldMoney)),
             null,
             0,
             null,
             0,
             GText.Get((uint)20002),
             this.SendSellOpenLand,
             0,
             GText.Get((uint)20001),
             UnityEngine.TextAnchor.MiddleCenter);  
    }

    public void SendSellOpenLand(UnityEngine.GameObject obj, int tagIndex)
    {
        // Recomputes the price index from the stored target, so it matches the one used in the
        // price query as long as no other open-land query ran in between.
        ushort price_index = this.GetCombination(this.m_OpenLandCityID, this.m_OpenLandBuildIdx);
        // Prepares TPacket.TempBuf, which is then passed as the payload of the consume request.
        TPacket.SendBufToTemp();
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.OpenLand, TPacket.TempBuf, this.SendOpenLandBack, price_index);
    }

    private void SendOpenLandBack(bool success, EUISell id)
    {
        if (success)
        {
            D.log("成功");
        }
    }

    /// <summary>
    /// 完成加速
    /// </summary>
    /// <param name="iCityID">城池ID:1~</param>
    /// <param name="iBuildIdx">地號ID:0~2</param>
    public void CheckPriceFinishBuild(int iCityID, int iBuildIdx)
    {
        this.m_AddSpeedCityID = iCityID;
        this.m_AddSpeedBuildIdx = iBuildIdx;
        ushort price_index = this.GetCombination(this.m_AddSpeedCityID, this.m_AddSpeedBuildIdx);
        if (price_index == 0)
        {
            return;
        }
        //傳輸的位置編號需計算
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.FinishBuild, this.PriceFinishBuildBack, true, price_index);
    }

    public void PriceFinishBuildBack(bool success, EUISell[] id)
    {
        // Runs on every reply, reading the cached next FinishBuild price and showing the
        // confirmation for the stored target.
        uint price = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.FinishBuild);
        Check_FinishBuild(this.m_AddSpeedCityID, this.m_AddSpeedBuildIdx, price);
    }

    //使用價格跳出確認訊息視窗
    public void SendSellFinishBuild(UnityEngine.GameObject obj, int tagIndex)
    {
        ushort price_index = this.GetCombination(this.m_AddSpeedCityID, this.m_AddSpeedBuildIdx);
        TPacket.SendBufToTemp();
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.FinishBuild, TPacket.TempBuf, this.SendFinishBuildBack, price_index);
    }

    private void SendFinishBuildBack(bool success, EUISell id)
    {
        if (success)
        {
            D.log("成功");
        }
    }

    //取消建造
    public void CheckPriceRemoveBuild(int iCityID, int iBuildIdx)
    {
        this.m_RemoveCityID = iCityID;
        this.m_RemoveBuildIdx = iBuildIdx;
        ushort price_index = this.GetCombination(this.m_RemoveCityID, this.m_RemoveBuildIdx);
        if (price_index == 0)
        {
            return;
        }
        //傳輸的位置編號需計算
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.RemoveBuild, this.PriceRemoveBuildBack, true, price_index);
    }

    public void SetWarIdxRemoveBuild(byte[] warIdx)
    {
        this.m_RemoveBuildWarIdx = warIdx;
    
    }

    public void RemoveWarIdByRemoveBuild()
    {
        // With no stored array nothing happens; otherwise every listed warrior index is given man
        // state 0.
        if (this.m_RemoveBuildWarIdx != null)
        {
            for (int i = 0; i < this.m_RemoveBuildWarIdx.Length; i++)
            {
                Singleton<GPlayerData>.Inst.SetManState(this.m_RemoveBuildWarIdx[i], 0);
            }
        }
    }

    public void PriceRemoveBuildBack(bool success, EUISell[] id)
    {
        // Reads the cached RemoveBuild price and opens Check_RemoveBuild, whose confirm button
        // sends the consume request.
        uint price = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.RemoveBuild);
        Check_RemoveBuild(this.m_RemoveCityID, this.m_RemoveBuildIdx, price);
    }
    //使用價格跳出確認訊息視窗
    public void SendSellRemoveBuild(UnityEngine.GameObject obj, int tagIndex)
    {
        ushort price_index = this.GetCombination(this.m_RemoveCityID, this.m_RemoveBuildIdx);
        TPacket.SendBufToTemp();
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.RemoveBuild, TPacket.TempBuf, this.SendRemoveBuildBack, price_index);
    }

    private void SendRemoveBuildBack(bool success, EUISell id)
    {
        if (success)
        {
            D.log("成功");
            // Warrior states are reset only after the server accepts the removal, using the array
            // stored by SetWarIdxRemoveBuild.
            Singleton<InternalAffairsSys>.Inst.RemoveWarIdByRemoveBuild();
        }
    }

    //市政廳：保護（調用伺服器名：IA_PROTECT）
    public void CheckPriceProtect()
    {
        //傳輸的位置編號需計算
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(new EUISell[] { EUISell.ProtectOneDay, EUISell.ProtectThreeDays }, this.PriceProtectBack, true);
    }

    public void PriceProtectBack(bool success, EUISell[] id)
    {
        // Both prices come from one query, so the box can show the one-day and three-day costs
        // together; each of its two buttons sends its own consume request.
        uint price1 = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.ProtectOneDay);
        uint price2 = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.ProtectThreeDays);
        this.CheckBox_Protect(price1, price2);
    }

    public void SendSellProtectOneDay(UnityEngine.GameObject obj, int tagIndex)
    {
        TPacket.SendBufToTemp();
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.ProtectOneDay, TPacket.TempBuf, this.SendProtectBackOneDay);
    }

    private void SendProtectBackOneDay(bool success, EUISell id)
    {
        if (success)
        {
            D.log("成功");
        }
    }

    public void SendSellProtectThreeDays(UnityEngine.GameObject obj, int tagIndex)
    {
        //傳輸的位置編號需計算
        TPacket.SendBufToTemp();
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.ProtectThreeDays, TPacket.TempBuf, this.SendProtectThreeDaysBack);
    }

    private void SendProtectThreeDaysBack(bool success, EUISell id)
    {
        if (success)
        {
            D.log("成功");
        }
    }
    //市政廳：保護（調用伺服器名：IA_PROTECT）
    #endregion
    #region//界面圖片static

    /// <summary>
    /// 取得按鈕圖片依狀態
    /// </summary>
    /// <param name="ieKind">EBtnPicType:0-非法輸入 (字斷) 
    /// <param name="ieKind">1-開啟土地
    /// <param name="ieKind">2-建造中
    /// <param name="ieKind">3-更換建築 
    /// <param name="ieKind">4-無滯留 
    /// <param name="ieKind">5-可收成 
    /// <param name="ieKind">6-獲得獎勵 
    /// <param name="ieKind">7-未來擴充</param>
    /// <returns></returns>
    public string GetPicName(EBtnPicType ieKind)
    {
        // Casts the enum to its byte to index m_PicName; a value cast in from outside 0 to 9 has
        // no entry.
        return this.m_PicName[(byte)ieKind];
    }

    /// <summary>
    /// </summary>
    /// <param name="ieKind">EBuildType:
    /// 0-N
    /// 1-兵營
    /// 2-庶民區
    /// 3-衙門
    /// 4-鍜造工房
    /// 5-私塾
    /// 6-學堂
    /// 7-伐木場
    /// 8-儲鐵坑
    /// 9-採石場
    /// 10-市集
    /// 11-研習所
    /// 12-魏
    /// 13-蜀
    /// 14-吳
    /// 15-諸侯
    /// 16-莊園
    /// 17-珍藏館
    /// 18-丞相府
    /// 19-金礦</param>
    /// <returns></returns>
    public string GetTextureName(EBuildType ieKind)
    {
        // ToByte gives the same index as the byte overload below.
        return this.m_TextureName[ieKind.ToByte()];
    }
    public string GetTextureName(byte ieKind)
    {
        return this.m_TextureName[ieKind];
    }
   
    #endregion

    #region 歷練家用
    //排行榜--------
    public List<sRobbableInfo> RobbableInfoList
    {
        get { return this.mRobbableInfoList; }
    }
    public List<sRobLogInfo> RobLogInfo
    {
        get { return this.mRobLogInfo; }
    }
    public byte NowRavenTime
    {
        get { return this.mNowRavenTime; }
    }
    public byte RavenMaxTime
    {
        get { return this.mRavenMaxTime; }
    }
    public void AddRobbableInfoList(sRobbableInfo info)
    {

        this.mRobbableInfoList.Add(info);
    }
    public void AddRobLogInfo(sRobLogInfo info)
    {
        this.mRobLogInfo.Add(info);
    }
    public void ClearRobbableInfoList()
    {
        this.mRobbableInfoList.Clear();

    }
    public void ClearRobLogInfo()
    {

        this.mRobLogInfo.Clear();
    }
    public void RavenRoleCount()
    {
        // Asks RoleCountSys for the Plunder counter; the reply arrives in GetRavenRoleCount.
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo((ushort)ERoleCount.Plunder,
               new RoleCountSys.RoleCountCallback(GetRavenRoleCount));
    }


    private void GetRavenRoleCount(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if (!success)
        {
            D.log("RavenRole Not Get");
            return;
        }
        // The counters keep their previous values if the reply has no Plunder entry.
        if (infoAy.ContainsKey((ushort)ERoleCount.Plunder))
        {
            this.mNowRavenTime = infoAy[(ushort)ERoleCount.Plunder].Now;
            this.mRavenMaxTime = infoAy[(ushort)ERoleCount.Plunder].Max;
          
        }
        UI142_InternalAffairs_Raven tUI142;
        // The attack-count display is refreshed only when the plunder screen exists and is
        // visible, even when no counter changed.
        if (UGUIManager.Inst.TryGetUI(142, out tUI142) && UGUIManager.Inst.IsUIVisible(142))
        {
            tUI142.SetAtkTime();
        }
    }
    //25_4_0 要求掠奪名單
    public void SendToGetRobbableList()
    {
        // An empty cache sends request 25/41 with mode byte 0; a filled cache opens the plunder
        // screen at once with the stored list.
        if (this.mRobbableInfoList.Count == 0)
        {
            // The mode byte is pushed before SendMsg so that it goes out with this request.
            TPacket.PushByte((sbyte)0);//查看歷練排行榜 要求索引方式
            GSocket.SendMsg(25, 41, true, null);
        }
        else
        {
            this.Open_UI142();
        }
      
    }
    //25_4_0 重新索取名單
    public void RefreshRobbableList()
    {
        // Mode 1 asks for a fresh list; ErrorCodeInfo logs code 55 when a list is requested too
        // soon.
        TPacket.PushByte((sbyte)1);//查看歷練排行榜 要求重新索引方式 (重新要求但是不可低於5秒內否則會提示其他訊息)
        GSocket.SendMsg(25, 41, true, null);
    }
    #endregion
    #region //內政求助家用
    /// <summary>
    /// 取得求助玩家的數量 25_31_0
    /// </summary>
    public int GetAssistCount
    {
        get 
        {
            // Falls back to 0 if reading Count throws, for example when the public list has been
            // set to null.
            try
            {
                return this.m_SaveAssistList.Count; 
            }
            catch
            {
                return 0;
            }
        }
    }
    public List<sAssistFriendInfo> m_SaveAssistList = new List<sAssistFriendInfo>();
    public void ProcotolBack_25_4_1_SaveAssist(ref ByteArray _Buf)
    {
        // The list is replaced on each reply, not merged.
        m_SaveAssistList.Clear();

        sAssistFriendInfo Temp_AssistFriendInfo = new sAssistFriendInfo();

        // A single count byte limits the list to 255 entries; a count of 0 leaves the list empty.
        byte Len = TPacket.GetBufToByte(ref _Buf);

        for (byte i = 0; i < Len; i++)
        {
            Temp_AssistFriendInfo = new sAssistFriendInfo();

            // Fields are read in packet order: DWord player id, Word class id, string name, byte
            // building id; changing this order would shift every later read.
            Temp_AssistFriendInfo.m_PlayerID = TPacket.GetBufToDWord(ref _Buf);
            Temp_AssistFriendInfo.m_ClassID = TPacket.GetBufToWord(ref _Buf);
            Temp_AssistFriendInfo.m_PlayerName = TPacket.GetBufToStr(ref _Buf);
            Temp_AssistFriendInfo.m_BuildingID = TPacket.GetBufToByte(ref _Buf);

            m_SaveAssistList.Add(Temp_AssistFriendInfo);
        }
    }


    /// <summary>
    /// 取得求助名單
    /// </summary>
    public void SetProtocol_25_31()
    {
        GSocket.SendMsg(25, 31, true, null);
    }
    #endregion
    #region 内政
    //25_1
    /// <summary>
    /// 請求內政Info
    /// </summary>
    public void SetProtocol_25_11(byte iCityIndex)
    {
        // Used by CheckCityUp with the city index carried in the box's tagIndex.
        TPacket.PushByte(iCityIndex);
        GSocket.SendMsg(25, 11, true, null);
    }
    /// <summary>
    /// 請求內政Info
    /// </summary>
    public void SetProtocol_25_12(byte iCityIndex)
    {
        // Used by CheckSpaceUp in the same way as SetProtocol_25_11.
        TPacket.PushByte(iCityIndex);
        GSocket.SendMsg(25, 12, true, null);
    }
    //25_2
    /// <summary>
    /// 請求內政補足Info
    /// </summary>
    public void ProtocolBack_25_11(sFortressInfo iLandData)
    {
        // The reply's own 1-based Index picks the slot and replaces the whole fortress entry; the
        // build screen refreshes only if it has been created.
        this.m_InternalAffairsData.FortressAy[iLandData.Index - 1] = iLandData;
        Get_UI143?.ReSetCityInfo();
    }
    //25_3
    /// <summary>
    /// 請求內政補足Info
    /// </summary>
    public void ProtocolBack_25_12(sFortressInfo iLandData)
    {
        this.m_InternalAffairsData.FortressAy[iLandData.Index - 1] = iLandData;
        Get_UI143?.ReSetCityInfo();
    }

    /// <summary>
    /// 改建
    /// </summary>
    /// <param name="iLandData"></param>
    public void ProtocolBack_25_13(sFortressInfo iLandData,byte iBuild)
    {
        // Only one screen refreshes: the build screen if it is visible, otherwise the map screen
        // if that is visible.
        this.m_InternalAffairsData.FortressAy[iLandData.Index - 1] = iLandData;
        if (Get_UI143 != null && Get_UI143.Visible == true)
        {
            Get_UI143.Protocol_Back_ReSetUI(iBuild);
        }
        else if(Get_UI140!=null&&Get_UI140.Visible == true)
        {
            this.RefreshUI();
        }
        
    }
    //25_4
    #endregion
    #region 建築申請共用函式庫
    /// <summary>
    /// 
    /// </summary>
    /// <param name="iNeedReputation"></param>
    /// <param name="iIsShowCheckBox"></param>
    /// <returns></returns>
    public bool CheckReputation(uint iNeedReputation, bool iIsShowCheckBox = true)
    {
      
        // Enough reputation returns true with no message; a shortfall returns false and shows a
        // one-button box unless iIsShowCheckBox is false.
        if (Singleton<GPlayerData>.Inst.Reputation >= iNeedReputation)
            return true;
        if (iIsShowCheckBox)
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get((uint)350827),
                        GText.Get((uint)350828),
                        null,
                        0,
                        null,
                        0,
                         "確定", 
                        UnityEngine.TextAnchor.MiddleCenter);
        return false;
    }
#endregion
    #region 內政选项界面功能

    /// <summary>
    /// 建築圖片路徑:按鍵型態動態修正名稱 
    /// 給細線准備的
    /// </summary>
    public string GetBuildName
    {
        get { return @"BTN{0}"; }
    }
    //選取單位地號作儲存用:預設伐木廠0號
    public int[,] m_BuildSaveSelect = new int[1, 2] { { 0, 0 } };//記錄目前選取:[0]第幾行[1]第幾列

    public byte m_SaveSelectBuildID = (byte)1;//記錄目前選取建築ID號:[0] 伐木場為第一座建築 1-伐木場

    /// <summary>
    /// 重設選取資料用選取第一的按鍵
    /// </summary>
    public void BuildReSetSelect()
    {
        // Clears the selected row and column and selects building id 1, so GetSelectID returns 1
        // afterwards.
        for (byte i = 0; i < this.m_BuildSaveSelect.GetLength(0); i++)
        {
            for (byte j = 0; j < this.m_BuildSaveSelect.GetLength(1); j++)
            {
                this.m_BuildSaveSelect[i, j] = 0;
            }
        }
        this.m_SaveSelectBuildID = (byte)1;
    }
    /// <summary>
    /// 取得內政目標按鈕
    /// </summary>
    /// <returns></returns>
    public sInternalAffairsLandData GetSelect()
    { 
        // Table row for the building id derived from the current selection.
        return Singleton<GData>.Inst.GetInternalAffairsLandData(GetSelectID()); 
    }

    /// <summary>
    /// 按下後查詢目標ID (ByteID)
    /// </summary>
    /// <returns>後端給1依此類推</returns>
    public byte GetSelectID()
    {
        // Row times nine plus column plus one; for example, row 1 and column 2 give id 12, and
        // cell (0,0) gives 1.
        int ID = (this.m_BuildSaveSelect[0, 0] * 9) + (this.m_BuildSaveSelect[0, 1]) + 1;
        return (byte)ID;
    }

    /// <summary>
    /// 取得剩餘時間-2小時59分文字版本
    /// </summary>
    /// <param name="iSec">時間(秒)</param>
    /// <param name="iIsShowSec">啟動天時分</param>
    /// <returns>小時:分鐘</returns>
    public string[] GetBuildTimeStr(int iSec, bool iIsShowSec = true)
    {
        // For iSec 10805 this gives 5 seconds, 0 minutes and 3 hours, returned as 03, 00, 05;
        // hours are not wrapped at 24 here, so 90061 gives 25, 01, 01.
        int second = iSec % 60;
        int min = ((iSec / 60) % 60);
        int hour = (iSec / 60 / 60);
        int day = (iSec / 60 / 60 / 24);
        // Without seconds the parts are days, hours modulo 24 and minutes; for example, 90061
        // gives 1, 01, 01.
        if (iIsShowSec)
        {
            return new string[] { 
                 string.Format("{0:00}", hour), string.Format("{0:00}", min), string.Format("{0:00}", second) 
            };
        }
        else
            return new string[] {
                 day.ToString(), string.Format("{0:00}", hour%24), string.Format("{0:00}", min)
            };
    }

    /// <summary>
    /// 取得等待剩餘時間
    /// </summary>
    /// <param name="iAreaID">城池ID 1~IA_Max</param>
    /// <param name="iBuildID">地ID 1~9</param>
    /// <returns>剩餘時間</returns>
    public string GetWaitTime(byte iAreaID, byte iBuildID)
    {
        // Both ids are 1-based; zero or negative remaining time returns the empty string.
        int isec = (int)m_InternalAffairsData.FortressAy[iAreaID - 1].LandAy[iBuildID - 1].GetWaitTime().TotalSeconds;
        if (isec > 0)
        {
            // The string array is passed as the params object array of string.Format, so its three
            // parts fill {0}, {1} and {2} of the template.
            return string.Format(GText.Get((uint)350733), this.GetBuildTimeStr(isec));
        }
        return string.Empty;
    }
    //[1:Index 0~][2:BuildIndex 0~]
    public string GetWaitTime(int iAreaID, int iBuildID)
    {
        // Casts to byte and forwards; the byte overload subtracts 1 from both ids.
        return this.GetWaitTime((byte)iAreaID, (byte)iBuildID);
    }

    /// <summary>
    /// 是否倒數到
    /// </summary>
    /// <param name="iAreaID"></param>
    /// <param name="iBuildID"></param>
    /// <returns></returns>
    public bool GetTimeUP(byte iAreaID, byte iBuildID)
    {
        double ss = m_InternalAffairsData.FortressAy[iAreaID - 1].LandAy[iBuildID - 1].GetWaitTime().TotalSeconds;
        // Zero or negative remaining time counts as finished.
        return ss <= 0;
    }
    //[1:Index 0~][2:BuildIndex 0~]
    public bool GetTimeUP(int iAreaID, int iBuildID)
    {
        return this.GetTimeUP((byte)iAreaID, (byte)iBuildID);
    }

    /// <summary>
    /// 取得獎勵 一個禮包最多1~2項
    /// </summary>
    /// <param name="iRawardNum"></param>
    /// <returns></returns>
    public string GetRewardStr(ushort iRawardNum)
    {
        sPrizeType prize = Singleton<GData>.Inst.GetPrize(iRawardNum);
        string result=string.Empty;
        // Stops at the first reward slot with no item; for example, items A×3 and B×1 give "A x3
        // B x1  " with trailing spaces.
        for (byte i = 0; i < prize.Reward.Length; i++)
        {
            if (prize.Reward[i].ItemID <= 0) break;
            result = result + GetItemNameStr(prize.Reward[i].ItemID) + "x" + prize.Reward[i].Num + "  ";
        }
        return result;
    }
  
    public string GetItemNameStr(ushort iItemID)
    {
        sItemType item = Singleton<GData>.Inst.GetItemType(iItemID);
        // The item's Name field is a text id resolved through GText.
        string str = GText.Get((uint)item.Name);
        return str;
    }

    /// <summary>
    /// 判斷目前是否為建築狀態 (能減少物品<timestamp>的狀態)
    /// </summary>
    /// <param name="iPic"></param>
    /// <returns></returns>
    public bool LandCDState(EBtnPicType ieType)
    {
        // Building, upgrading and rebuilding are the countdown states; every other state returns
        // false.
        switch (ieType)
        {
            case EBtnPicType.LvUping:
            case EBtnPicType.ReBuild:
            case EBtnPicType.Building:
                return true;
            default:
                return false;
          
        }
    }
    #endregion
    #region 中區建築界面功能
    /// <summary>
    /// 建造界面 (舉例:伐木廠0號地)
    /// </summary>
    /// <param name=\"iCityIndex\">1</param>
    /// <param name=\"iBuildIndex\">(ByteID)0</param>
    /// <param name=\"iBuildID\">(ByteID)1</param>
    public void SetProtocol_25_21(byte iCityIndex,byte iBuildIndex, byte iBuildID)
    {
        // Sent in the byte order city, land slot, building id for request 25/21.
        TPacket.PushByte(iCityIndex);
        TPacket.PushByte(iBuildIndex);
        TPacket.PushByte(iBuildID);
        GSocket.SendMsg(25, 21, true, null);
    }
    /// <summary>
    /// 土地升級 (舉例:伐木廠0號地)
    /// </summary>
    /// <param name=\"iCityIndex\">1</param>
    /// <param name=\"iBuildIndex\">(ByteID)0</param>
    public void SetProtocol_25_23(byte iCityIndex,byte iBuildIndex)
    {
        // City then land slot, with no further payload.
        TPacket.PushByte(iCityIndex);
        TPacket.PushByte(iBuildIndex);
        GSocket.SendMsg(25, 23, true, null);
    }
    /// <summary>
    /// 拆除後重建 (舉例:伐木廠0號地)
    /// </summary>
    /// <param name=\"iCityIndex\">1</param>
    /// <param name=\"iBuildIndex\">(ByteID)0</param>
    public void SetProtocol_25_24(byte iCityIndex,byte iBuildIndex)
    {
        TPacket.PushByte(iCityIndex);
        TPacket.PushByte(iBuildIndex);
        GSocket.SendMsg(25, 24, true, null);
    }
    /// <summary>
    /// 拆除土地變空地 (舉例:伐木廠0號地)
    /// </summary>
    /// <param name=\"iCityIndex\">1</param>
    /// <param name=\"iBuildIndex\">(ByteID)0</param>
    public void SetProtocol_25_29(byte iCityIndex,byte iBuildIndex)
    {
        TPacket.PushByte(iCityIndex);
        TPacket.PushByte(iBuildIndex);
        GSocket.SendMsg(25, 29, true, null);
    }

    public void SetNewFortressLanddata(sFortressLandInfo iData, byte iCity, byte iBuild)
    {
        // Both ids are 1-based, and no screen is refreshed here.
        this.m_InternalAffairsData.FortressAy[iCity - 1].LandAy[iBuild - 1] = iData;
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    public void RefreshUI()
    {
        // Rebuilds every item on the map screen, and only while that screen is visible.
        if (UGUIManager.Inst.IsUIVisible(140))
        {
            Get_UI140.RefreshAllItemData();
        }
    }

    /// <summary>
    /// 拆除土地變空地 (舉例:伐木廠0號地)
    /// </summary>
    /// <param name=\"iLandData\">回傳 物資獲取</param>
    public void ProtocolBack_25_29(sFortressLandInfo iData,byte iCity, byte iBuild)
    {
        // The build screen and the map screen are checked separately, so both can refresh; the map
        // refresh covers only this one land cell.
        this.m_InternalAffairsData.FortressAy[iCity - 1].LandAy[iBuild - 1] = iData;
        if (Get_UI143 != null && Get_UI143.Visible == true)
        {
            Get_UI143.Protocol_Back_ReSetUI(iBuild);
        }
        if(UGUIManager.Inst.IsUIVisible(140))
        {
            Get_UI140.RefreshItemData(iCity, iBuild);
        }
    }
    #endregion
    #region 中區資訊顯示用

    /// <summary>
    /// 建造 (舉例:伐木廠0號地)之用於說明(string)
    /// </summary>
    /// <param name=\"iListLandData\"></param>
    /// <returns></returns>
    public string StrLandExplain(sInternalAffairsLandData iListLandData)
    {
        // The prize must have at least two reward slots, because indexes 0 and 1 are both read.
        sPrizeType prize = Singleton<GData>.Inst.GetPrize(iListLandData.mRewardNum);
        string iNowStr;
        string[] str = new string[2];
        for (byte i = 0; i < str.Length; i++)
        {
            // An item id of 0 or a count of 0 shows a placeholder text instead of an item name.
            if (prize.Reward[i].ItemID == 0 || prize.Reward[i].Num == 0)
            {
                str[i] = GText.Get((uint)350913);
            }
            else
            {
                str[i] = GetItemNameStr(prize.Reward[i].ItemID) + "×" + prize.Reward[i].Num;
            }
        }
        // The result is the land description followed by three lines: a header and the two reward
        // lines.
        iNowStr = iListLandData.GetLandExplain;
        iNowStr = iNowStr + "\n" + GText.Get((uint)350910);
        iNowStr = iNowStr + "\n" + GText.Get((uint)350911) + str[0];
        iNowStr = iNowStr + "\n" + GText.Get((uint)350912) + str[1];
        return iNowStr;
    }
    #endregion
    #region 界面顯示 內政城池資訊&城池土地資訊
    /// <summary>
    /// 請求內政
    /// </summary>
    /// <param name="iCityIndex"></param>
    public sFortressInfo GetFortressInfo(int index)
    {
        // Takes a 0-based index; an out-of-range index returns a default struct whose Index is 0.
        if (GUtil.CheckIndex(m_InternalAffairsData.FortressAy, index))
        {
            return m_InternalAffairsData.FortressAy[index];
        }
        return new sFortressInfo();
    }

    /// <summary>
    /// 請求內政
    /// </summary>
    /// <param name="FortressIdx"></param>
    /// <param name="LandIdx"></param>
    /// <returns></returns>
    public sFortressLandInfo GetFortressLandInfo(int FortressIdx, int LandIdx)
    {
        sFortressInfo Temp_FortressInfo = GetFortressInfo(FortressIdx);
        // Index 0 marks the default struct, so a missing city yields an empty land entry; the land
        // index is 0-based as well.
        if (Temp_FortressInfo.Index == 0)
        {//如果城池不存在
            return new sFortressLandInfo();
        }
        if (GUtil.CheckIndex(Temp_FortressInfo.LandAy, LandIdx))
        {
            return Temp_FortressInfo.LandAy[LandIdx];
        }
        return new sFortressLandInfo();
    }
    #endregion
    #region 內政設置用人員

    #region ByteEnd 脱装武将传入封包用
    public void SelectWarriorCallBack(int manIdx)
    {
        D.log("InternalAffairsSys: SelectWarriorCallBack");
        // Kept so SendSetWarriorSucessCallBack can mark this warrior after the server accepts.
        mSetManIdxTemp = (byte)manIdx;

        // City, land and slot come from SetSelectWarriorMsgTemp, which must run before this
        // callback; the chosen warrior index is appended last for request 25/26.
        TPacket.PushByte(mCityIdx);
        TPacket.PushByte(mBuildIdx);
        TPacket.PushByte(mSlot);
        TPacket.PushByte((byte)manIdx);


        GSocket.SendMsg(25, 26, true, null);

    }
    #endregion
    #endregion
    #region 設置武將暫存所需資訊

    /// <summary>
    /// Target of a pending garrison change; SetSelectWarriorMsgTemp stores it, and
    /// SelectWarriorCallBack and SendSetWarriorSucessCallBack read it.
    /// </summary>
    private byte mCityIdx;
    private byte mBuildIdx;
    private byte mSlot;
    private byte mSetManIdxTemp;
    private byte mOldSetManIdxTemp;

    public byte mSelectBuildCountry;
    public byte mSelectBuildJobKind;

    public void SetSelectWarriorMsgTemp(byte city, byte build, byte slot, byte oldManIdx, byte country, byte jobkind)
    {
        this.mCityIdx = city;
        this.mBuildIdx = build;
        this.mSlot = slot;
        this.mOldSetManIdxTemp = oldManIdx;
        this.mSelectBuildCountry = country;
        this.mSelectBuildJobKind = jobkind;
    }

    public void SendSetWarriorSucessCallBack()
    {
        // Old indexes 0 and 255 mean no previous warrior, so only an actual one is set back to
        // state 0 before the new one is marked.
        if (this.mOldSetManIdxTemp != 0 && this.mOldSetManIdxTemp != 255)
        {
            Singleton<GPlayerData>.Inst.SetManState(this.mOldSetManIdxTemp, 0);
        }
        Singleton<GPlayerData>.Inst.SetManState(this.mSetManIdxTemp, GUtil.ToByte(EManState.NPCINTERNALAFFAIRS));
    }
  
    #endregion
    #region 檢查是否相同陣營相同職業

    /// <summary>
    /// 檢查全部據點
    /// </summary>
    /// <returns></returns>
    public bool CheckTheSameGroupWarriorInAllBuild(ushort warID)
    {
        bool result = false;
        // Matching is by the Group of the warrior type, not by warrior index.
        sWarriorType Temp_Warrior = Singleton<GData>.Inst.GetWarriorData(warID);
        ushort Temp_group = Temp_Warrior.Group;
        for (int i = 0; i < m_InternalAffairsData.FortressAy.Length; i++)
        {
            sFortressInfo Temp_Fortress = m_InternalAffairsData.FortressAy[i];
            for (int j = 0; j < Temp_Fortress.LandAy.Length; j++)
            {
                sFortressLandInfo Temp_FortressLand = Temp_Fortress.LandAy[j];
                for (int k = 0; k < Temp_FortressLand.Garrison.Length; k++)
                {
                    byte Temp_ManIdx = Temp_FortressLand.Garrison[k];
                    // Garrison slots holding 0 are empty and skipped, and so is a warrior record
                    // whose ID is 0.
                    if (Temp_ManIdx != 0)
                    {
                        sSaveMan Man = Singleton<GPlayerData>.Inst.GetWarrior(Temp_ManIdx);
                        if (Man.ID != 0)
                        {
                            if (Singleton<GData>.Inst.GetWarriorData(Man.ID).Group == Temp_Warrior.Group)
                            {
                                // Returns at the first match; a warrior of the same type that is
                                // already stationed also matches, because its group is equal.
                                return true;
                            }
                        }
                    }
                }

            }
        }
        return result;
    }
    #endregion
  
    #region 建築功能界面

    /// <summary>
    /// 確認視窗
    /// </summary>
    /// <param name=\"iOneDayPrice\"></param>
    /// <param name=\"iThreeDaysPrice\"></param>
    public void CheckBox_Protect(uint iOneDayPrice, uint iThreeDaysPrice)
    {
        // The two prices fill the template; SendSellProtectOneDay and SendSellProtectThreeDays are
        // passed as the box's two button callbacks.
        string str=string.Format(GText.Get((uint)350829), iOneDayPrice, iThreeDaysPrice);//a:24小時 b:72小時 c:免選擇
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get((uint)350596),
        str,
        null,
        0,
        this.SendSellProtectOneDay,
        0,
        GText.Get((uint)350830),
        this.SendSellProtectThreeDays,
        0,
        GText.Get((uint)350831),
       UnityEngine.TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// 錯誤訊息(7)只有按鈕
    /// </summary>
    /// <param name="iStr"></param>
    public void CheckBox_Assist(string iStr)
    {
        // Shows a red message line; ErrorCodeInfo uses this for codes 27 and 40.
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, iStr);
    }

    /// <summary>
    /// 建造 (舉例:伐木廠0號地)
    /// </summary>
    /// <param name="iCityID">1~</param>
    /// <param name="iBuildIdx">0~</param>
    public void Check_BuildNeed(int iCityID, int iBuildIdx)
    {

        // The target is cached before validation, so even a rejected attempt replaces the previous
        // target.
        this.m_BuildCityID = iCityID;
        this.m_BuildLandIdx = iBuildIdx;
        // The building type comes from m_SaveSelectBuildID, the current selection, not from the
        // arguments.
        sInternalAffairsLandData data = Singleton<GData>.Inst.GetInternalAffairsLandData(this.m_SaveSelectBuildID);
        sFortressInfo FortressData = this.m_InternalAffairsData.FortressAy[iCityID - 1];
        // Checks run in this order: type open, remaining count, bag items, prerequisite buildings;
        // the first failure shows its message and stops.
        if (!data.mIsOpen)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)21331));
            return;
        }
        // For example, a table limit of 3 with 2 already built leaves 1; a result of 0 or less
        // stops here.
        this.m_BuildLastBuildCount = Singleton<GData>.Inst.GetInternalAffairsBuild(this.m_SaveSelectBuildID).mBuildCount - m_InternalAffairsData.GetSameBuildcount(this.m_SaveSelectBuildID);
        if (this.m_BuildLastBuildCount <= 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)350965));
            D.log("同建築數量達上限");
            return;
        }
        if (GFunction.GetBagItemTotalNum(data.mNeedItem) < data.mNeedItemCount)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)69872));
            return;
        }
        if (!this.m_InternalAffairsData.CheckNeedBuildLv(data.mNeedBuild, data.mNeedBuildLv, data.mNeedBuildCount))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)350832));
            return;
        }

        // Coin, space and build count do not block here; they are shown, in red when short, and
        // re-tested by BuildCheck on confirm.
        this.m_BuildNeedCoin = data.mNeedSpentCoin;
        this.m_BuildHaveCoin = Singleton<GPlayerData>.Inst.Money;
        this.m_BuildNeedItem = data.mNeedItemCount;
        this.m_BuildHaveItem = GFunction.GetBagItemTotalNum(data.mNeedItem);
        this.m_BuildNeedSpace = data.mLandSpentSpace;
        this.m_BuildHaveSpace = FortressData.GetLastSpace();
        this.m_BuildNeedBuildCount = data.mNeedBuildCount;
        this.m_BuildHaveBuildCount = this.m_InternalAffairsData.GetBuildCount();
        string str = string.Empty;
        str = GText.Get((uint)110021) + " : "
          + (this.m_BuildNeedCoin > this.m_BuildHaveCoin ? GText.ColorText(this.m_BuildHaveCoin.ToString(), UnityEngine.Color.red) : this.m_BuildHaveCoin.ToString()) + "/"
          + this.m_BuildNeedCoin.ToString() + "\n";
        str += string.Format(GText.Get((uint)350952), GetItemNameStr(data.mNeedItem),
            this.m_BuildNeedItem > this.m_BuildHaveItem ? GText.ColorText(this.m_BuildHaveItem.ToString(), UnityEngine.Color.red) : this.m_BuildHaveItem.ToString(), this.m_BuildNeedItem.ToString())
            + "\n";
        str = str + GText.Get((uint)350833) + " : "
          + (this.m_BuildNeedSpace > this.m_BuildHaveSpace ? GText.ColorText(this.m_BuildHaveSpace.ToString(), UnityEngine.Color.red) : this.m_BuildHaveSpace.ToString()) + "/"
          + this.m_BuildNeedSpace.ToString() + "\n";
        str += string.Format(GText.Get((uint)350951), (this.m_BuildLastBuildCount > 0 ? this.m_BuildLastBuildCount.ToString() : GText.ColorText(this.m_BuildLastBuildCount.ToString(), UnityEngine.Color.red)));
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get((uint)350886),
         str,
         null,
         0,
         null,
         0,
         GText.Get((uint)210388),
         this.BuildCheck,
         0,
         GText.Get((uint)240172),
        UnityEngine.TextAnchor.MiddleCenter);
    }
    private void BuildCheck(UnityEngine.GameObject obj, int tagIndex)
    {
        // Any positive result means at least one shortage message was shown, and nothing is sent.
        int CheckID = this.CheckBuild(this.m_BuildNeedCoin, this.m_BuildHaveCoin, this.m_BuildNeedSpace, this.m_BuildHaveSpace, this.m_BuildNeedBuildCount, this.m_BuildHaveBuildCount);
        if (CheckID > 0) return;
        // Sends the city, slot and selected building id cached when the box opened.
        this.SetProtocol_25_21((byte)this.m_BuildCityID, (byte)this.m_BuildLandIdx, this.m_SaveSelectBuildID);
    }

    /// <summary>
    /// 錯誤訊息 (7)
    /// 確認是否可以進行項目
    /// </summary>
    /// <param name="iNeedCoin"></param>
    /// <param name="iHaveCoin"></param>
    /// <param name="iNeedSpace"></param>
    /// <param name="iHaveSpace"></param>
    /// <param name="iNeedBuildCount"></param>
    /// <param name="iHaveBuildCount"></param>
    /// <returns>回傳值1~3為張數</returns>
    private int CheckBuild(uint iNeedCoin, uint iHaveCoin, int iNeedSpace, int iHaveSpace, int iNeedBuildCount, int iHaveBuildCount)
    {
        // Counts failures instead of returning at the first, so each shortage gets its own message
        // in a single pass.
        int Temp_Index = 0;
        //確認通貨量
        if (iNeedCoin > iHaveCoin)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)36141));

            Temp_Index++;
        }
        //擴充空間量
        if (iNeedSpace > iHaveSpace)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)28097));

            Temp_Index++;
        }
        //建造數量上限
        if (iNeedBuildCount > iHaveBuildCount)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)350835));

            Temp_Index++;
        }
        return Temp_Index;
    }

    /// <summary>
    /// 伐木廠為3號座標0號地為目標 升級請求
    /// </summary>
    /// <param name="iCityID">1</param>
    /// <param name="iBuildIdx">0~</param>
    public void Check_LandLvUp(int iCityID, int iBuildIdx)
    {
        this.m_BuildCityID = iCityID;
        this.m_BuildLandIdx = iBuildIdx;
        // Both ids are used 1-based here, and the table row is the one for the next level, Lv + 1.
        sFortressLandInfo Temp_FortressData = this.m_InternalAffairsData.FortressAy[iCityID - 1].LandAy[iBuildIdx - 1];
        sInternalAffairsLandData Temp_BuildData = Singleton<GData>.Inst.GetInternalAffairsLandData(Temp_FortressData.ID, (byte)(Temp_FortressData.Lv + 1));
        this.m_BuildNeedCoin = (uint)Temp_BuildData.mNeedSpentCoin;
        this.m_BuildHaveCoin = (uint)Singleton<GPlayerData>.Inst.Money;
        this.m_BuildNeedItem = Temp_BuildData.mNeedItemCount;
        this.m_BuildHaveItem = GFunction.GetBagItemTotalNum(Temp_BuildData.mNeedItem);
        // Items, experience and prerequisites are checked before the box opens; coins are checked
        // only when the user confirms.
        if (this.m_BuildHaveItem < this.m_BuildNeedItem)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)69872));
            return;
        }
        if (Temp_BuildData.mExp > Temp_FortressData.Exp)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)350836));
            return;
        }
        if (!this.m_InternalAffairsData.CheckNeedBuildLv(Temp_BuildData.mNeedBuild, Temp_BuildData.mNeedBuildLv, Temp_BuildData.mNeedBuildCount))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)350832));
            return;
        }
        string str = this.m_BuildNeedCoin <= this.m_BuildHaveCoin ? this.m_BuildHaveCoin.ToString() : GText.ColorText(this.m_BuildHaveCoin.ToString(), UnityEngine.Color.red);
        string showStr = string.Format(GText.Get((uint)350837),
          str, this.m_BuildNeedCoin, GetItemNameStr(Temp_BuildData.mNeedItem),
                    this.m_BuildHaveItem, this.m_BuildNeedItem);
        // The prerequisite line is added only when the next level needs other buildings; its name
        // comes from m_BuildClassName, which has entries only for types 1 to 5.
        if (Temp_BuildData.mNeedBuildCount > 0)
        {
            showStr += "\n" + string.Format(GText.Get((uint)350972), string.Format(GText.Get((uint)350683), m_BuildClassName[(byte)Temp_BuildData.mNeedBuild], Temp_BuildData.mNeedBuildLv));
            showStr += "×" + Temp_BuildData.mNeedBuildCount;
        }
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get((uint)350735),
        showStr,
        null,
        0,
        null,
        0,
        GText.Get((uint)210388),
        this.LandLvUp,
        0,
        GText.Get((uint)240172),
        UnityEngine.TextAnchor.MiddleCenter);
    }

    private void LandLvUp(UnityEngine.GameObject obj, int tagIndex)
    {
        // Compares the coin snapshot taken when the box opened, not the current balance.
        if (this.m_BuildNeedCoin > this.m_BuildHaveCoin)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)36141));
            return;
        }
        this.SetProtocol_25_23((byte)this.m_BuildCityID, (byte)this.m_BuildLandIdx);
    }
    /// <summary>
    /// 完成加速
    /// </summary>
    /// <param name="iCityID"></param>
    /// <param name="iBuildIdx"></param>
    public void Check_FinishBuild(int iCityID, int iBuildIdx, uint iMoney)
    {
        // These fields are set, but the confirm button sends the position stored by
        // CheckPriceFinishBuild.
        this.m_BuildCityID = iCityID;
        this.m_BuildLandIdx = iBuildIdx;
        string str = string.Format(GText.Get((uint)350838), iMoney);
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get((uint)350839),
                  str,
                  null,
                  0,
                  null,
                  0,
                  GText.Get((uint)210388),
                  this.SendSellFinishBuild,
                  0,
                  GText.Get((uint)240172),
             UnityEngine.TextAnchor.MiddleCenter);
        D.log("加速建造");
    }
    /// <summary>
    /// 重建請求
    /// </summary>
    /// <param name="iCityID">1</param>
    /// <param name="iBuildIdx">0~</param>
    public void Check_ReBuild(int iCityID, int iBuildIdx)
    {
        this.m_BuildCityID = iCityID;
        this.m_BuildLandIdx = iBuildIdx;
        // Uses the current level's table row, while Check_LandLvUp uses the next level's row.
        sFortressLandInfo Temp_FortressData = this.m_InternalAffairsData.FortressAy[iCityID - 1].LandAy[iBuildIdx - 1];
        sInternalAffairsLandData Temp_BuildData = Singleton<GData>.Inst.GetInternalAffairsLandData(Temp_FortressData.ID, Temp_FortressData.Lv);
        if (GFunction.GetBagItemTotalNum(Temp_BuildData.mNeedItem) < Temp_BuildData.mNeedItemCount)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)69872));
            return;
        }
        this.m_BuildNeedCoin = (uint)Temp_BuildData.mNeedSpentCoin;
        this.m_BuildHaveCoin = (uint)Singleton<GPlayerData>.Inst.Money;
        string showStr = string.Format(GText.Get((uint)350840),
          this.m_BuildNeedCoin, GetItemNameStr(Temp_BuildData.mNeedItem),
                    Temp_BuildData.mNeedItemCount);
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get((uint)350841),
      showStr,
      null,
      0,
      null,
      0,
      GText.Get((uint)210388),
      this.LandReBuild,
      0,
      GText.Get((uint)240172),
      UnityEngine.TextAnchor.MiddleCenter);
    }
    private void LandReBuild(UnityEngine.GameObject obj, int tagIndex)
    {
        // Uses the same snapshot coin check as LandLvUp.
        if (this.m_BuildNeedCoin > this.m_BuildHaveCoin)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Red, GText.Get((uint)36141));
            return;
        }
        this.SetProtocol_25_24((byte)this.m_BuildCityID, (byte)this.m_BuildLandIdx);
    }
    /// <summary>
    /// 拆建請求
    /// </summary>
    /// <param name="iCityID">1</param>
    /// <param name="iBuildIdx">0~</param>
    public void Check_RemoveBuild(int iCityID, int iBuildIdx, uint iMoneyCoin)
    {
        this.m_BuildCityID = iCityID;
        this.m_BuildLandIdx = iBuildIdx;
        // Confirm sends the paid removal through SendSellRemoveBuild, which uses the m_Remove
        // fields set by CheckPriceRemoveBuild.
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get((uint)350736),
        string.Format(GText.Get((uint)350842), iMoneyCoin),
        null,
        0,
        null,
        0,
         GText.Get((uint)210388),
        this.SendSellRemoveBuild,
        0,
         GText.Get((uint)240172),
      UnityEngine.TextAnchor.MiddleCenter);
    }
    /// <summary>
    /// 重建/關閉時請求
    /// </summary>
    /// <param name=\"iCityID\"></param>
    /// <param name=\"iBuildID\"></param>
    /// <param name=\"iSureFunction\">確認後執行</param>
    public void Check_SkipReward(int iCityID, int iBuildID, D_SkipReward iSureFunction) 
    {
        // The lambda captures both ids, so the confirm button calls iSureFunction with the values
        // given here.
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get((uint)350843), GText.Get((uint)350844),
       null,
       0,
       null,
       0,
       GText.Get((uint)210388),
       (UnityEngine.GameObject obj, int tagIndex) => { iSureFunction(iCityID, iBuildID); },
       0,
       GText.Get((uint)240172),
      UnityEngine.TextAnchor.MiddleCenter);
    }
    /// <summary>
    /// Signature for the confirm action of Check_SkipReward, which receives the city and build ids
    /// given there.
    /// </summary>
    public delegate void D_SkipReward(int iCityID, int iBuildID);
    /// <summary>
    /// 城池升級
    /// </summary>
    /// <param name="iLv"></param>
    /// <param name="iReputation"></param>
    public void CheckBox_CityUp(int iCityIdx, byte iLv,uint iReputation)
    {
        string str =GText.Get((uint)350845);
        // For example, level 4 with reputation 500 fills the template with 4, 5 and 500.
        str=string.Format(str, iLv, iLv + 1, iReputation);
        this.m_LvUpNeedReputation =iReputation;
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get((uint)350846),
        str,
        null,
        0,
        null,
        0,
        GText.Get((uint)210388),
        this.CheckCityUp,
        iCityIdx,
         GText.Get((uint)240172),
       UnityEngine.TextAnchor.MiddleCenter);
    }
    private void CheckCityUp(UnityEngine.GameObject obj, int tagIndex) 
    {
        // Reputation is checked again at confirm time; tagIndex carries the city index given to
        // the box and is cast to byte.
        if (this.CheckReputation(this.m_LvUpNeedReputation))
        {
            this.SetProtocol_25_11((byte)tagIndex);
        }
    }
    /// <summary>
    ///  據點擴充
    /// </summary>
    /// <param name="iSpaceSize"></param>
    /// <param name="iReputation"></param>
    public void CheckBox_SpaceUp(int iCityIdx,int iSpaceSize,uint iReputation) 
    {
        string str = GText.Get((uint)350847);
        // The current size, the size after adding CityAddSpace, and the reputation cost fill the
        // template.
        str = string.Format(str, iSpaceSize, iSpaceSize + CityAddSpace, iReputation);
        this.m_LvUpNeedReputation = iReputation;
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get((uint)350848),
       str,
       null,
       0,
       null,
       0,
       GText.Get((uint)210388),
       this.CheckSpaceUp,
       iCityIdx,
         GText.Get((uint)240172),
      UnityEngine.TextAnchor.MiddleCenter);

    }
    private void CheckSpaceUp(UnityEngine.GameObject obj, int tagIndex) 
    {
        if (this.CheckReputation(this.m_LvUpNeedReputation))
        {
            this.SetProtocol_25_12((byte)tagIndex);
        }
    }
    #endregion
    #region//錯誤代號
    /// <summary>
    /// 錯誤代號
    /// </summary>
    /// <param name=\"iResult\"> 0-正常 
    /// 1-請求模式未支援 
    /// 2-(元寶)不足 
    /// 3-(銅錢)不足
    /// 4-(名聲)不足
    /// 5-未達等級需求
    /// C6-(物品)不足
    /// 7-物品/裝備編號不存在
    /// 8-獎勵編號不存在 
    /// 9-背包空間不足
    /// 11-城池索引有誤 
    /// 12-據點索引有誤
    /// 13-駐軍索引有誤
    /// 14-建築物(ID)有誤
    /// 15-未開啟
    /// 16-建築物狀態不符
    /// 17-方格空間不足
    /// 18-相同類型建築物數量已達上限
    /// 19-該等級建築未開放
    /// 20-未達 前置條件
    /// 21-尚無建築物
    /// 22-無法進行此項操作
    /// 23-城池等級已達上限
    /// 24-據點等級已達上限
    /// 25-擴充次數已達上限
    /// 26-開發次數已達上限
    /// 27-已超過求助次數
    /// 28-他人求助次數已達上限
    /// 29-掠奪次數已達上限
    /// 30-已有相同群組的武將處於駐點
    /// 31-陣營不符
    /// 32-武將職業不符
    /// 33-武將非閒置
    /// 34-無此武將
    /// 35-(物品)尚未收成
    /// 36-尚在保護中
    /// 37-保護冷卻中
    /// 38-保護類型填寫異常 (1日or3日)
    /// 39-尚在尋求協助中
    /// 40-該玩家已無法被協助
    /// 51-內政名單中無此玩家
    /// 52-玩家忙碌或戰鬥中
    /// 53-目標尚在保護中
    /// 54-該玩家已無法被掠奪
    /// 55-索取名單時間過於緊湊
    /// 61-等級未達35級
    /// 62-掠奪/保護尚未開放
    /// C：包包不夠
    /// </param>
    public void ErrorCodeInfo(byte iResult)
    {
        // Only logs, except codes 27 and 40, which also show a red message; any code without a
        // case, such as 0, 1 or 21, is logged as another error.
        switch (iResult)
        {
            case 2:
                D.log("Kind:" + iResult + "通貨不足-元寶");
                break;
            case 3:
                D.log("Kind:" + iResult + "通貨不足-銅錢");
                break;
            case 4:
                D.log("Kind:" + iResult + "通貨不足-名聲");
                break;
            case 5:
                D.log("Kind:" + iResult + "等級不足");
                break;
            case 6:
                D.log("Kind:" + iResult + "物品不足");
                break;
            case 7:
                D.log("Kind:" + iResult + "物品編號不存在");
                break;
            case 8:
                D.log("Kind:" + iResult + "獎勵編號不存在");
                break;
            case 9:
                D.log("Kind:" + iResult + "背包空間不足");
                break;
            case 11:
                D.log("Kind:" + iResult + "城池索引填寫異常");
                break;
            case 12:
                D.log("Kind:" + iResult + "據點索引填寫異常");
                break;
            case 13:
                D.log("Kind:" + iResult + "駐軍索引填寫異常");
                break;
            case 14:
                D.log("Kind:" + iResult + "建築ID填寫異常");
                break;
            case 15:
                D.log("Kind:" + iResult + "城池尚未解鎖");
                break;
            case 16:
                D.log("Kind:" + iResult + "據點狀態不符");
                break;
            case 17:
                D.log("Kind:" + iResult + "建造空間不足");
                break;
            case 18:
                D.log("Kind:" + iResult + "此類型建築數量已達上限");
                break;
            case 19:
                D.log("Kind:" + iResult + "該等級建築未開放");
                break;
            case 20:
                D.log("Kind:" + iResult + "未達(建造)前置條件");
                break;
            case 23:
                D.log("Kind:" + iResult + "城池等級已達上限");
                break;
            case 24:
                D.log("Kind:" + iResult + "據點等級已達上限");
                break;
            case 25:
                D.log("Kind:" + iResult + "擴充次數已達上限");
                break;
            case 26:
                D.log("Kind:" + iResult + "開發次數已達上限");
                break;
            case 27:
                D.log("Kind:" + iResult + "求助次數已達上限");
                this.CheckBox_Assist(GText.Get((uint)350968));
                break;
            case 28:
                D.log("Kind:" + iResult + "協助他人次數已達上限");
                break;
            case 29:
                D.log("Kind:" + iResult + "掠奪次數已達上限");
                break;
            case 30:
                D.log("Kind:" + iResult + "已有相同群組的武將處於駐點狀態 (同群組只能派一隻駐守)");
                break;
            case 31:
                D.log("Kind:" + iResult + "欲進駐之武將陣營不符");
                break;
            case 32:
                D.log("Kind:" + iResult + "欲進駐之武將職業不符");
                break;
            case 33:
                D.log("Kind:" + iResult + "欲進駐之武將非閒置中");
                break;
            case 34:
                D.log("Kind:" + iResult + "欲進駐之武將索引有誤或無此武將");
                break;
            case 36:
                D.log("Kind:" + iResult + "尚在保護中");
                break;
            case 37:
                D.log("Kind:" + iResult + "保護冷卻中");
                break;
            case 38:
                D.log("Kind:" + iResult + "保護類型填寫異常 (1日or3日)");
                break;
            case 39:
                D.log("Kind:" + iResult + "尚在尋求協助中");
                break;
            case 40:
                D.log("Kind:" + iResult + "該玩家已無法被協助 (已被他人協助或自行完成)");
                this.CheckBox_Assist(GText.Get((uint)350967));
                break;
            case 51:
                D.log("Kind:" + iResult + "內政名單中無此玩家");
                break;
            case 52:
                D.log("Kind:" + iResult + "玩家忙碌或處於戰鬥中");
                break;
            case 53:
                D.log("Kind:" + iResult + "目標處於保護中");
                break;
            case 54:
                D.log("Kind:" + iResult + "目標已無法被掠奪 (已被他人掠奪或已收益)");
                break;
            case 55:
                D.log("Kind:" + iResult + "索取名單時間過於緊湊 (3秒內)");
                break;
            case 61:
                D.log("Kind:" + iResult + "玩家等級未達開啟內政功能標準(35等)");
                break;
            case 62:
                D.log("Kind:" + iResult + "掠奪/保護功能尚未開放");
                break;
            default:
                D.log("Kind:" + iResult + "其它錯誤!!");
                break;
        }
    }
    #endregion

    #region 資料重設(登出後都要重設)
    /// <summary>
    /// 
    /// </summary>
    public void ClearInternalAffairsAllData()
    {
        // Only the plunder caches are cleared; fortress data, the assist list and the counters are
        // left as they are.
        this.ClearRobbableInfoList();
        this.ClearRobLogInfo();

    }
    #endregion
    #region //archiver
    /// <summary>
    /// 
    /// </summary>
    /// <param name="iKind"></param>
    public void SendRoleCount(ERoleCount iKind)
    {
        // Only the two assist counters are accepted; the kind is stored so the reply handler knows
        // which dictionary entry to read.
        if (iKind == ERoleCount.HelpMe || iKind == ERoleCount.HelpOtherPeople)
        {
            this.m_RoleCounKind = iKind;
            Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(iKind.ToUshort(), this.GetBuyFieldCount);
        }
        else
        {
            D.log("RoleCount 類型錯誤 [ : + " + iKind + "] 不是協助類型!!");
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="success"></param>
    /// <param name="infoAy"></param>
    private void GetBuyFieldCount(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if (success)
        {
            // Reads the entry for the kind stored at send time; a second SendRoleCount before this
            // reply changes which entry is read.
            this.HelpNowCont = infoAy[this.m_RoleCounKind.ToUshort()].Now;
            this.HelpMaxCont = infoAy[this.m_RoleCounKind.ToUshort()].Max;
        }
    }
    #endregion

    /// <summary>
    /// Last assist kind requested; it stays None until SendRoleCount accepts a kind.
    /// </summary>
    private ERoleCount m_RoleCounKind=ERoleCount.None;
    /// <summary> 送出請求協助的有第幾次了 int:當日次數 int2:最大次數
    /// </summary>
    public byte HelpNowCont = 0;
    /// <summary>
    /// Set only by GetBuyFieldCount after a successful reply.
    /// </summary>
    public byte HelpMaxCont = 0;
   

    /// <summary>
    /// Walks fortress rules 1 to count in order and keeps the Rate of the last rule whose threshold
    /// the battle points reach; kind 1 uses OneWarStandardBP and kind 2 uses ThreeWarStandardBP.
    /// </summary>
    public float GetFortressRate(uint battlePoint,byte kind)
    {
        double result = 0;
        sFortressRule Temp_FortressRule = new sFortressRule();
        uint OneWarStandardBP = 0;
        int FortressCount = Singleton<GData>.Inst.GetFortressDataCount();
        for (ushort i = 1; i <= FortressCount; i++)
        {
            Temp_FortressRule = Singleton<GData>.Inst.GetFortressData(i);
            switch (kind)
            {
                case 1:
                    OneWarStandardBP = Temp_FortressRule.OneWarStandardBP;
                    break;
                case 2:
                    OneWarStandardBP = Temp_FortressRule.ThreeWarStandardBP;
                    break;
                // Any other kind leaves the threshold at its previous value, which starts at 0.
                default:
                    break;
            }
            // Stops at the first rule with a higher threshold, so later rules are never reached
            // even if their thresholds are lower.
            if (battlePoint < OneWarStandardBP) break;
            if (i != 0)
                result = Singleton<GData>.Inst.GetFortressData(i).Rate;
        }
        // The stored rate is scaled by 0.0001; for example, a Rate of 2500 returns 0.25.
        return (float)(result * 0.0001);
    }
}
