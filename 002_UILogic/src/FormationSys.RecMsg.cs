/// <summary>
/// FormationSys's answers: 41-1 (a formation saved) the team; 41-2 (the team switched) none; 41-3 (the formation's item set)
/// no fields; 41-52 (a training slot) its warrior; 15-103 and 4-150 (another player's formation) the men (count byte, sPartyPosMan
/// each), the item in use (sSaveItem) and the player's level; the 86-1 push the support boxes.
/// </summary>
public partial class FormationSys
{
    public void RecMsg_Formation(ref TNetMsg Msg)
    {
        SetFormationSucess(TPacket.GetBufToByte(ref Msg.Value));
        DelSendForMsgCount();
    }

    /// <summary>
    /// 41-2 (the team in use switched, FormationSys.SendTeam): no fields (layout inferred: the
    /// team is the one sent); the player's team becomes it.
    /// </summary>
    public void RecMsg_Team(ref TNetMsg Msg)
    {
        UpdatePlayerTeamData();
    }

    /// <summary>
    /// 41-52 (a training slot asked, StartFormaUpFlag: the slot, kind 2): the warrior training in
    /// it (byte, 255 none; layout inferred: the slot's formation stays as this client holds it).
    /// Once every slot has answered, SetGoFormaUpFlag asks the training timers (3-43).
    /// </summary>
    public void RecMsg_FormaUp(ref TNetMsg Msg)
    {
        byte warIdx = TPacket.GetBufToByte(ref Msg.Value);
        SetGoFormaUpFlag(warIdx, GetFormaLvUnit((byte)System.Array.IndexOf(mFormaUpFlag, true)));
    }

    /// <summary>
    /// 86-1 (a push: the support boxes, after the login and after a box's warrior or support
    /// changed, 4-65, 4-67; layout inferred from what UI013's support page reads): count byte, then
    /// sWarriorSupportBox each (ID byte, Lv and Rank dwords, WarIdx byte). The page shown redraws.
    /// </summary>
    public void RecMsg_SupportBox(ref TNetMsg Msg)
    {
        sWarriorSupportBox[] boxAy = TPacket.GetBufToTypeAy<sWarriorSupportBox>(ref Msg.Value);
        System.Array.Copy(boxAy, mSupportBox, boxAy.Length);
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUI.UI013) && FormationUI.mUIState == _UILogic.UI013_Formation.UIState.Support)
        {
            FormationUI.mWarriotSupportUI.RefleshUI();
        }
    }

    public void RecMsg_FormationUse(ref TNetMsg Msg)
    {
        SetFormationUseSucess();
    }

    public void RecMsg_ShowInfoFormation(ref TNetMsg Msg)
    {
        sPartyPosMan[] manAy = TPacket.GetBufToTypeAy<sPartyPosMan>(ref Msg.Value);
        sSaveItem use = new sSaveItem();
        TPacket.GetBufToType(ref Msg.Value, ref use);
        SetShowInfoFormation(manAy, use, TPacket.GetBufToWord(ref Msg.Value));
    }
}
