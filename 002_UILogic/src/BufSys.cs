/*
 * Keeps the player's buff slots in a fixed 20-entry array and mirrors the occupied ones into a
 * list for the buff panel. RefreshBufInfo looks up the main and buff UI components on first need,
 * updates the main screen's buff icon, and rebuilds the list before the panel redraws.
 * GetPlayerBufInfo checks each slot's ending time against server time, sending a timeout request
 * or refreshing speed and UI. Clear resets every slot together with the cancel state.
 */
using Proto;
using System.Collections.Generic;
public partial class BufSys : Singleton<BufSys>
{
    public const byte MAX_BUF_COUNT = 20;

    public sUIBuff[] buffInfoAy = new sUIBuff[MAX_BUF_COUNT];
    public List<sUIBuff> buffInfoList = new List<sUIBuff>();

    public UI002_Main MainUI;
    public UI007_Buf BufUI;
    public bool isCanceledBuf = false;
    public ushort curCancelID = 0;

    public void RefreshBufInfo()
    {
        if(MainUI == null)
            MainUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((byte)Framework.EUIType.Main) as UI002_Main;
        if(BufUI == null)
            BufUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((byte)Framework.EUIType.Buff) as UI007_Buf;
        if (MainUI != null && MainUI.isActiveAndEnabled)
        {
            MainUI.SetBufIcon();
        }
        if (BufUI != null && BufUI.isActiveAndEnabled)
        {
            // The list must be rebuilt from the array before RefreshCell so the panel draws the
            // current slots; an empty result then closes the panel.
            SetPlayerBufInfo();
            BufUI.RefreshCell();
            if (buffInfoList.Count == 0)
                MonoSingleton<UGUIManager>.Inst.CloseUI((byte)Framework.EUIType.Buff, true);
        }
    }

    public void UpdateBuffInfo()
    {
        MonoSingleton<PlayerManager>.Inst.Self.UpdateSpeed();
    }

    public bool CheckHasNoPK()
    {
        for (int i = 0; i < buffInfoAy.Length; i++)
            if (buffInfoAy[i].Buff.Group == 113)
            {
                if (CheckCaveScenes())
                    return true;
            }
        return false;
    }

    bool CheckCaveScenes()
    {
        return MonoSingleton<SceneSys>.Inst.SceneID >= 1501 && MonoSingleton<SceneSys>.Inst.SceneID <= 1559;
    }
    public void GetPlayerBufInfo()
    {
        for (int i = 0; i < buffInfoAy.Length; i++)
        {
            // An ending time of zero marks an unused slot, so it is skipped rather than treated as
            // long expired.
            if (System.Math.Abs(buffInfoAy[i].EndingTime - 0) < 0.0001)
                continue;
            // Server time at or past the converted ending time means the buff has run out, so the
            // server is told instead of refreshing locally.
            if (System.DateTime.Compare(Singleton<GData>.Inst.ServerDateTime, GFunction.DelphiTimeToServerDateTime(buffInfoAy[i].EndingTime)) >= 0)
            {
                GSocket.SendMsg((int)Proto.Protocol.ACTOR, (int)Proto.ACTOR.REQ_RES_ACTORBUF_TIMEOUT, true, null);
            }
            else
            {
                UpdateBuffInfo();
                RefreshBufInfo();
            }
        }
    }
    public void CancelPlayerBufInfo(byte idx, ushort id)
    {
        // Slot index and buff ID are pushed into the shared packet before SendMsg, which sends
        // what was pushed.
        TPacket.PushByte(idx);
        TPacket.PushWord(id);
        GSocket.SendMsg((int)Proto.Protocol.ACTOR, (int)Proto.ACTOR.REQ_CANCEL_ACTORBUF, true, null);
    }

    public void SetPlayerBufInfo()
    {
        if (buffInfoList == null)
            buffInfoList = new List<sUIBuff>();
        buffInfoList.Clear();
        for (int i = 0; i < buffInfoAy.Length; i++)
        {
            if (buffInfoAy[i].Buff.ID > 0)
                buffInfoList.Add(buffInfoAy[i]);
        }
    }
    public void Clear()
    {
        for (int i = 0; i < MAX_BUF_COUNT; i++)
        {
            buffInfoAy[i].Clear();
        }
        buffInfoList.Clear();

        isCanceledBuf = false;
        curCancelID = 0;
    }
}
