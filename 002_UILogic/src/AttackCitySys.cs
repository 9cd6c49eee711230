/*
 * Defines per-city siege data, parsing of camp entries from packets, and the siege system that
 * holds them. Init builds mCityInfoAy from activity configuration and then calls Clear, which
 * leaves no city selected (mSelectIdx -1). Server results (ResultGetAttackNo,
 * ResultGetAttackCityList, SetPowerWarriorAy, SetGetGuildAy) update the array or the warrior list,
 * then refresh UI118_AttackCity when it is present. The UI fills its rows through SetCityInfo,
 * SetCityCampInfo, SetPrizeInfo and SetHeadInfo. Purchases run from a query, through
 * UIQueryCallBack and an optional prompt, to ClickBuy and a consume request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public struct sAttackCityInfo
{
    public byte index;                  //--位置
    public byte usetype;                //--欄位
    public ushort ActID;                //--ActID
    public ushort SceneID;              //--場景
    public ushort ScenePicNo;           //--場景圖
    public ushort PrizeID;              //--獎勵
    public string PrizeMsg;             //--獎勵時間
    public byte GuildKind;              //--佔領軍隊類型 
    public ushort GuildID;              //--佔領軍隊
    public string GuildName;            //--佔領軍隊
    public string Name;                 //--城市名字
    public ushort LeaderboardID;        //--排行榜ID
    public string LeaderboardName;      //--排行榜Name
    public List<sAttackCityCamp> CampList;        //--軍隊列表

    /// <summary>
    /// Unlike the default struct value, this gives empty strings and a new CampList, so camp
    /// results can be cleared and added without a null check.
    /// </summary>
    public sAttackCityInfo(bool value)
    {
        this.index = 0;
        this.usetype = 0;
        this.ActID = 0;
        this.SceneID = 0;
        this.ScenePicNo = 0;
        this.PrizeID = 0;
        this.PrizeMsg = string.Empty;
        this.GuildKind = 0;
        this.GuildID = 0;
        this.GuildName = string.Empty;
        this.Name = string.Empty;
        this.LeaderboardID = 0;
        this.LeaderboardName = string.Empty;
        this.CampList = new List<sAttackCityCamp>();
    }

    public bool HaveGuild()
    {
        // A GuildID of 0 means no army holds the city.
        return (this.GuildID != 0);
    }
}

public struct sAttackCityCamp
{
    public ushort id;
    public string name;
    public byte Camp;
    public byte maxman;
    public byte haveman;

    /// <summary>
    /// Reads in a fixed order from the buffer, advancing it: ID word, name string, then camp,
    /// maximum and current member bytes. The fields must be read in this order to stay aligned with
    /// the packet.
    /// </summary>
    public sAttackCityCamp(ref ByteArray info)
    {
        this.id = TPacket.GetBufToWord(ref info);
        this.name = TPacket.GetBufToStr(ref info);
        this.Camp = TPacket.GetBufToByte(ref info);
        this.maxman = TPacket.GetBufToByte(ref info);
        this.haveman = TPacket.GetBufToByte(ref info);
    }

}

//--攻城戰系統--
public partial class AttackCitySys : Singleton<AttackCitySys>
{
    const ushort AttackCityActiveID = 58;            //--攻城戰ActID
    const int CityPowerWarriorCount = 6;             //--攻城戰主力武將數量

    int mMaxCity;                                    //--最大獵場數量   
    /// <summary>
    /// Stays -1 until SetSelectCity runs, and the properties below that index mCityInfoAy with it
    /// need a city selected first.
    /// </summary>
    int mSelectIdx = -1;                             //--被選到的獵場索引
    ushort mAttackCityNo = 0;
    bool mShowChangePowerWarriorMsg = true;
    /// <summary>
    /// Holds one warrior ID per slot from SetPowerWarriorAy; an ID of 0 means the slot is empty.
    /// </summary>
    ushort[] mPowerWarriorAy = new ushort[CityPowerWarriorCount]; //--守城主力武將列表
    RewardSys.sRewardInfo[] mSelectRewardInfo;
    sAttackCityInfo[] mCityInfoAy;          //--所有獵場列表
    string mBossInfo = null;          //--血量與殺氣
    string mGetCampInfo = null;

    public AttackCitySys()
    {
    }

    private UI118_AttackCity mUI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.AttackCityUI) as UI118_AttackCity; }
    }

    public bool ShowChangePowerWarriorMsg
    {
        get { return mShowChangePowerWarriorMsg; }
        set { mShowChangePowerWarriorMsg = value; }
    }

    public int SelectIdx
    {
        get { return mSelectIdx; }
    }

    public int MaxCity
    {
        get { return mMaxCity; }
    }

    public string CityName
    {
        get { return mCityInfoAy[mSelectIdx].Name; }
    }

    public string CityPrizeMsg
    {
        get
        {
            if (string.IsNullOrEmpty(mCityInfoAy[mSelectIdx].PrizeMsg))
            {
                // With no prize message, the same fallback text as an unoccupied city is shown.
                return GText.Get(21461);
            }
            else
            {
                return mCityInfoAy[mSelectIdx].PrizeMsg;
            }
        }
    }

    public string CityGetGuild
    {
        get
        {
            if (mCityInfoAy[mSelectIdx].GuildID == 0)
            {
                return GText.Get(21461);
            }
            return mCityInfoAy[mSelectIdx].GuildName;
        }
    }

    public ushort CityActID
    {
        get { return mCityInfoAy[mSelectIdx].ActID; }
    }

    public ushort AttackCityNo
    {
        get { return mAttackCityNo; }
        set { mAttackCityNo = value; }
    }

    public int CityAttackCount
    {
        get { return mCityInfoAy[mSelectIdx].CampList.Count; }
    }

    public string BossInfo
    {
        get { return mBossInfo; }
        set {  mBossInfo = value; }
    }

    public string GetCampInfo
    {
        get { return mGetCampInfo; }
        set { mGetCampInfo = value; }
    }
    /// <summary>
    /// 依序號(從1開始)取得城市名稱
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public string GetCityName(int idx)
    {
        // The index starts at 1, so idx 1 reads mCityInfoAy[0]; 0 or anything above mMaxCity gives
        // an empty string.
        if (idx <= 0 || idx > mMaxCity)
        {
            return string.Empty;
        }
        return mCityInfoAy[idx - 1].Name;
    }

    public string GetMyCityName()
    {
        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            // A player with no guild has a FactionID of 0 and never matches an unoccupied
            // city, which also has GuildID 0.
            if (Singleton<GPlayerData>.Inst.FactionID != 0 && Singleton<GPlayerData>.Inst.FactionID == mCityInfoAy[i].GuildID)
            {
                return mCityInfoAy[i].Name;
            }
        }
        return string.Empty;
    }

    public string GetAttackCityName()
    {
        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            // These lookups match by ActID against mAttackCityNo, the city reported by the server;
            // with no match they give an empty string or 0.
            if (mAttackCityNo == mCityInfoAy[i].ActID)
            {
                return mCityInfoAy[i].Name;
            }
        }
        return string.Empty;
    }

    public string GetAttackCityLeaderboardName()
    {
        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            if (mAttackCityNo == mCityInfoAy[i].ActID)
            {
                return mCityInfoAy[i].LeaderboardName;
            }
        }
        return string.Empty;
    }

    public ushort GetAttackCityLeaderboardID()
    {
        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            if (mAttackCityNo == mCityInfoAy[i].ActID)
            {
                return mCityInfoAy[i].LeaderboardID;
            }
        }
        return 0;
    }

    public bool HaveCityCamp()
    {
        ushort sceneid = MonoSingleton<SceneSys>.Inst.SceneID;
        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            // Uses the first city in the current scene and reports whether an army holds it.
            if (mCityInfoAy[i].SceneID == sceneid)
            {
                return mCityInfoAy[i].GuildID != 0;
            }
        }
        return false;
    }

    /// <summary>
    /// 取得目前場景城市的佔領軍隊名稱
    /// </summary>
    /// <returns></returns>
    public string GetCityCampName()
    {
        ushort sceneid = MonoSingleton<SceneSys>.Inst.SceneID;
        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            if (mCityInfoAy[i].SceneID == sceneid)
            {
                return mCityInfoAy[i].GuildName;
            }
        }
        return string.Empty;
    }

    public sAttackCityInfo GetAttackCity(ushort sceneid)
    {
        if (mCityInfoAy == null)
        {
            // With no match, the default struct value is returned: ActID and SceneID are 0, and
            // its strings and CampList are null.
            return new sAttackCityInfo();
        }

        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            if (mCityInfoAy[i].SceneID == sceneid)
            {
                return mCityInfoAy[i];
            }
        }
        return new sAttackCityInfo();
    }

    public int GetWarriorName(int idx)
    {
        if (!GUtil.CheckIndex(mPowerWarriorAy, idx))
        {
            return 0;
        }
        // Returns the warrior's Name value as an int, or 0 for an index outside the six slots.
        return (int)Singleton<GData>.Inst.GetWarriorData(mPowerWarriorAy[idx]).Name;
    }

    public bool CheckIsMyCity()
    {
        if (mCityInfoAy == null)
        {
            return false;
        }

        // Needs a selected city; a player without a faction (ID 0) never owns a city.
        return Singleton<GPlayerData>.Inst.FactionID != 0 && Singleton<GPlayerData>.Inst.FactionID == mCityInfoAy[mSelectIdx].GuildID;
    }

    public bool CheckIsMyCity(ushort sceneid)
    {
        if (mCityInfoAy == null)
        {
            return false;
        }

        for(int i = 0; i < mCityInfoAy.Length; ++i)
        {
            // Only the first city held by the player's faction is compared with the scene, so the
            // result depends on that city alone.
            if (Singleton<GPlayerData>.Inst.FactionID != 0 && mCityInfoAy[i].GuildID == Singleton<GPlayerData>.Inst.FactionID)
            {
                return mCityInfoAy[i].SceneID == sceneid;
            }
        }

        return false;
    }

    /// <summary>
    /// 檢查城市索引是否在範圍內
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    bool CheckCityRange(int idx)
    {
        return (idx >= 0 && idx < mMaxCity);
    }

    public bool CheckHaveCity()
    {
        if (mCityInfoAy == null)
        {
            return false;
        }

        if (Singleton<GPlayerData>.Inst.FactionID == 0)
        {
            return false;
        }

        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            if (Singleton<GPlayerData>.Inst.FactionID == mCityInfoAy[i].GuildID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 設定CI獎勵資訊
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="item"></param>
    public void SetPrizeInfo(int idx, ref sItemIcon item)
    {
        // Returns without change when no rewards are loaded or the slot index is out of range; a
        // slot with reward ID 0 is hidden.
        if (mSelectRewardInfo == null || !GUtil.CheckIndex(mSelectRewardInfo, idx))
        {
            return;
        }

        if (mSelectRewardInfo[idx].ID != 0)
        {
            item.Self.SetActive(true);
            ItemIconManager.ProcessReward(ref item, mSelectRewardInfo[idx], false, false);
            // The ID and warrior flag are copied so the click opens the role view for a warrior
            // reward and the item hint otherwise.
            ushort itemid = mSelectRewardInfo[idx].ID;
            bool iswarrior = mSelectRewardInfo[idx].IsWarrior;
            item.Button.onClick.RemoveAllListeners();
            item.Button.onClick.AddListener(delegate() {
                if (iswarrior)
                {
                    Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(itemid, null);
                }
                else
                {
                    GFunction.ItemHint(itemid);
                }
            });
        }
        else
        {
            item.Self.SetActive(false);
        }
    }

    /// <summary>
    /// 設定CI頭像
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="head"></param>
    public void SetHeadInfo(int idx, ref sHeadIcon head)
    {
        if (!GUtil.CheckIndex(mPowerWarriorAy, idx))
        {
            return;
        }

        ushort warid = mPowerWarriorAy[idx];
        // An empty slot hides the head. Otherwise the tick shows whether this warrior is in the
        // player's current team.
        if (warid == 0)
        {
            head.Obj_Head.SetActive(false);
            return;
        }

        head.Obj_Head.SetActive(true);
        head.Image_WarriorHead.sprite = GFunction.GetWarriorIcon(warid);
        head.Image_Tick.gameObject.SetActive(Singleton<FormationSys>.Inst.CheckWarIDInTeam(warid, Singleton<GPlayerData>.Inst.GetNowTeam()));
    }

    /// <summary>
    /// 設定獵場資訊
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="city"></param>
    public void SetCityInfo(int idx, ref AttackCityUnit.sAttackCityUnit city)
    {
        // Indices from 0 up to mMaxCity minus 1 are valid; others hide the row.
        if (!CheckCityRange(idx))
        {
            city.Self.SetActive(false);
            return;
        }
        // ScenePicNo is padded to two digits; 3 loads "T_006_03".
        TextureManager.Load(string.Format("T_006_{0:00}", mCityInfoAy[idx].ScenePicNo), city.City);
        city.Name.text = mCityInfoAy[idx].Name;

        // A city with no activity (ActID 0) is locked: it is dimmed and clicking it only shows a
        // warning.
        bool islock = (mCityInfoAy[idx].ActID == 0);

        city.Button.onClick.RemoveAllListeners();
        if (islock)
        {
            city.Lock.gameObject.SetActive(true);
            city.City.color = GColor.Game_Color_93;
            city.Button.onClick.AddListener(delegate ()
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(21331));
            });
        }
        else
        {
            city.Lock.gameObject.SetActive(false);
            // Only the selected city gets the bright colour; the other unlocked cities are dimmed
            // like locked ones.
            city.City.color = (mSelectIdx == idx) ? GColor.Game_Color_0 : GColor.Game_Color_93;
            int selectidx = idx;
            city.Button.onClick.AddListener(delegate ()
            {
                SetSelectCity(selectidx);
            });
        }
    }

    /// <summary>
    /// 設定城市軍隊資訊
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="camp"></param>
    public void SetCityCampInfo(int idx, ref AttackCityCampUnit.sAttackCityCampUnit camp)
    {
        // Rows at or beyond the selected city's camp count are hidden; this needs a selected city.
        if (idx < 0 || idx >= mCityInfoAy[mSelectIdx].CampList.Count)
        {
            camp.Self.SetActive(false);
        }
        else
        {
            camp.Self.SetActive(true);
            camp.Name.text = mCityInfoAy[mSelectIdx].CampList[idx].name;
            camp.Number.text = mCityInfoAy[mSelectIdx].CampList[idx].haveman.ToString();
        }
    }

    /// <summary>
    /// 設定城市
    /// </summary>
    /// <param name="idx"></param>
    public void SetSelectCity(int idx)
    {
        // Reselecting the same city does nothing, so rewards are not rebuilt and the UI is not
        // reset.
        if (mSelectIdx == idx)
        {
            return;
        }
        mSelectIdx = idx;
        // The reward list comes from the selected city's PrizeID and feeds SetPrizeInfo.
        mSelectRewardInfo = ItemIconManager.GetRewardData(Singleton<GData>.Inst.GetPrize(mCityInfoAy[idx].PrizeID).Reward);

        if (mUI != null)
        {
            mUI.ResetUI();
        }
    }

    /// <summary>
    /// 設定佔領軍
    /// </summary>
    /// <param name="sceneid"></param>
    /// <param name="kind"></param>
    /// <param name="id"></param>
    /// <param name="name"></param>
    public void SetGetGuildAy(ushort sceneid, byte kind, ushort id, string name)
    {
        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            // Every city with this scene ID is updated, not only the first.
            if (mCityInfoAy[i].SceneID == sceneid)
            {
                mCityInfoAy[i].GuildKind = kind;
                mCityInfoAy[i].GuildID = id;
                mCityInfoAy[i].GuildName = name;
            }
        }
    }

    public void ClearGetGuildAy()
    {
        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            mCityInfoAy[i].GuildKind = 0;
            mCityInfoAy[i].GuildID = 0;
            mCityInfoAy[i].GuildName = string.Empty;
        }
    }

    /// <summary>
    /// 設定主力武將列表
    /// </summary>
    /// <param name="buf"></param>
    public void SetPowerWarriorAy(ref ByteArray buf)
    {
        // Reads six words in order, one per slot; the UI is reset only while it is active and
        // enabled.
        for (int i = 0; i < mPowerWarriorAy.Length; ++i)
        {
            mPowerWarriorAy[i] = TPacket.GetBufToWord(ref buf);
        }

        if (mUI != null && mUI.isActiveAndEnabled)
        {
            mUI.ResetUI();
        }
    }

    /// <summary>
    /// 發送 攻城
    /// </summary>
    public void AttackCity()
    {
        // Sends the selected city's ActID with the attack request, so a city must be selected.
        TPacket.PushWord(mCityInfoAy[mSelectIdx].ActID);
        GSocket.SendMsg((byte)ClientMain.EMsgSC_Big.AttackCity, (byte)ClientMain.EMsgSC_AttackCity.AttackCity);
    }

    /// <summary>
    /// 發送 取得目前城市
    /// </summary>
    public void SendGetAttackNo()
    {
        GSocket.SendMsg((byte)ClientMain.EMsgSC_Big.AttackCity, (byte)ClientMain.EMsgSC_AttackCity.GetNowAttackCity);
    }

    /// <summary>
    /// 收到 取得目前城市
    /// </summary>
    /// <param name="result"></param>
    /// <param name="id"></param>
    public void ResultGetAttackNo(byte result, ushort id)
    {
        if (result == (byte)EResultCode.sRC_OK)
        {
            mAttackCityNo = id;
            if (mUI && mUI.isActiveAndEnabled)
            {
                // A server ID of 0 selects the first city; an ID with no match also falls back to
                // index 0 through GetIdxByID.
                SetSelectCity(mAttackCityNo == 0 ? 0 : GetIdxByID(mAttackCityNo));
            }
        }
        else
        {
            this.ResultError(result);
        }

    }

    /// <summary>
    /// 收到拿到城市佔領軍隊列表
    /// </summary>
    /// <param name="result"></param>
    /// <param name="info"></param>
    public void ResultGetAttackCityList(byte result, ref ByteArray info)
    {
        if (result == (byte)EResultCode.sRC_OK)
        {
            // The packet holds a count byte and then that many camp entries. They replace the
            // selected city's list before the camp list UI opens.
            byte num = TPacket.GetBufToByte(ref info);
            mCityInfoAy[mSelectIdx].CampList.Clear();
            for (int i = 0; i < num; ++i)
            {
                sAttackCityCamp newCamp = new sAttackCityCamp(ref info);
                mCityInfoAy[mSelectIdx].CampList.Add(newCamp);
            }

            if (mUI != null)
            {
                mUI.OpenCampList();
            }
        }
        else
        {
            this.ResultError(result);
        }
    }

    private void ResultError(byte result)
    {
        switch (result)
        {
            case (byte)EResultCode.sRC_ERR_PARAMETER:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210613));      //參數錯誤
                break;
            case (byte)EResultCode.sRC_ERR_TIME_NOT_MATCH:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(980087));      //活動還沒開始或是已經結束
                break;
            default:
                // Any other code is shown with its numeric value in the generic error text.
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, string.Format(GText.Get(980088), result));      //Error Code
                break;
        }
    }

    /// <summary>
    /// 依ID查詢城市序號
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private int GetIdxByID(int id)
    {
        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            if (mCityInfoAy[i].ActID == id)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 清除攻城戰資訊
    /// </summary>
    public void Clear()
    {
        mSelectIdx = -1;
        mAttackCityNo = 0;
        mShowChangePowerWarriorMsg = true;
        ClearShowInfo();
    }

    public void ClearShowInfo()
    {
        mBossInfo = string.Empty;
        mGetCampInfo = string.Empty;
    }

    /// <summary>
    /// UI回呼 購買
    /// </summary>
    /// <param name="success"></param>
    /// <param name="id"></param>
    private void UIConsumeCallBack(bool success, EUISell id)
    {
    }

    /// <summary>
    /// UI回呼 詢問
    /// </summary>
    /// <param name="success"></param>
    /// <param name="id"></param>
    private void UIQueryCallBack(bool success, EUISell[] id)
    {
        if (!success)
        {
            return;
        }
        
        if (id == null || id.Length < 1)
        {
            return;
        }

        switch (id[0])
        {
            case EUISell.AttackCityChangeWarrior:
                // When the prompt is turned off, the purchase goes straight through with tag 1001,
                // which keeps the prompt turned off.
                if (!Singleton<AttackCitySys>.Inst.ShowChangePowerWarriorMsg)
                {
                    this.ClickBuy(null, 1001);
                }
                else
                {
                    // The prompt box receives ClickBuy with tag 1.
                    Singleton<GMessage>.Inst.ShowPromptMessageBox(GText.Get(100531), GText.Get(100532), string.Empty, GFunction.GetItemIcon(1), Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.AttackCityChangeWarrior).ToString(), string.Empty, null, 0, null, 0, string.Empty, ClickBuy, 1, string.Empty);
                }
                break;
            case EUISell.AttackCityAddBossHp:
                Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(100490), string.Format(GText.Get(100491), Singleton<UIConsumeSys>.Inst.GetUIConsumerShaed(EUISell.AttackCityAddBossHp), Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.AttackCityAddBossHp)), null, 0, null, 0, GText.Get(20002), ClickBuy, 2, GText.Get(20005), TextAnchor.MiddleCenter);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 請求購買
    /// </summary>
    /// <param name="go"></param>
    /// <param name="tag"></param>
    private void ClickBuy(GameObject go, int tag)
    {
        // The last three digits select the purchase and the thousands part carries the prompt
        // choice. Tag 1 sets ShowChangePowerWarriorMsg to true, and tag 1001 sets it to false;
        // both buy a warrior change. Tag 2 buys boss HP.
        switch (tag % 1000)
        {
           case 1:
                Singleton<AttackCitySys>.Inst.ShowChangePowerWarriorMsg = tag < 1000;
                Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.AttackCityChangeWarrior, UIConsumeCallBack);
                break;
            case 2:
                Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.AttackCityAddBossHp, UIConsumeCallBack);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 按下更換武將
    /// </summary>
    public void ClickChangeWarrior()
    {
        // Changing warriors needs a current siege city (AttackCityNo not 0); otherwise a warning
        // is shown and no query is sent.
        if (Singleton<AttackCitySys>.Inst.AttackCityNo == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(100530));
            return;
        }
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.AttackCityChangeWarrior, UIQueryCallBack);
    }

    /// <summary>
    /// 按下號召義軍
    /// </summary>
    public void ClickAddBossHp()
    {
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.AttackCityAddBossHp, UIQueryCallBack);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        //--初始化所有獵場信息
        sActData actData = Singleton<GData>.Inst.GetActData(AttackCityActiveID);
        sActPrize actPrize = Singleton<GData>.Inst.GetActPrize(actData.PrizeID);
        mMaxCity = 0;

        // Cities are counted from the leading entries with a non-zero Value, stopping at the first
        // zero. Values 3, 5, 0, 7 give two cities.
        if (actPrize.InfoAy != null)
        {
            for (int i = 0; i < actPrize.InfoAy.Length; ++i)
            {
                if (actPrize.InfoAy[i].Value != 0)
                {
                    mMaxCity++;
                }
                else
                {
                    break;
                }
            }
        }

        mCityInfoAy = new sAttackCityInfo[mMaxCity];
        for (int i = 0; i < mCityInfoAy.Length; ++i)
        {
            mCityInfoAy[i] = new sAttackCityInfo(true);
            // Each city's own activity is looked up by PrizeFlag. When that lookup has no ActID,
            // the city keeps zeroed fields and shows as locked in SetCityInfo.
            actData = Singleton<GData>.Inst.GetActData(actPrize.InfoAy[i].PrizeFlag);
            if (actData.ActID != 0)
            {
                mCityInfoAy[i].ActID = actData.ActID;
                mCityInfoAy[i].SceneID = (ushort)actData.ValueAy[(int)ActField.CommParam7];
                mCityInfoAy[i].PrizeMsg = GText.Get(actData.ValueAy[(int)ActField.CommParam3]);
                mCityInfoAy[i].LeaderboardID = (ushort)actData.ValueAy[(int)ActField.CommParam6];
                mCityInfoAy[i].LeaderboardName = GText.Get(Singleton<GData>.Inst.GetLeaderData(mCityInfoAy[i].LeaderboardID).NameNo);
            }
            else
            {
                mCityInfoAy[i].ActID = 0;
                mCityInfoAy[i].SceneID = 0;
                mCityInfoAy[i].PrizeMsg = string.Empty;
                mCityInfoAy[i].LeaderboardID = 0;
                mCityInfoAy[i].LeaderboardName = string.Empty;
            }
            // Value doubles as the scene picture number used in the texture name.
            mCityInfoAy[i].ScenePicNo = (ushort)actPrize.InfoAy[i].Value;
            mCityInfoAy[i].PrizeID = actPrize.InfoAy[i].PrizeID;
            mCityInfoAy[i].Name = GText.Get(actPrize.InfoAy[i].Explan);
        }

        // Resets the selection to -1 and clears the boss and camp text after the array is rebuilt.
        Clear();
    }
}
