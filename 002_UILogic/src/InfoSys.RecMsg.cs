/// <summary>
/// The 1-5 answer: simple information of men, asked for by several systems; the first byte
/// names the asker as the request's first byte does.
/// </summary>
public partial class InfoSys
{
    public const byte ASK_MAIL = 104;
    public const byte ASK_FRIENDS = 105;
    public const byte ASK_INFO = 108;
    public const byte ASK_FACTION = 137;
    public const byte ASK_FACTION_ACTIVITY = 138;

    /// <summary>
    /// 1-5: asker byte, a count byte, then that many sSimpleInfo; the information asked for by
    /// GetInfo opens UI108 with it.
    /// </summary>
    public void RecMsg_SimpleInfo(ref TNetMsg Msg)
    {
        byte asker = TPacket.GetBufToByte(ref Msg.Value);
        sSimpleInfo[] infoAy = TPacket.GetBufToTypeAy<sSimpleInfo>(ref Msg.Value);
        if (asker == ASK_FACTION_ACTIVITY)
        {
            UI138_FactionActivity ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(138) as UI138_FactionActivity;
            if (ui != null)
            {
                ui.SendCelebrityInfo(infoAy);
            }
            return;
        }
        for (int i = 0; i < infoAy.Length; i++)
        {
            switch (asker)
            {
                case ASK_MAIL: Singleton<MailSys>.Inst.ReSendNameHandler(infoAy[i]); break;
                case ASK_FRIENDS: Singleton<FriendsSys>.Inst.mHasGetOtherManSimpleInfoDic[infoAy[i].ManID] = infoAy[i]; break;
                case ASK_INFO:
                    SetRoleInfoFromIcon(EInfo_Source.FromIcon, infoAy[i]);
                    MonoSingleton<UGUIManager>.Inst.OpenUI(108, (int)EInfo_Source.FromIcon, lastUI);
                    break;
                case ASK_FACTION: Singleton<FactionSys>.Inst.UpdateMemberSimpleInfo(infoAy[i]); break;
                default: D.warn(string.Format("Simple info asker {0} unknown", asker)); break;
            }
        }
    }
}
