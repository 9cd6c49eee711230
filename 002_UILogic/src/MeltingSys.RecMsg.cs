/// <summary>
/// MeltingSys's answers: 4-2 and 3-16 (a melt) the returned items (count byte, sPrizeReward
/// each), then the bag slots the melt changed (as 3-4's: StoreSys.SetBagSlots; inferred: the
/// page reloads its list from the bag); 3-34 the kind of the request, kind 0 (MeltingSys's
/// exchange query) with no more fields; kinds 1 and 2 are StoreSys's.
/// </summary>
public partial class MeltingSys
{
    public void RecMsg_Melt(ref TNetMsg Msg)
    {
        PopUpReceivedMessage(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value));
        Singleton<StoreSys>.Inst.SetBagSlots(ref Msg);
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.WarriorMulti) && ForgeUI.UISwitch != null)
        {
            ForgeUI.UISwitch.RefreshData();
        }
    }

    public void RecMsg_Exchange(ref TNetMsg Msg)
    {
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        if (kind == 0)
        {
            GetExcangeDataSuccess();
        }
        else
        {
            Singleton<StoreSys>.Inst.RecMsg_Exchange(kind, ref Msg);
        }
    }
}
