/*
 * Handles yes/no prompts that the server pushes to the player, and the server's follow-up result
 * codes. ShowAskMsg parses a prompt packet and either declines it at once (prompts turned off in
 * settings, an event running, or a battle) or records it as the pending ask and opens a timed
 * Yes/No box. The button press flows through ClickEvent to AskResponse, which sends the answer,
 * and then ClearGameAskStatu resets the state. mKind, mRoleID and mValue1 are shared by these
 * steps, so AskResponse must run before the clear. For kind 1, the *Do methods also notify
 * TeamMemberSys.
 */
using UnityEngine;

public partial class GameAskSys : Singleton<GameAskSys>
{
    /// <summary>
    /// Returns None when no ask is pending; otherwise it holds the kind of the ask now on screen.
    /// </summary>
    public EGameAskStatus GameAskStatu
    {
        get
        {
            return this.mGameAskStatu;
        }
    }

    public void ShowAskDo()
    {
        switch (this.mKind)
        {
            case 1:
                Singleton<TeamMemberSys>.Inst.RequestJoinTeam(this.mRoleID, this.mName, this.mValue1);
                return;
        }
    }

    /// <summary>
    /// For kind 1, tells TeamMemberSys the click: 2 for Yes, 0 for No or NoResponse.
    /// </summary>
    public void AskResponseDo(EResultAskType usetype)
    {
        byte kind = this.mKind;
        if (kind == 1)
        {
            Singleton<TeamMemberSys>.Inst.RequestClickEvent(null, (usetype != EResultAskType.Yes) ? 0 : 2);
        }
    }

    /// <summary>
    /// Only the pair kind 1 with result 2 reaches the team system; every other pair does nothing
    /// here.
    /// </summary>
    public void AskProtocalDo(byte kind, byte result)
    {
        if (kind == 1 && result == 2)
        {
            Singleton<TeamMemberSys>.Inst.AnswerInviteTeamMember(0, 0u);
        }
    }

