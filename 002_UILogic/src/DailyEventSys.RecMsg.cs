using System.Collections.Generic;

/// <summary>
/// DailyEventSys's answers: 4-17 the day's random missions (count byte, sDayMission each); 62-1 a
/// box taken (UI109.ClickBox).
/// </summary>
public partial class DailyEventSys
{
    public void RecMsg_RandomEvent(ref TNetMsg Msg)
    {
        SetRandomEvent(new List<sDayMission>(TPacket.GetBufToTypeAy<sDayMission>(ref Msg.Value)));
    }

    /// <summary>
    /// 62-1: the box id byte and the flag word the server set for it. The box's prizes show on
    /// UI006 and UI109 shows the box open (SuccessOpenBox).
    /// </summary>
    public void RecMsg_DailyGift(ref TNetMsg Msg)
    {
        byte id = TPacket.GetBufToByte(ref Msg.Value);
        Singleton<GPlayerData>.Inst.AddFlag(TPacket.GetBufToWord(ref Msg.Value));
        RewardBox box = PrizeList.Find(x => x.ID == id);
        if (box != null)
        {
            Singleton<RewardSys>.Inst.SetRewardData(box.Rewards.ToArray());
            Singleton<RewardSys>.Inst.OpenRewardUI(GText.Get(20109), RewardSys.eOpenKind.OpenUI);
        }
        UI109_DailyEvent ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UI.GUI.ViewID.VIEW_DAILYEVENT_MAIN) as UI109_DailyEvent;
        if (ui != null)
        {
            ui.SuccessOpenBox();
        }
    }
}
