namespace _UILogic
{
    /// <summary>
    /// The formation screen's answers (NetNumbers.md): the support page's 4-68 (the exp needed,
    /// dword), 4-65 and 4-67 (no fields); the party page's 4-152 (the members: count byte, then
    /// role id, name, the values as count byte and FormationSys.MemberVaule each, and the member's
    /// number), 4-153 (positions: count byte, bytes) and the 84-1 push of a member's sub warrior
    /// (role id, MemberVaule).
    /// </summary>
    public partial class UI013_Formation
    {
        private static UI013_Formation Open
        {
            get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(13) as UI013_Formation; }
        }

        public static void RecMsg_NeedExp(ref TNetMsg Msg)
        {
            uint exp = TPacket.GetBufToDWord(ref Msg.Value);
            if (Open != null)
            {
                Open.mWarriotSupportUI.SetNeedExp(exp);
            }
        }

        public static void RecMsg_SelectWarrior(ref TNetMsg Msg)
        {
            if (Open != null)
            {
                Open.mWarriotSupportUI.Rcv_4_65Back();
            }
        }

        public static void RecMsg_ChangeSup(ref TNetMsg Msg)
        {
            if (Open != null)
            {
                Open.mWarriotSupportUI.WarSupChangeSucess();
            }
        }

        public static void RecMsg_Party(ref TNetMsg Msg)
        {
            byte count = TPacket.GetBufToByte(ref Msg.Value);
            for (int i = 0; i < count; i++)
            {
                uint roleID = TPacket.GetBufToDWord(ref Msg.Value);
                string name = TPacket.GetBufToStr(ref Msg.Value);
                FormationSys.MemberVaule[] obj = TPacket.GetBufToTypeAy<FormationSys.MemberVaule>(ref Msg.Value);
                byte playerNo = TPacket.GetBufToByte(ref Msg.Value);
                if (Open != null)
                {
                    Open.mTeamPartyUI.UpdatePlayerState(roleID, name, obj, playerNo);
                }
            }
            if (Open != null)
            {
                Open.mTeamPartyUI.OverridePartyFormation();
            }
        }

        public static void RecMsg_PartyPos(ref TNetMsg Msg)
        {
            byte[] posAy = new byte[TPacket.GetBufToByte(ref Msg.Value)];
            for (int i = 0; i < posAy.Length; i++)
            {
                posAy[i] = TPacket.GetBufToByte(ref Msg.Value);
            }
            if (Open != null)
            {
                Open.mTeamPartyUI.SetAllTeamMemberPos(posAy);
                Open.mTeamPartyUI.OverridePartyFormation();
            }
        }

        public static void RecMsg_SubWar(ref TNetMsg Msg)
        {
            uint roleID = TPacket.GetBufToDWord(ref Msg.Value);
            FormationSys.MemberVaule obj = new FormationSys.MemberVaule();
            TPacket.GetBufToType(ref Msg.Value, ref obj);
            if (Open != null)
            {
                Open.mTeamPartyUI.UpdateSubWar(roleID, obj);
            }
        }
    }
}