    /// <summary>
    /// Packet order is title text id, message text id, sender role id, sender name and kind byte,
    /// then fields that depend on the kind.
    /// </summary>
    public void ShowAskMsg(ref ByteArray buf)
    {
        this.mTitleNo = TPacket.GetBufToDWord(ref buf);
        this.mMsgNo = TPacket.GetBufToDWord(ref buf);
        uint bufToDWord = TPacket.GetBufToDWord(ref buf);
        this.mName = TPacket.GetBufToStr(ref buf);
        byte kind = TPacket.GetBufToByte(ref buf);
        string text = GText.Get(this.mMsgNo);
        // The same sender repeating the same kind while the box is still open is dropped, and the
        // kind-specific fields are left unread.
        if (kind == (byte)this.mGameAskStatu && bufToDWord == this.mRoleID && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EGameUI.Messagebox))
        {
            return;
        }
        if (!Singleton<SettingSys>.Inst.showPlayerAsk)
        {
            this.mKind = kind;
            // The sender id is passed explicitly because mRoleID has not been updated for this ask
            // yet.
            this.AskResponse(GameAskSys.EResultAskType.No, bufToDWord);
            this.ClearGameAskStatu();
            return;
        }
        // An older ask still waiting is declined first, while mKind and mRoleID still describe it.
        if (this.mIsUse)
        {
            this.AskResponse(GameAskSys.EResultAskType.No, 0u);
        }
        this.mKind = kind;
        this.mIsUse = true;
        // The kind byte doubles as the status: 1, 3, 4 and 7 match the enum members, and any other
        // value is stored as an unnamed status.
        this.mGameAskStatu = (EGameAskStatus)this.mKind;
        this.mRoleID = bufToDWord;
        switch (this.mKind)
        {
            case 1:
            case 4:
                {
                    // The word is kept for later use; a flag byte of 1 means a dword follows and
                    // fills the second format slot, otherwise mValue1 is turned into a scene name.
                    this.mValue1 = TPacket.GetBufToWord(ref buf);
                    if (TPacket.GetBufToByte(ref buf) == 1)
                    {
                        uint bufToDWord2 = TPacket.GetBufToDWord(ref buf);
                        text = string.Format(text, this.mName, bufToDWord2);
                    }
                    else
                    {
                        text = string.Format(text, this.mName, GFunction.GetSceneName(this.mValue1));
                    }
                    break;
                }
            case 3:
                {
                    // The byte chooses which of two texts fills the second slot, and the string
                    // kept in mValue2 fills the third.
                    this.mValue1 = TPacket.GetBufToWord(ref buf);
                    byte bufToByte = TPacket.GetBufToByte(ref buf);
                    string str = (bufToByte != 1) ? GText.Get(20949u) : GText.Get(20948u);
                    this.mValue2 = TPacket.GetBufToStr(ref buf);
                    text = string.Format(text, this.mName, str, this.mValue2);
                    break;
                }
            default:
                text = string.Format(text, this.mName);
                break;
        }
        // This check comes after parsing, so the decline still carries the new sender's id and
        // kind.
        if (Singleton<TSM_EventManager>.Inst.InEvent || MonoSingleton<BattleSys>.Inst.IsInBattle)
        {
            this.AskResponse(GameAskSys.EResultAskType.No, 0u);
            this.ClearGameAskStatu();
            return;
        }
        // All three buttons go to ClickEvent, and the close button is hidden, so the box only ends
        // through a tag that ClickEvent maps.
        this.ShowAskDo();
        Singleton<GMessage>.Inst.ShowMessageTimeWaitBox(GText.Get(this.mTitleNo), text, (int)GMessage.EButton.YesNo, delegate (GameObject obj, int tagIndex)
        {
            this.ClickEvent(obj, tagIndex);
        }, (int)GMessage.EButton.Yes, new OnClickEvent3(this.ClickEvent), (int)GMessage.EButton.No, string.Empty, new OnClickEvent3(this.ClickEvent), 1, string.Empty, string.Empty, 0, TextAnchor.MiddleCenter);
        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    /// <summary>
    /// Tag 1 is Yes, 0 is No and 2 is NoResponse; any other tag sends nothing but still clears the
    /// pending state.
    /// </summary>
    private void ClickEvent(GameObject obj, int tagIndex)
    {
        switch (tagIndex)
        {
            case 1:
                this.AskResponse(GameAskSys.EResultAskType.Yes, 0u);
                break;
            case 0:
                this.AskResponse(GameAskSys.EResultAskType.No, 0u);
                break;
            case 2:
                this.AskResponse(GameAskSys.EResultAskType.NoResponse, 0u);
                break;
        }
        this.ClearGameAskStatu();
    }

