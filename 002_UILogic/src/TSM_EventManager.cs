using UnityEngine;

/// <summary>
/// Scene events (sEvent): a trigger starts one, the server runs it (its talks come as 19-11), and
/// while it runs the player is in an event; scene shows (EnterShow .. EndShow) are tween shows.
/// </summary>
public class TSM_EventManager : Singleton<TSM_EventManager>, IWatcher<ESceneStatus>
{
    /// <summary>
    /// Event packets: main number, the start and the end.
    /// </summary>
    public const byte MSG_EVENT = 19;
    public const byte SUB_EVENT_START = 10;
    public const byte SUB_EVENT_TALK = 11;

    private bool mInEvent;
    private bool mInTweenShow;

    public bool InEvent { get { return mInEvent; } }

    public bool InTweenShow { get { return mInTweenShow; } }

    protected override void Init()
    {
        Singleton<NotifyManager>.Inst.Register(this);
    }

    protected override void OnDestroyInst()
    {
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister(this);
        }
    }

    public void OnStateChange(ESceneStatus state)
    {
        switch (state)
        {
            case ESceneStatus.EnterShow:
                mInTweenShow = true;
                break;
            case ESceneStatus.EndShow:
            case ESceneStatus.ExitShow:
            case ESceneStatus.ExitScene:
                mInTweenShow = false;
                break;
        }
    }

    /// <summary>
    /// Starts the event of id (not while one runs): its range, how it was triggered, and a value.
    /// </summary>
    public void EventIDTrigEvent(GameObject obj, int eventID, byte range, byte kind, int value)
    {
        if (mInEvent || eventID <= 0)
        {
            return;
        }
        sEvent data = Singleton<GData>.Inst.GetEvent(eventID);
        if (data.EventID != eventID)
        {
            return;
        }
        mInEvent = true;
        TPacket.PushDWord((uint)eventID);
        TPacket.PushByte(range);
        TPacket.PushByte(kind);
        TPacket.PushDWord((uint)value);
        GSocket.SendMsg(MSG_EVENT, SUB_EVENT_START, true, null);
    }

    /// <summary>
    /// A talk step of the running event (19-11: the talk's id, TalkData): the talk screen shows it.
    /// </summary>
    public void RecMsg_Talk(ref TNetMsg Msg)
    {
        MonoSingleton<UGUIManager>.Inst.OpenUI(46, (int)TPacket.GetBufToDWord(ref Msg.Value));
    }

    /// <summary>
    /// The server has run the event to its end.
    /// </summary>
    public void RecMsg_EventEnd(ref TNetMsg Msg)
    {
        mInEvent = false;
    }
}
