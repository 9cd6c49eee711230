/// <summary>
/// InternalAffairsSys's server answers (main 25; NetNumbers.md). The answers to changes start
/// with a result byte: RESULT_OK, else the error code ErrorCodeInfo tells.
/// </summary>
public partial class InternalAffairsSys
{
    public const byte RESULT_OK = 1;

    /// <summary>
    /// 25-11 and 25-12: a city (sFortressInfo).
    /// </summary>
    public void RecMsg_CityInfo(ref TNetMsg Msg)
    {
        sFortressInfo info = new sFortressInfo(true);
        TPacket.GetBufToType(ref Msg.Value, ref info);
        ProtocolBack_25_11(info);
    }

    public void RecMsg_CityInfoFill(ref TNetMsg Msg)
    {
        sFortressInfo info = new sFortressInfo(true);
        TPacket.GetBufToType(ref Msg.Value, ref info);
        ProtocolBack_25_12(info);
    }

    /// <summary>
    /// 25-21 build, 25-23 upgrade, 25-24 rebuild: result, then the city (sFortressInfo) and the
    /// land's index.
    /// </summary>
    public void RecMsg_Build(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        if (result != RESULT_OK)
        {
            ErrorCodeInfo(result);
            return;
        }
        sFortressInfo info = new sFortressInfo(true);
        TPacket.GetBufToType(ref Msg.Value, ref info);
        ProtocolBack_25_13(info, TPacket.GetBufToByte(ref Msg.Value));
    }

    /// <summary>
    /// 25-29 clear a land: result, then the land (sFortressLandInfo), its city and index.
    /// </summary>
    public void RecMsg_ClearLand(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        if (result != RESULT_OK)
        {
            ErrorCodeInfo(result);
            return;
        }
        sFortressLandInfo land = ReadLand(ref Msg.Value, out byte city, out byte build);
        ProtocolBack_25_29(land, city, build);
    }

    /// <summary>
    /// 25-1 aid, 25-2 reward, 25-3 refresh of one land (MAffairsBtnType): result, then the land,
    /// its city and index.
    /// </summary>
    public void RecMsg_LandData(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        if (result != RESULT_OK)
        {
            ErrorCodeInfo(result);
            return;
        }
        sFortressLandInfo land = ReadLand(ref Msg.Value, out byte city, out byte build);
        SetNewFortressLanddata(land, city, build);
        RefreshUI();
    }

    /// <summary>
    /// 25-26 a general set on a land: the result.
    /// </summary>
    public void RecMsg_SetWarrior(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        if (result == RESULT_OK)
        {
            SendSetWarriorSucessCallBack();
        }
        else
        {
            ErrorCodeInfo(result);
        }
    }

    /// <summary>
    /// 25-4 (ask friends for help) and 25-31 (the help list): the friends, as
    /// ProcotolBack_25_4_1_SaveAssist reads them; the assist page (UI141) shows them.
    /// </summary>
    public void RecMsg_Assist(ref TNetMsg Msg)
    {
        ProcotolBack_25_4_1_SaveAssist(ref Msg.Value);
        Open_UI141();
    }

    /// <summary>
    /// 25-32 (assist one friend, InternalAffairs_Assist.Click_Help) and 25-6 (assist them all,
    /// UI141.Click_OneKeyAssist): result byte (ErrorCodeInfo: 28 no assists left, 40 the friend
    /// needs none now), then the help list as 25-4's; the assist page, still open, shows it again.
    /// </summary>
    public void RecMsg_AssistFriend(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        if (result != RESULT_OK)
        {
            ErrorCodeInfo(result);
            return;
        }
        RecMsg_Assist(ref Msg);
    }

    /// <summary>
    /// 25-41: the robbable players (count byte, sRobbableInfo rows), then the plunders of the
    /// player's lands (count byte, sRobLogInfo rows); the plunder page opens on them, or, open
    /// already (its refresh), shows them again.
    /// </summary>
    public void RecMsg_Robbable(ref TNetMsg Msg)
    {
        sRobbableInfo[] robbableAy = TPacket.GetBufToTypeAy<sRobbableInfo>(ref Msg.Value);
        sRobLogInfo[] logAy = TPacket.GetBufToTypeAy<sRobLogInfo>(ref Msg.Value);
        ClearRobbableInfoList();
        for (int i = 0; i < robbableAy.Length; i++)
        {
            AddRobbableInfoList(robbableAy[i]);
        }
        ClearRobLogInfo();
        for (int i = 0; i < logAy.Length; i++)
        {
            AddRobLogInfo(logAy[i]);
        }
        if (!UGUIManager.Inst.IsUIVisible(142))
        {
            Open_UI142();
        }
        else
        {
            Get_UI142.RefreshUI();
            Get_UI142.RefreshRobLog();
        }
    }

    private static sFortressLandInfo ReadLand(ref ByteArray buf, out byte city, out byte build)
    {
        sFortressLandInfo land = new sFortressLandInfo(true);
        TPacket.GetBufToType(ref buf, ref land);
        city = TPacket.GetBufToByte(ref buf);
        build = TPacket.GetBufToByte(ref buf);
        return land;
    }
}