    /// <summary>
    /// The first byte is the ask kind and the second is a result code; most codes only show a fixed
    /// warning text.
    /// </summary>
    public void AskProtocalMsg(ref ByteArray buf)
    {
        byte bufToByte = TPacket.GetBufToByte(ref buf);
        byte bufToByte2 = TPacket.GetBufToByte(ref buf);
        switch (bufToByte2)
        {
            // Result 1 returns before the AskProtocalDo call at the end.
            case 1:
                return;
            case 2:
                {
                    // The sender name is formatted into a text whose id comes from the packet.
                    string bufToStr = TPacket.GetBufToStr(ref buf);
                    uint bufToDWord = TPacket.GetBufToDWord(ref buf);
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, string.Format(GText.Get(bufToDWord), bufToStr));
                    break;
                }
            case 3:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(980078u));
                break;
            case 4:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(21432u));
                break;
            case 5:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(28139u));
                break;
            case 6:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(980079u));
                break;
            case 7:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(980080u));
                break;
            case 8:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(320579u));
                break;
            case 9:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(980081u));
                break;
            case 10:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(980082u));
                break;
            case 11:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(980083u));
                break;
            case 12:
                {
                    // Reads a name, a text id and an extra dword; for kind 1 the dword goes to the
                    // team system, and the early return skips AskProtocalDo.
                    string bufToStr2 = TPacket.GetBufToStr(ref buf);
                    uint bufToDWord2 = TPacket.GetBufToDWord(ref buf);
                    uint bufToDWord3 = TPacket.GetBufToDWord(ref buf);
                    switch (bufToByte)
                    {
                        case 1:
                            Singleton<TeamMemberSys>.Inst.AnswerInviteTeamMember(6, bufToDWord3);
                            return;
                        case 4:
                            // For kind 4 the warning is skipped when the name is the local
                            // player's own.
                            if (bufToStr2 != Singleton<GPlayerData>.Inst.Name)
                            {
                                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, string.Format(GText.Get(bufToDWord2), bufToStr2));
                            }
                            break;
                        default:
                            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, string.Format(GText.Get(bufToDWord2), bufToStr2));
                            break;
                    }
                    break;
                }
            case 14:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(21715u));
                break;
            case 15:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(21716u));
                break;
            case 19:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(21717u));
                break;
            case 20:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(21718u));
                break;
            case 21:
                {
                    uint bufToDWord4 = TPacket.GetBufToDWord(ref buf);
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(bufToDWord4));
                    break;
                }
            case 22:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(21720u));
                break;
            case 23:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(21721u));
                break;
            case 24:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210520u));
                break;
            case 25:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(220172u));
                break;
            case 26:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210555u));
                break;
            default:
                // Unknown codes show the raw number so they can still be seen.
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, string.Format("Ask Msg : {0}", bufToByte2));
                break;
        }
        if (bufToByte2 == 2 || bufToByte2 == 12)
        {
            this.AskProtocalDo(bufToByte, bufToByte2);
        }
    }

    /// <summary>
    /// Reply layout: answer byte (Yes 1, No 2, NoResponse 3), role id, kind, plus mValue1 only for
    /// kind 3. A roleID of 0 means mRoleID is used.
    /// </summary>
    private void AskResponse(GameAskSys.EResultAskType asktype, uint roleID = 0u)
    {
        // The team system is notified before the packet is built, while mKind still names this
        // ask.
        this.AskResponseDo(asktype);
        switch (asktype)
        {
            case GameAskSys.EResultAskType.Yes:
                TPacket.PushByte(1);
                break;
            case GameAskSys.EResultAskType.No:
                TPacket.PushByte(2);
                break;
            case GameAskSys.EResultAskType.NoResponse:
                TPacket.PushByte(3);
                break;
        }
        if (roleID == 0u)
        {
            TPacket.PushDWord(this.mRoleID);
        }
        else
        {
            TPacket.PushDWord(roleID);
        }
        TPacket.PushByte(this.mKind);
        if (this.mKind == 3)
        {
            TPacket.PushWord(this.mValue1);
        }
        GSocket.SendMsg(4, 141, true, null);
    }

    /// <summary>
    /// mKind is not reset here, so it keeps the last kind until the next ask overwrites it.
    /// </summary>
    private void ClearGameAskStatu()
    {
        this.mGameAskStatu = GameAskSys.EGameAskStatus.None;
        this.mRoleID = 0u;
        this.mIsUse = false;
    }

    private string mName = string.Empty;

    private GameAskSys.EGameAskStatus mGameAskStatu;

    /// <summary>
    /// True while a box is waiting for an answer; ShowAskMsg checks it to decline the older ask.
    /// </summary>
    private bool mIsUse;

    private byte mKind;

    private string mValue2 = string.Empty;

    private uint mTitleNo;

    private uint mMsgNo;

    private uint mRoleID;

    /// <summary>
    /// A word from the packet for kinds 1, 3 and 4; kind 3 sends it back in the reply.
    /// </summary>
    private ushort mValue1;

    /// <summary>
    /// AskResponse maps these to the bytes 1, 2 and 3.
    /// </summary>
    public enum EResultAskType
    {
        Yes,
        No,
        NoResponse
    }

    /// <summary>
    /// Implicit values follow the explicit ones, so ChangeTeamKind is 4 (InviteFaction 3 plus 1).
    /// </summary>
    public enum EGameAskStatus : byte
    {
        None,
        InviteTeam,
        InviteFaction = 3,
        ChangeTeamKind,
        ApplyForTeam = 7
    }
}
