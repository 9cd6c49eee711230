/*
 * Drives one plot button on the internal-affairs map. The map page calls SetItem once to bind the
 * pooled view, area, plot index and unlock flag. It then calls SetData, through ResetDate, to
 * redraw from the plot record held by InternalAffairsSys. While a timed state runs,
 * UpdatePromptTime is ticked every frame to refresh the countdown, and it sends one refresh
 * request to the server when time is up. Clicks are routed by plot state: open the city page,
 * offer an assist request, check the price of opening the land, or claim the reward after a bag
 * check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//內政單元腳本，顯示各種內政的訊息.
public partial class MAffairsBtnType : MonoBehaviour
{
    //包含所有物件和功能的迷你物件
    private InternalAffairsItem mItem;
    private byte m_AreaID; //城池索引
    private byte m_Index; //據點索引
    private bool m_IsUnlock; //據點擴建解鎖 與否
    /// <summary>
    /// State from the last SetData. It chooses the picture, the prompt text, the click action and
    /// whether a reward can be claimed.
    /// </summary>
    private InternalAffairsSys.EBtnPicType e_Type; //目前據點狀態
    /// <summary>
    /// True only while a countdown runs; UpdatePromptTime does nothing while it is false.
    /// </summary>
    private bool m_IsUpdate = false;
    /// <summary>
    /// Unlock flag of the plot's map; 0 means the plot has no unlock condition (see
    /// CheckInternalSysIsUnlock).
    /// </summary>
    private UInt16 Passflag=0;

    public GameObject GetThisObj
    {
        get
        {
            return mItem.Root;
        }
    }
    public byte GetAreaID
    {
        get
        {
            return m_AreaID;
        }
    }
    public byte GetIndex
    {
        get
        {
            return m_Index;
        }
    }

    //鈕設定
    public void SetItem(InternalAffairsItem Item, byte iAreaID, byte iIndex,UInt16 flag)
    {
        // Must run before SetData or any click, since the other members read mItem and the two
        // indices. Listeners are rebuilt at the end, so calling it again on a reused object still
        // leaves one handler per button.
        mItem = Item;
        m_AreaID = iAreaID;
        m_Index = iIndex;
        Passflag = flag;
        SetBtnListener();
    }

    public void SetData(sFortressLandInfo data)
    {
        D.log(mItem.Root.name);
        //是否解鎖
        m_IsUnlock = CheckInternalSysIsUnlock();
        //據點狀態
        e_Type = (InternalAffairsSys.EBtnPicType)data.State;
        //是否解鎖
        if (m_IsUnlock)
        {
            SetPic(e_Type, (InternalAffairsSys.EBuildType)data.ID);
        }
        else
        {
            SetImage("bk306");
            mItem.Image_Reward.gameObject.SetActive(false);
        }
        //設置時間顯示
        SetPrompt();
        //名稱設置
        SetBuildName(data);
        //決定是否更新
        if (CheckNoTimeType())
        {
            if((data.CompleteTime - Singleton<GData>.Inst.mServerDateTime).TotalSeconds > 0)
            {
                m_IsUpdate = true;
            }
        }
        // Toggled off and on so the root re-runs its enable callbacks after the redraw.
        SetUP(mItem.Root);
    }
    public void SetPic(InternalAffairsSys.EBtnPicType ikind, InternalAffairsSys.EBuildType iKindID)
    {
        // Build-phase states use a shared sprite chosen by state, and running states use the
        // texture of the building kind. BuildBreak and non fall to the default branch, which only
        // logs and keeps the previous image.
        switch (ikind)
        {
            case InternalAffairsSys.EBtnPicType.NotBuild:
            case InternalAffairsSys.EBtnPicType.Open:
            case InternalAffairsSys.EBtnPicType.Building:
                SetImage(Singleton<InternalAffairsSys>.Inst.GetPicName(ikind));
                break;
            case InternalAffairsSys.EBtnPicType.NoStagnation:
            case InternalAffairsSys.EBtnPicType.Harvest:
            case InternalAffairsSys.EBtnPicType.Reward:
            case InternalAffairsSys.EBtnPicType.LvUping:
            case InternalAffairsSys.EBtnPicType.ReBuild:
                SetRawImage(Singleton<InternalAffairsSys>.Inst.GetTextureName(iKindID));
                break;
            default:
                D.log("ParameterError!!");
                break;
        }
        mItem.Image_Reward.gameObject.SetActive(ikind == InternalAffairsSys.EBtnPicType.Reward ? true : false);
    }

    private void SetImage(string iPicName)
    {
        mItem.Image_Edifice.sprite = UGUIManager.Inst.GetSprite(iPicName);
        mItem.Image_Edifice.SetNativeSize();
        SetUP(mItem.Image_Edifice.gameObject);
        // Sprite and raw texture share one slot, so showing the sprite hides the raw texture.
        mItem.Raw_Edifice.gameObject.SetActive(false);
    }

    //設置提示時間
    public void SetPrompt()
    {
        // Timed states show the wait time from InternalAffairsSys and the others clear the text;
        // any other value leaves the text as it was.
        switch (e_Type)
        {
            case InternalAffairsSys.EBtnPicType.non:
            case InternalAffairsSys.EBtnPicType.NotBuild:
            case InternalAffairsSys.EBtnPicType.Open:
            case InternalAffairsSys.EBtnPicType.NoStagnation:
            case InternalAffairsSys.EBtnPicType.Reward:
            case InternalAffairsSys.EBtnPicType.BuildBreak:
                mItem.Text_Prompt.text = string.Empty;
                break;
            case InternalAffairsSys.EBtnPicType.Building:
            case InternalAffairsSys.EBtnPicType.Harvest:
            case InternalAffairsSys.EBtnPicType.LvUping:
            case InternalAffairsSys.EBtnPicType.ReBuild:
                mItem.Text_Prompt.text = Singleton<InternalAffairsSys>.Inst.GetWaitTime(m_AreaID, m_Index);
                break;
        }
    }

    //設置內政區塊名稱
    public void SetBuildName(sFortressLandInfo data)
    {
        // ID 0 is an empty plot and gets no name; any other ID takes the name from its level-1
        // land data.
        mItem.Text_Name.text = (data.ID == 0) ? string.Empty : Singleton<GData>.Inst.GetInternalAffairsLandData(data.ID, 1).GetLandName;
    }

    public void ResetDate()
    {
        // Rereads the current record, so the button matches data the system has already updated.
        SetData(GetFortressLandInfo());
    }

    public void UpdatePromptTime()
    {
        if (m_IsUpdate)
        {
            SetPrompt();
            TimeUPToRefreshData();
        }
    }
    //set 成無限激活.
    private void SetUP(GameObject iObj, bool iIsSw = true)
    {
        // Turning the object off before setting iIsSw makes Unity call OnDisable and OnEnable even
        // when it was already active.
        iObj.SetActive(false);
        iObj.SetActive(iIsSw);
    }
    //設定全部按鈕的觸發事件

    private void SetBtnListener()
    {
        // Clearing first keeps a pooled object from stacking handlers when SetItem runs again.
        // Both building buttons share Click_BTN.
        mItem.Button_Img_Edifice.onClick.RemoveAllListeners();
        mItem.Button_Img_Edifice.onClick.AddListener(Click_BTN);

        mItem.Button_Raw_Edifice.onClick.RemoveAllListeners();
        mItem.Button_Raw_Edifice.onClick.AddListener(Click_BTN);

        mItem.Button_Reward.onClick.RemoveAllListeners();
        mItem.Button_Reward.onClick.AddListener(Click_Reward);
    }

    public sFortressLandInfo GetFortressLandInfo()
    {
        // Area and plot index are 1-based. For example, area 2, plot 3 reads
        // FortressAy[1].LandAy[2], and an index of 0 would go out of range.
        sFortressInfo t_Info = Singleton<InternalAffairsSys>.Inst.m_InternalAffairsData.FortressAy[m_AreaID - 1];
        return t_Info.LandAy[m_Index - 1];
    }

    public bool CheckInternalSysIsUnlock()
    {
        if (Passflag == 0)
        {
            return true;
        }
        return Singleton<GPlayerData>.Inst.CheckFlagAy(Passflag);
    }

    public void TimeUPToRefreshData()
    {
        // The flag is cleared before sending, so the refresh request goes out once. Only a later
        // SetData with a future CompleteTime restarts the countdown.
        if (Singleton<InternalAffairsSys>.Inst.GetTimeUP(m_AreaID, m_Index))
        {
            m_IsUpdate = false;
            SendRefreshData();
        }
    }
    public bool CheckNoTimeType()
    {
        // The four states that carry a completion time and so show a countdown.
        return (e_Type == InternalAffairsSys.EBtnPicType.Building || e_Type == InternalAffairsSys.EBtnPicType.Harvest || e_Type == InternalAffairsSys.EBtnPicType.LvUping || e_Type == InternalAffairsSys.EBtnPicType.ReBuild);
    }

    public bool CheckBag()
    {
        // A full bag stops the claim and shows message 28008.
        if (GFunction.CheckBagIsFull())
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Msg, GText.Get(28008));
            return false;
        }
        return true;
    }

    public bool CheckCanGetReward()
    {
        return e_Type == InternalAffairsSys.EBtnPicType.Reward;
    }

    #region - 按鈕事件 -
    public void Click_BTN()
    {
        D.log(mItem.Root.name);
        D.log("City : " + m_AreaID);
        D.log("Build : " + m_Index);
        // A locked plot never acts on its state; it only shows message 350760.
        if (m_IsUnlock)
        {
            switch (e_Type)
            {
                // Harvest goes through Help, which may offer an assist request before the city
                // page. NotBuild asks the system to check the price of opening the land. The state
                // non has no case and does nothing.
                case InternalAffairsSys.EBtnPicType.Harvest:
                    Help();
                    break;
                case InternalAffairsSys.EBtnPicType.Open:
                case InternalAffairsSys.EBtnPicType.Building:
                case InternalAffairsSys.EBtnPicType.NoStagnation:
                case InternalAffairsSys.EBtnPicType.Reward:
                case InternalAffairsSys.EBtnPicType.LvUping:
                case InternalAffairsSys.EBtnPicType.BuildBreak:
                case InternalAffairsSys.EBtnPicType.ReBuild:
                    OpenCityUI(null, 0);
                    break;
                case InternalAffairsSys.EBtnPicType.NotBuild:
                    Singleton<InternalAffairsSys>.Inst.CheckPriceOpenLand(m_AreaID, m_Index);
                    break;
            }
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Msg, GText.Get(350760));
        }
    }

    public void Click_Reward()
    {
        D.log(mItem.Root.name + "Click_Reward");

        // Ignores the click when the state is no longer Reward at the time of the click.
        if (e_Type != InternalAffairsSys.EBtnPicType.Reward)
        {
            D.log("非收益狀態");
            return;
        }
        if (CheckBag())
        {
            SendGetReardSocket();
        }
    }

    public void Help()
    {
        sRequireAssistInfo t_FriendInfo = Singleton<InternalAffairsSys>.Inst.m_InternalAffairsData.RequireAssistInfo;
        Singleton<InternalAffairsSys>.Inst.SendRoleCount(ERoleCount.HelpMe);
        // The box is offered only when no assist record is set (FIdx and FLIdx both 0) and help is
        // below the maximum. For example, at 2 of 3 the box shows "2/3"; at 3 of 3 the city page
        // opens directly.
        if (t_FriendInfo.FIdx == 0 && t_FriendInfo.FLIdx == 0 && Singleton<InternalAffairsSys>.Inst.HelpNowCont < Singleton<InternalAffairsSys>.Inst.HelpMaxCont)
        {
            // One box button opens the city page. The other sends the assist request and then
            // opens the city page.
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(350875), string.Format(GText.Get(350876), Singleton<InternalAffairsSys>.Inst.HelpNowCont, Singleton<InternalAffairsSys>.Inst.HelpMaxCont), null,
                                                 0, OpenCityUI, 0, GText.Get(210388),
                                                 ConfirmHelpMe, 0, GText.Get(20001), TextAnchor.MiddleCenter);
        }
        else
        {
            OpenCityUI(null, 0);
        }
    }

    private void ConfirmHelpMe(GameObject obj, int tagIndex)
    {
        
        D.log("[協助] 城池所引 : " + GetAreaID + "據點索引 :" + GetIndex);
        // Area byte then plot byte are pushed before SendMsg; the reward and refresh requests use
        // the same two-byte layout.
        TPacket.PushByte(GetAreaID);
        TPacket.PushByte(GetIndex);
        GSocket.SendMsg((ushort)ServerID.CMD_INTERNAL_AFFAIRS, (ushort)InternalAffairsServerID.CMD_AID, true);
        OpenCityUI(null, 0);
    }
    #region SendServer
    private void OpenCityUI(GameObject obj, int tagIndex)
    {
        // Passes area and plot so the city page opens on this plot.
        UGUIManager.Inst.NextPage((int)UIName.UI143_InternalAffairs, GetAreaID, GetIndex);
    }
    private void SendGetReardSocket()
    {
        TPacket.PushByte(m_AreaID);
        TPacket.PushByte(m_Index);
        GSocket.SendMsg((ushort)ServerID.CMD_INTERNAL_AFFAIRS, (ushort)InternalAffairsServerID.CMD_ACQUIREREWARD, true);
    }

    private void SendRefreshData()
    {
        TPacket.PushByte(m_AreaID);
        TPacket.PushByte(m_Index);
        GSocket.SendMsg((ushort)ServerID.CMD_INTERNAL_AFFAIRS, (ushort)InternalAffairsServerID.CMD_GET_BUILD_DATA, true);
    }
#endregion 
#endregion
}
