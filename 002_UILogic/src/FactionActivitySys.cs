using System;
using System.Collections.Generic;

/// <summary>
/// The guild's celebrities (holders of the guild's ranking titles): asked from the server at most
/// once a day, kept, and handed to the guild activity screen (UI 138).
/// </summary>
public class FactionActivitySys : Singleton<FactionActivitySys>
{
    /// <summary>
    /// Celebrity request: main number and sub number.
    /// </summary>
    public const byte MSG_FACTION_ACTIVITY = 25;
    public const byte SUB_CELEBRITY = 50;

    private List<GuilCelebrity> mGuilCelebrityList = new List<GuilCelebrity>();
    private DateTime mCheckDay = DateTime.MinValue;

    public List<GuilCelebrity> GuilCelebrityList { get { return mGuilCelebrityList; } }

    /// <summary>
    /// The list has been asked today.
    /// </summary>
    public bool TodayCheckCelebrity
    {
        get { return mCheckDay == Singleton<GData>.Inst.ServerDateTime.Date; }
    }

    public bool HasCelebrityData
    {
        get { return mGuilCelebrityList.Count > 0; }
    }

    public void CheckCelebrity()
    {
        TPacket.PushDWord(Singleton<GPlayerData>.Inst.FactionID);
        GSocket.SendMsg(MSG_FACTION_ACTIVITY, SUB_CELEBRITY, true, null);
    }

    /// <summary>
    /// The celebrities: a count, then each one's title, rank and man.
    /// </summary>
    public void RecMsg_Celebrity(ref TNetMsg Msg)
    {
        mGuilCelebrityList.Clear();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            GuilCelebrity celebrity = new GuilCelebrity();
            celebrity.SubKind = TPacket.GetBufToWord(ref Msg.Value);
            celebrity.Rank = TPacket.GetBufToByte(ref Msg.Value);
            celebrity.ManID = TPacket.GetBufToDWord(ref Msg.Value);
            mGuilCelebrityList.Add(celebrity);
        }
        mCheckDay = Singleton<GData>.Inst.ServerDateTime.Date;
        UI138_FactionActivity ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(138) as UI138_FactionActivity;
        if (ui != null)
        {
            ui.GetGuilCelebrityList(mGuilCelebrityList);
        }
    }

    public void Clear()
    {
        mGuilCelebrityList.Clear();
        mCheckDay = DateTime.MinValue;
    }
}
