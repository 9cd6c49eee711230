/*
 * Chat state lives in this one singleton, and Init builds a list per channel and thirty private
 * talks before any message arrives. To send, fields are pushed into TPacket one by one (PushHead,
 * then the kind's part), and GSocket.SendMsg sends them under MSG_CHAT with a sub number, so push
 * order is the packet layout. Received messages pass RecMsg_Chat, which drops blocked senders and
 * channels. AddChatRoomInfo then files them into capped lists and refreshes screen 103 when it is
 * open. A cache of simple information by man ID supplies names, and the server is asked for
 * unknown men.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The chat room: messages of every channel (EMessageType 1..6, 100 for all), private talks (up
/// to MAX_PRIVATE_PERSON people), what can be posted (warriors, items, ready texts, emoticons),
/// voice messages, and the blocked players and channels. Messages go out through GSocket and
/// come back through RecMsg_Chat.
/// </summary>
public class ChatRoomSys : Singleton<ChatRoomSys>
{
    public enum EChatroom_PostBox
    {
        PicBox,
        TextBox,
        Warrior,
        Equip,
        Piece,
        Item,
    }

    public enum EChatroom_Audio_Status
    {
        Type,
        Record,
    }

    public enum EChatroom_SettingPage
    {
        BlockPlayer,
        BlockChannel,
        PlayTalking,
    }

    public enum EChatroom_Block_Status : byte
    {
        Add,
        Delete,
    }

    public enum EChatroom_Record_Status
    {
        CanReady,
        Ready,
        Recording,
        Sending,
        Block,
    }

    /// <summary>
    /// The settings kept for the player: the blocked players.
    /// </summary>
    public class ChatSettingData
    {
        public List<uint> blockPersonList = new List<uint>();
    }

    /// <summary>
    /// Chat packets: main number and its sub numbers.
    /// </summary>
    public const byte MSG_CHAT = 12;
    public const byte SUB_SEND = 1;
    public const byte SUB_RECEIVE = 2;
    public const byte SUB_SIMPLE_INFO = 3;
    public const byte SUB_BLOCK_PERSON = 4;
    public const byte SUB_BLOCK_INFO = 5;

    /// <summary>
    /// Channels 0..6 (EMessageType World..System; 0 is unused).
    /// </summary>
    public const int CHANNEL_NUM = 7;
    public const byte CHANNEL_ALL = 100;
    public const byte CHANNEL_PRIVATE = 5;
    public const byte CHANNEL_SYSTEM = 6;
    public const int MAX_PRIVATE_PERSON = 30;
    public const int MAX_CHANNEL_MSG = 50;
    public const int MAX_TEXT_BOX = 6;
    /// <summary>
    /// Longest voice message, in seconds.
    /// </summary>
    public const int MAX_RECORD_SEC = 10;

    /// <summary>
    /// Shared by all calls: a '#' followed by exactly two digits, with the digits captured as group
    /// 1.
    /// </summary>
    private static readonly Regex EMO_REGEX = new Regex(@"#(\d{2})");

    public static EChatroom_PostBox curPostBox = EChatroom_PostBox.PicBox;
    public static EChatroom_Audio_Status curAudioStatus = EChatroom_Audio_Status.Type;
    public static EChatroom_SettingPage curSettingPage = EChatroom_SettingPage.BlockPlayer;
    public static EChatroom_Block_Status curBlockStatus = EChatroom_Block_Status.Add;
    /// <summary>
    /// Static and indexed by channel number 0..6; AddChatRoomInfo sets an entry and Clear replaces
    /// the whole array.
    /// </summary>
    public static bool[] isNewMSG = new bool[CHANNEL_NUM];
    /// <summary>
    /// The voice message last loaded, ready to play.
    /// </summary>
    public static byte[] Mp3Info;

    /// <summary>
    /// Only its new-voice mark is used here: SetReadWaveMsg clears it.
    /// </summary>
    public sChatRoomInfo mChatRoomInfo = new sChatRoomInfo(true);
    /// <summary>
    /// Every message except the system channel's, oldest first and capped at MAX_CHANNEL_MSG;
    /// GetSimpleChatRoomInfo reads the last one.
    /// </summary>
    public List<sChatRoomInfo> mAllChannelList = new List<sChatRoomInfo>();
    /// <summary>
    /// One list per channel 0..6, built in Init; private messages are kept in their talk instead,
    /// so list 5 stays empty.
    /// </summary>
    public List<sChatRoomInfo>[] mChatRoomInfoListAy;
    /// <summary>
    /// Thirty talks, one per man, each also capped at 50; a talk's man is read from its first
    /// message, so an empty list means a free place.
    /// </summary>
    public List<sChatRoomInfo>[] mPrivateChatInfoListAy;
    /// <summary>
    /// Parallel to the talks: true while a talk holds a message from the other man that has not
    /// been opened.
    /// </summary>
    public bool[] privateNewMSGAy = new bool[MAX_PRIVATE_PERSON];
    /// <summary>
    /// Keyed by ManID; only entries with a non-zero ID and a name are stored, and a later entry
    /// replaces an earlier one.
    /// </summary>
    public Dictionary<uint, sSimpleInfo> mHasGetOtherManSimpleInfoDic = new Dictionary<uint, sSimpleInfo>();
    /// <summary>
    /// Men a talk was opened with; it only grows until InitPrivateInfo clears it.
    /// </summary>
    public List<uint> otherManIDList = new List<uint>();

    /// <summary>
    /// The man private sends go to: SendAudioData and SendInviteTeamChatMSG use it as the receiver.
    /// </summary>
    public uint otherManID;
    public uint selPersonID;
    /// <summary>
    /// byte.MaxValue means no talk is selected, and GetFriendInfo then reads the channel lists.
    /// </summary>
    public byte selPersonIndex = byte.MaxValue;
    public string SenderName_Txt = string.Empty;
    public string MSG_Txt = string.Empty;
    public int lastUI;

    /// <summary>
    /// Filled by GetPostItemData for the chosen post box page.
    /// </summary>
    public ItemInfo[] itemAy = new ItemInfo[0];
    public sSaveMan[] warriorSaveAy = new sSaveMan[0];
    public string[] TextBoxAy = new string[MAX_TEXT_BOX];

    public ChatSettingData chatSettingData = new ChatSettingData();
    /// <summary>
    /// Same order as chatSettingData.blockPersonList and rebuilt from it by
    /// GetBlockPersonInfoFromServer.
    /// </summary>
    public sSimpleInfo[] blockPersonInfoAy = new sSimpleInfo[0];
    /// <summary>
    /// Scratch list for one block request; DelBlockPerson clears it before use.
    /// </summary>
    public List<uint> sendBlockPersonList = new List<uint>();
    public uint BlockID;
    /// <summary>
    /// Indexed by channel; RecMsg_Chat drops any message whose channel is marked here.
    /// </summary>
    public bool[] blockChannelAy = new bool[CHANNEL_NUM];
    public bool[] playTalkChannelAy = new bool[CHANNEL_NUM];

    public EChatroom_Record_Status curRecordStatus = EChatroom_Record_Status.CanReady;
    public bool isRecording;
    /// <summary>
    /// StartRecordSound sets it MAX_RECORD_SEC after the server time.
    /// </summary>
    public DateTime EndingRecordTime;
    /// <summary>
    /// SendAudioData sets it three seconds ahead, and CheckRecordSound sets it to the current
    /// server time.
    /// </summary>
    public DateTime EndingBlockTime;

    /// <summary>
    /// Lowest level that may talk on the world channel; the server sets it.
    /// </summary>
    public ushort WorldChatLimitLv;

    /// <summary>
    /// Holds the clip from StartRecordSound until SendAudioData turns it into bytes and lets it go.
    /// </summary>
    private AudioClip mRecordClip;

    /// <summary>
    /// Looked up on every read; it is null when component 103 is missing or of another type, and
    /// every use here checks for that.
    /// </summary>
    public UI103_ChatRoom ChatRoomUI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(103) as UI103_ChatRoom; }
    }

    /// <summary>
    /// AddChatRoomInfo and the getters index these lists with no null checks, so both the channel
    /// lists and the talks must be built here first.
    /// </summary>
    protected override void Init()
    {
        mChatRoomInfoListAy = new List<sChatRoomInfo>[CHANNEL_NUM];
        for (int i = 0; i < CHANNEL_NUM; i++)
        {
            mChatRoomInfoListAy[i] = new List<sChatRoomInfo>();
        }
        InitPrivateInfo();
        SetTextBox();
    }

    #region channel messages

    /// <summary>
    /// An index outside the list gives a new sChatRoomInfo(true) instead of throwing.
    /// </summary>
    public sChatRoomInfo GetAllChannelChatRoomInfo(int idx)
    {
        return idx >= 0 && idx < mAllChannelList.Count ? mAllChannelList[idx] : new sChatRoomInfo(true);
    }

    /// <summary>
    /// CHANNEL_ALL counts the combined list; any other number outside 0..6 counts zero.
    /// </summary>
    public int GetChatRoomInfoCount(int channel)
    {
        if (channel == CHANNEL_ALL)
        {
            return mAllChannelList.Count;
        }
        return channel >= 0 && channel < CHANNEL_NUM ? mChatRoomInfoListAy[channel].Count : 0;
    }

    public sChatRoomInfo GetChatRoomInfo(int channel, int idx)
    {
        if (channel == CHANNEL_ALL)
        {
            return GetAllChannelChatRoomInfo(idx);
        }
        // Same rule as GetAllChannelChatRoomInfo: a bad channel or index yields a new
        // sChatRoomInfo(true).
        if (channel < 0 || channel >= CHANNEL_NUM || idx < 0 || idx >= mChatRoomInfoListAy[channel].Count)
        {
            return new sChatRoomInfo(true);
        }
        return mChatRoomInfoListAy[channel][idx];
    }

    /// <summary>
    /// The last message, shown in the small chat panel.
    /// </summary>
    public sChatRoomInfo GetSimpleChatRoomInfo()
    {
        return mAllChannelList.Count > 0 ? mAllChannelList[mAllChannelList.Count - 1] : new sChatRoomInfo(true);
    }

    public bool IsBlockChannel(byte channel)
    {
        // A number past the array, such as CHANNEL_ALL, is never blocked.
        return channel < blockChannelAy.Length && blockChannelAy[channel];
    }

    public void SetBlockChannel(byte channel, bool block)
    {
        // Channel numbers past the array are ignored.
        if (channel < blockChannelAy.Length)
        {
            blockChannelAy[channel] = block;
        }
    }

    public void SetplayTalkChannel(byte channel, bool play)
    {
        if (channel < playTalkChannelAy.Length)
        {
            playTalkChannelAy[channel] = play;
        }
    }

    /// <summary>
    /// Emoticon codes (#01..#147) become the picture tags the chat text draws.
    /// </summary>
    public string GetPicStr(string msg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return string.Empty;
        }
        // Each match is replaced by a quad tag. For example, "#07" gives id 7, while "#00" stays
        // as typed. In "#123" only "#12" matches, and the "3" stays as text.
        return EMO_REGEX.Replace(msg, (Match m) =>
        {
            // The group is always two digits, so the parse cannot fail.
            int id = int.Parse(m.Groups[1].Value);
            if (id < 1)
            {
                return m.Value;
            }
            // The icon name is GConst.EMO_ICON_STR formatted with the number.
            return string.Format("<quad name={0} value=1 offsetY=0 />", string.Format(GConst.EMO_ICON_STR, id));
        });
    }

    /// <summary>
    /// A message of the system, shown in a channel without going to the server.
    /// </summary>
    public void ShowTextMessageToChannel(string msg, EMessageType channel)
    {
        // Nothing is sent: the message goes straight through AddChatRoomInfo. On CHANNEL_SYSTEM it
        // lands only in that channel's list, not in the combined one.
        sChatRoomInfo info = new sChatRoomInfo(true);
        info.channel = (byte)channel;
        info.kind = (byte)EMessageKind.Text;
        info.chatMSG = msg;
        AddChatRoomInfo(info);
    }

    /// <summary>
    /// Keeps a message in its channel, in the list of all channels, or in its private talk.
    /// </summary>
    private void AddChatRoomInfo(sChatRoomInfo info)
    {
        // Private messages go only to their talk, yet still enter the combined list and set
        // channel 5's new mark below.
        if (info.channel == CHANNEL_PRIVATE)
        {
            SetPrivateData(info);
        }
        else if (info.channel < CHANNEL_NUM)
        {
            AddLimited(mChatRoomInfoListAy[info.channel], info);
        }
        if (info.channel != CHANNEL_SYSTEM)
        {
            AddLimited(mAllChannelList, info);
        }
        if (info.channel < CHANNEL_NUM)
        {
            isNewMSG[info.channel] = true;
        }
        // The message is stored whether or not the screen is open; only the redraw depends on it.
        if (ChatRoomUI != null)
        {
            ChatRoomUI.RefreshCell();
            ChatRoomUI.SetChannealRedHint(info.channel);
        }
    }

    private static void AddLimited(List<sChatRoomInfo> list, sChatRoomInfo info)
    {
        // Adding the 51st entry drops index 0, so a list never holds more than MAX_CHANNEL_MSG and
        // keeps the newest.
        list.Add(info);
        if (list.Count > MAX_CHANNEL_MSG)
        {
            list.RemoveAt(0);
        }
    }

    /// <summary>
    /// A voice message has been played: it loses its "new" mark everywhere it is kept.
    /// </summary>
    public void SetReadWaveMsg(sChatRoomInfo info, int idx)
    {
        // The same message is held in several lists, so each list is searched; entries match on
        // sender, audio file name and receive time.
        ClearWaveMark(mAllChannelList, info);
        for (int i = 0; i < mChatRoomInfoListAy.Length; i++)
        {
            ClearWaveMark(mChatRoomInfoListAy[i], info);
        }
        for (int i = 0; i < mPrivateChatInfoListAy.Length; i++)
        {
            ClearWaveMark(mPrivateChatInfoListAy[i], info);
        }
        mChatRoomInfo.isNewWaveMsg = false;
    }

    private static void ClearWaveMark(List<sChatRoomInfo> list, sChatRoomInfo info)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].SenderID == info.SenderID && list[i].audioFileNameStr == info.audioFileNameStr
                && list[i].GetMSGTime == info.GetMSGTime)
            {
                // The entry is read out, changed and stored back at i, so the list itself holds
                // the cleared mark.
                sChatRoomInfo item = list[i];
                item.isNewWaveMsg = false;
                list[i] = item;
            }
        }
    }

    /// <summary>
    /// The sender of the message at idx of the channel on show: his information.
    /// </summary>
    public void GetFriendInfo(int idx)
    {
        // With no screen, the channel falls back to CHANNEL_ALL and the combined list is read.
        byte channel = ChatRoomUI != null ? ChatRoomUI.curChannael : CHANNEL_ALL;
        // A private talk is read only when one is selected, that is when selPersonIndex is below
        // 30.
        sChatRoomInfo info = channel == CHANNEL_PRIVATE && selPersonIndex < MAX_PRIVATE_PERSON ?
            GetPrivateChatInfo(selPersonIndex, idx) : GetChatRoomInfo(channel, idx);
        // Empty entries (sender 0) and the player's own messages open nothing.
        if (info.SenderID == 0 || info.SenderID == Singleton<GPlayerData>.Inst.ManID)
        {
            return;
        }
        otherManID = info.SenderID;
        // InfoSys is told the request came from screen 103 before asking for the sender's
        // information.
        Singleton<InfoSys>.Inst.lastUI = 103;
        Singleton<InfoSys>.Inst.GetInfo(info.SenderID);
    }

    #endregion

    #region private talks

    /// <summary>
    /// Called by Init and by Clear; it rebuilds all thirty talks and their new marks and forgets
    /// the selection.
    /// </summary>
    public void InitPrivateInfo()
    {
        mPrivateChatInfoListAy = new List<sChatRoomInfo>[MAX_PRIVATE_PERSON];
        for (int i = 0; i < MAX_PRIVATE_PERSON; i++)
        {
            mPrivateChatInfoListAy[i] = new List<sChatRoomInfo>();
        }
        privateNewMSGAy = new bool[MAX_PRIVATE_PERSON];
        otherManIDList.Clear();
        selPersonIndex = byte.MaxValue;
        selPersonID = 0;
    }

    public int GetPrivatePersonCount()
    {
        int count = 0;
        // Counts talks holding messages, not places, so a gap in the middle is not counted.
        for (int i = 0; i < mPrivateChatInfoListAy.Length; i++)
        {
            if (mPrivateChatInfoListAy[i].Count > 0)
            {
                count++;
            }
        }
        return count;
    }

    public int GetPrivateInfoCount(byte idx)
    {
        return idx < mPrivateChatInfoListAy.Length ? mPrivateChatInfoListAy[idx].Count : 0;
    }

    public sChatRoomInfo GetPrivateChatInfo(byte idx, int count)
    {
        // An unknown talk or an index outside it gives a new sChatRoomInfo(true).
        if (idx >= mPrivateChatInfoListAy.Length || count < 0 || count >= mPrivateChatInfoListAy[idx].Count)
        {
            return new sChatRoomInfo(true);
        }
        return mPrivateChatInfoListAy[idx][count];
    }

    /// <summary>
    /// The other man of a private message: whichever of the two is not the player.
    /// </summary>
    public uint CheckID(uint senderID, uint geterID)
    {
        // For example, with the player as 7: 7 sending to 9 gives 9, and 9 sending to 7 also gives
        // 9.
        return senderID == Singleton<GPlayerData>.Inst.ManID ? geterID : senderID;
    }

    public sSimpleInfo CheckInfo(sSimpleInfo sender, sSimpleInfo geter)
    {
        return sender.ManID == Singleton<GPlayerData>.Inst.ManID ? geter : sender;
    }

    /// <summary>
    /// The talk with this man, or byte.MaxValue when there is none.
    /// </summary>
    public byte GetSelPersonIdx(uint manID)
    {
        // Scans all thirty talks and compares the other man of each talk's first message.
        for (int i = 0; i < mPrivateChatInfoListAy.Length; i++)
        {
            if (mPrivateChatInfoListAy[i].Count > 0 &&
                CheckID(mPrivateChatInfoListAy[i][0].SenderID, mPrivateChatInfoListAy[i][0].GeterID) == manID)
            {
                return (byte)i;
            }
        }
        return byte.MaxValue;
    }

    /// <summary>
    /// The talk chosen: its new mark goes and its man becomes the one written to.
    /// </summary>
    public void GetPrivateInfo(byte idx)
    {
        // An unknown or empty talk changes nothing, so the old selection stays.
        if (idx >= mPrivateChatInfoListAy.Length || mPrivateChatInfoListAy[idx].Count == 0)
        {
            return;
        }
        privateNewMSGAy[idx] = false;
        otherManID = CheckID(mPrivateChatInfoListAy[idx][0].SenderID, mPrivateChatInfoListAy[idx][0].GeterID);
        selPersonID = otherManID;
    }

    /// <summary>
    /// The talks with the one with otherManID first.
    /// </summary>
    public List<sChatRoomInfo>[] GetFindPrivateData()
    {
        // Works on a copy of the talk array, and the stored talks keep their order. If
        // otherManID's talk is at 3, the copy reads 3,0,1,2,4...; at 0 or absent, nothing moves.
        // privateNewMSGAy is replaced by its marks reordered in that same way.
        List<List<sChatRoomInfo>> list = mPrivateChatInfoListAy.ToList();
        int idx = GetSelPersonIdx(otherManID);
        if (idx != byte.MaxValue && idx != 0)
        {
            List<sChatRoomInfo> talk = list[idx];
            bool isNew = privateNewMSGAy[idx];
            list.RemoveAt(idx);
            list.Insert(0, talk);
            List<bool> newAy = privateNewMSGAy.ToList();
            newAy.RemoveAt(idx);
            newAy.Insert(0, isNew);
            privateNewMSGAy = newAy.ToArray();
        }
        return list.ToArray();
    }

    /// <summary>
    /// Adds a private message to the talk with its other man; a new talk takes the first empty
    /// place, or the oldest talk's place when all are taken.
    /// </summary>
    public void SetPrivateData(sChatRoomInfo info)
    {
        // The talk is keyed by the other man, so sent and received messages with the same man
        // share one talk.
        uint manID = CheckID(info.SenderID, info.GeterID);
        byte idx = GetSelPersonIdx(manID);
        if (idx == byte.MaxValue)
        {
            for (int i = 0; i < mPrivateChatInfoListAy.Length; i++)
            {
                if (mPrivateChatInfoListAy[i].Count == 0)
                {
                    idx = (byte)i;
                    break;
                }
            }
            // When all thirty places hold messages, talk 29 is emptied and reused.
            if (idx == byte.MaxValue)
            {
                idx = (byte)(mPrivateChatInfoListAy.Length - 1);
                mPrivateChatInfoListAy[idx].Clear();
            }
            if (!otherManIDList.Contains(manID))
            {
                otherManIDList.Add(manID);
            }
        }
        // A talk opened from a man's information has no text yet.
        if (!string.IsNullOrEmpty(info.chatMSG) || info.audioLen > 0 || mPrivateChatInfoListAy[idx].Count == 0)
        {
            AddLimited(mPrivateChatInfoListAy[idx], info);
        }
        // Only messages from the other man set the new mark; the player's own do not.
        if (info.SenderID != Singleton<GPlayerData>.Inst.ManID)
        {
            privateNewMSGAy[idx] = true;
        }
        // Both sides are cached, so names are known without asking the server.
        CheckInfoToDic(info.senderSimpleInfo);
        CheckInfoToDic(info.geterSimpleInfo);
    }

    private void CheckInfoToDic(sSimpleInfo info)
    {
        // Entries with no ID or no name are not cached, so GetFirstPrivateInfo keeps asking for
        // that man.
        if (info.ManID != 0 && !string.IsNullOrEmpty(info.Name))
        {
            mHasGetOtherManSimpleInfoDic[info.ManID] = info;
        }
    }

    /// <summary>
    /// Asks the server for the simple information of a man written to for the first time.
    /// </summary>
    public void GetFirstPrivateInfo(uint manID)
    {
        // ID 0 and cached men are skipped. Until an answer is cached, each call sends another
        // request.
        if (manID == 0 || mHasGetOtherManSimpleInfoDic.ContainsKey(manID))
        {
            return;
        }
        // The ID is pushed first and SendMsg then sends it under SUB_SIMPLE_INFO;
        // RecMsg_SimpleInfo takes the answer.
        TPacket.PushDWord(manID);
        GSocket.SendMsg(MSG_CHAT, SUB_SIMPLE_INFO, true, null);
    }

    public void ShowPrivateChatSimpleInfo(uint manID)
    {
        sSimpleInfo info;
        // For an unknown man the request goes out and SenderName_Txt keeps its old text until
        // RecMsg_SimpleInfo sets it.
        if (!mHasGetOtherManSimpleInfoDic.TryGetValue(manID, out info))
        {
            GetFirstPrivateInfo(manID);
            return;
        }
        SenderName_Txt = info.Name;
    }

    #endregion

    #region sending

    /// <summary>
    /// The head of every message: channel, receiver, kind and the sender's name.
    /// </summary>
    private void PushHead(byte channel, uint geterID, EMessageKind kind, string name)
    {
        TPacket.PushByte(channel);
        // The receiver is written as 0 on every channel but the private one; the caller pushes its
        // kind's part right after this head.
        TPacket.PushDWord(channel == CHANNEL_PRIVATE ? geterID : 0u);
        TPacket.PushByte((byte)kind);
        TPacket.PushString(name ?? string.Empty);
    }

    private bool CheckCanSend(byte channel, uint geterID)
    {
        // Nothing is ever sent to the system channel. A private message needs a receiver who is
        // not blocked, and any other channel number passes.
        if (channel == CHANNEL_SYSTEM)
        {
            return false;
        }
        if (channel == CHANNEL_PRIVATE && (geterID == 0 || IsBlockPerson(geterID)))
        {
            return false;
        }
        return true;
    }

    public void SendChatTextMSG(byte channel, uint geterID, string msg, string name)
    {
        // Empty text sends nothing.
        if (string.IsNullOrEmpty(msg) || !CheckCanSend(channel, geterID))
        {
            return;
        }
        PushHead(channel, geterID, EMessageKind.Text, name);
        TPacket.PushString(msg);
        GSocket.SendMsg(MSG_CHAT, SUB_SEND, true, null);
    }

    public void SendItemChatMSG(byte channel, uint geterID, sSaveItem item, string name, bool closePostBox)
    {
        // An item with ID 0 sends nothing.
        if (item.ID == 0 || !CheckCanSend(channel, geterID))
        {
            return;
        }
        PushHead(channel, geterID, EMessageKind.ItemHint, name);
        TPacket.PushType<sSaveItem>(item);
        GSocket.SendMsg(MSG_CHAT, SUB_SEND, true, null);
        // The post box closes only after a send, and only when the caller asks.
        ClosePostBox(closePostBox);
    }

    public void SendWarriorChatMSG(byte channel, uint geterID, byte warIdx, string name, bool closePostBox)
    {
        if (!CheckCanSend(channel, geterID))
        {
            return;
        }
        PushHead(channel, geterID, EMessageKind.WarriorInfo, name);
        TPacket.PushByte(warIdx);
        GSocket.SendMsg(MSG_CHAT, SUB_SEND, true, null);
        ClosePostBox(closePostBox);
    }

    public void SendAuctionChatMSG(byte channel, uint geterID, sAuctionData data, string name, bool closePostBox)
    {
        if (!CheckCanSend(channel, geterID))
        {
            return;
        }
        PushHead(channel, geterID, EMessageKind.Auction, name);
        TPacket.PushType<sAuctionData>(data);
        GSocket.SendMsg(MSG_CHAT, SUB_SEND, true, null);
        ClosePostBox(closePostBox);
    }

    /// <summary>
    /// An invitation to the player's team: mode 0 is a friendly bout, 1 a fight.
    /// </summary>
    public void SendInviteTeamChatMSG(byte channel, uint manID, byte inviteMode, string msg, string name)
    {
        // The receiver checked and written is otherManID; the manID argument travels in the body,
        // before the mode and text.
        if (!CheckCanSend(channel, otherManID))
        {
            return;
        }
        PushHead(channel, otherManID, EMessageKind.InviteTeam, name);
        TPacket.PushDWord(manID);
        TPacket.PushByte(inviteMode);
        TPacket.PushString(msg ?? string.Empty);
        GSocket.SendMsg(MSG_CHAT, SUB_SEND, true, null);
    }

    public void SendFactionChatMSG(byte factionMsgKind, uint manID, uint factionID, string msg, string name)
    {
        // Always goes out on the world channel with receiver 0, without passing CheckCanSend.
        PushHead((byte)EMessageType.World, 0u, EMessageKind.Faction, name);
        TPacket.PushByte(factionMsgKind);
        TPacket.PushDWord(manID);
        TPacket.PushDWord(factionID);
        TPacket.PushString(msg ?? string.Empty);
        GSocket.SendMsg(MSG_CHAT, SUB_SEND, true, null);
    }

    private void ClosePostBox(bool close)
    {
        if (close && ChatRoomUI != null)
        {
            ChatRoomUI.ClosePostBox();
        }
    }

    /// <summary>
    /// A chat message from the server: head, then the part of its kind.
    /// </summary>
    public void RecMsg_Chat(ref TNetMsg Msg)
    {
        // Fields are read strictly in the packet's order: channel, kind, sender, receiver, both
        // simple infos, then the kind's part.
        sChatRoomInfo info = new sChatRoomInfo(true);
        info.channel = TPacket.GetBufToByte(ref Msg.Value);
        info.kind = TPacket.GetBufToByte(ref Msg.Value);
        info.SenderID = TPacket.GetBufToDWord(ref Msg.Value);
        info.GeterID = TPacket.GetBufToDWord(ref Msg.Value);
        TPacket.GetBufToType(ref Msg.Value, ref info.senderSimpleInfo);
        TPacket.GetBufToType(ref Msg.Value, ref info.geterSimpleInfo);
        switch ((EMessageKind)info.kind)
        {
            case EMessageKind.Audio:
                // An audio message brings only a file name and length; it stays marked new until
                // SetReadWaveMsg clears it.
                info.audioFileNameStr = TPacket.GetBufToStr(ref Msg.Value);
                info.audioLen = (int)TPacket.GetBufToDWord(ref Msg.Value);
                info.isNewWaveMsg = true;
                break;
            case EMessageKind.ItemHint:
                TPacket.GetBufToType(ref Msg.Value, ref info.itemData);
                // Item, auction and warrior messages get "[name]" as their text, looked up through
                // GData and GText, so lists show them like text.
                info.chatMSG = "[" + GText.Get(Singleton<GData>.Inst.GetItemType(info.itemData.ID).Name) + "]";
                break;
            case EMessageKind.Auction:
                TPacket.GetBufToType(ref Msg.Value, ref info.AuctionData);
                info.chatMSG = "[" + GText.Get(Singleton<GData>.Inst.GetItemType(info.AuctionData.ItemData.ID).Name) + "]";
                break;
            case EMessageKind.WarriorInfo:
                TPacket.GetBufToType(ref Msg.Value, ref info.warShowInfo);
                info.chatMSG = "[" + GText.Get(Singleton<GData>.Inst.GetWarriorData(info.warShowInfo.SaveMan.ID).Name) + "]";
                break;
            case EMessageKind.Faction:
                info.factionID = (int)TPacket.GetBufToDWord(ref Msg.Value);
                info.chatMSG = TPacket.GetBufToStr(ref Msg.Value);
                break;
            case EMessageKind.InviteTeam:
                info.inviteMode = TPacket.GetBufToByte(ref Msg.Value);
                info.chatMSG = TPacket.GetBufToStr(ref Msg.Value);
                break;
            default:
                info.chatMSG = TPacket.GetBufToStr(ref Msg.Value);
                break;
        }
        // Stamped with the server time on arrival; ClearWaveMark also uses this time to tell
        // messages apart.
        info.GetMSGTime = Singleton<GData>.Inst.ServerDateTime;
        // A blocked sender or channel is still read in full, so the buffer is consumed, but it is
        // then dropped with no storing, mark or redraw.
        if (IsBlockPerson(info.SenderID) || IsBlockChannel(info.channel))
        {
            return;
        }
        AddChatRoomInfo(info);
    }

    /// <summary>
    /// The simple information of a man asked for by GetFirstPrivateInfo.
    /// </summary>
    public void RecMsg_SimpleInfo(ref TNetMsg Msg)
    {
        sSimpleInfo info = new sSimpleInfo(true);
        TPacket.GetBufToType(ref Msg.Value, ref info);
        CheckInfoToDic(info);
        if (info.ManID == otherManID)
        {
            SenderName_Txt = info.Name;
        }
        // Also fills the placeholder rows that GetBlockPersonInfoFromServer made for blocked men
        // not yet known.
        for (int i = 0; i < blockPersonInfoAy.Length; i++)
        {
            if (blockPersonInfoAy[i].ManID == info.ManID)
            {
                blockPersonInfoAy[i] = info;
            }
        }
        if (ChatRoomUI != null)
        {
            ChatRoomUI.RefreshCell();
        }
    }

    #endregion

    #region post box

    /// <summary>
    /// What the chosen post box page offers from the bag.
    /// </summary>
    public void GetPostItemData(EChatroom_PostBox post)
    {
        // Only the equipment, fragment and consumable pages read the bag; the other pages get an
        // empty array.
        switch (post)
        {
            case EChatroom_PostBox.Equip:
                itemAy = Singleton<ItemSys>.Inst.GetBagItemResult(BagSys.eBagPageKind.Equip).ToArray();
                break;
            case EChatroom_PostBox.Piece:
                itemAy = Singleton<ItemSys>.Inst.GetBagItemResult(BagSys.eBagPageKind.Fragment).ToArray();
                break;
            case EChatroom_PostBox.Item:
                itemAy = Singleton<ItemSys>.Inst.GetBagItemResult(BagSys.eBagPageKind.Consumables).ToArray();
                break;
            default:
                itemAy = new ItemInfo[0];
                break;
        }
    }

    public string PostBoxTitle(EChatroom_PostBox post)
    {
        // The title is the enum member's name as written.
        return post.ToString();
    }

    public string SettingPageTitle(EChatroom_SettingPage page)
    {
        return page.ToString();
    }

    /// <summary>
    /// The ready texts: those kept in the player's settings, empty ones otherwise.
    /// </summary>
    public void SetTextBox()
    {
        // Only null slots change, and they become empty strings, so screens never read a null.
        for (int i = 0; i < TextBoxAy.Length; i++)
        {
            if (TextBoxAy[i] == null)
            {
                TextBoxAy[i] = string.Empty;
            }
        }
    }

    #endregion

    #region blocking

    public bool IsBlockPerson(uint manID)
    {
        // Linear search of the blocked list.
        return chatSettingData.blockPersonList.Contains(manID);
    }

    public bool IsBlockPlayerLV()
    {
        // True while the player's level is below the limit; for example, level 9 with a limit of
        // 10 is blocked.
        return Singleton<GPlayerData>.Inst.Level.Lv < WorldChatLimitLv;
    }

    public void DelBlockPerson(int manID)
    {
        sendBlockPersonList.Clear();
        // The int is cast to uint, and the shared scratch list is reused for a one-man request.
        sendBlockPersonList.Add((uint)manID);
        SyncBlockPersonAyFromServer(EChatroom_Block_Status.Delete, sendBlockPersonList);
    }

    /// <summary>
    /// Adds or removes blocked players here and on the server.
    /// </summary>
    public void SyncBlockPersonAyFromServer(EChatroom_Block_Status status, List<uint> manIDList)
    {
        // Status and count come first, then one ID each. The local list changes at once without
        // waiting for the server: adding never duplicates, and deleting an absent ID does nothing.
        TPacket.PushByte((byte)status);
        TPacket.PushByte((byte)manIDList.Count);
        for (int i = 0; i < manIDList.Count; i++)
        {
            TPacket.PushDWord(manIDList[i]);
            if (status == EChatroom_Block_Status.Add)
            {
                if (!chatSettingData.blockPersonList.Contains(manIDList[i]))
                {
                    chatSettingData.blockPersonList.Add(manIDList[i]);
                }
            }
            else
            {
                chatSettingData.blockPersonList.Remove(manIDList[i]);
            }
        }
        GSocket.SendMsg(MSG_CHAT, SUB_BLOCK_PERSON, true, null);
        // After sending, blockPersonInfoAy is rebuilt from the updated list.
        GetBlockPersonInfoFromServer();
    }

    /// <summary>
    /// The blocked players' information: what is known now, the rest asked from the server.
    /// </summary>
    public void GetBlockPersonInfoFromServer()
    {
        List<uint> list = chatSettingData.blockPersonList;
        blockPersonInfoAy = new sSimpleInfo[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            sSimpleInfo info;
            if (mHasGetOtherManSimpleInfoDic.TryGetValue(list[i], out info))
            {
                blockPersonInfoAy[i] = info;
                continue;
            }
            // An unknown man gets a placeholder holding only his ManID, and a request goes out;
            // RecMsg_SimpleInfo fills the row later.
            blockPersonInfoAy[i] = new sSimpleInfo(true);
            blockPersonInfoAy[i].ManID = list[i];
            GetFirstPrivateInfo(list[i]);
        }
        if (ChatRoomUI != null)
        {
            ChatRoomUI.RefreshBlockCell();
        }
    }

    public void ClearBlockSetting()
    {
        // Resets the block dialog's pending ID, list and mode to adding.
        BlockID = 0;
        sendBlockPersonList.Clear();
        curBlockStatus = EChatroom_Block_Status.Add;
    }

    #endregion

    #region voice

    public void InitSound()
    {
        // Back to the start of recording, without touching any clip.
        isRecording = false;
        curRecordStatus = EChatroom_Record_Status.CanReady;
    }

    /// <summary>
    /// Switching to voice needs a microphone.
    /// </summary>
    public void CheckRecordSound()
    {
        // With no device recording is blocked; EndingBlockTime set to now means no wait remains.
        curRecordStatus = Microphone.devices.Length > 0 ? EChatroom_Record_Status.Ready : EChatroom_Record_Status.Block;
        EndingBlockTime = Singleton<GData>.Inst.ServerDateTime;
    }

    public void StartRecordSound()
    {
        if (Microphone.devices.Length == 0)
        {
            curRecordStatus = EChatroom_Record_Status.Block;
            return;
        }
        // Records from the default device into a clip MAX_RECORD_SEC long without looping, so
        // recording stops by itself when the clip is full.
        mRecordClip = Microphone.Start(null, false, MAX_RECORD_SEC, WaveManager.FREQUENCY);
        isRecording = true;
        // Ends at the same moment the clip fills.
        EndingRecordTime = Singleton<GData>.Inst.ServerDateTime.AddSeconds(MAX_RECORD_SEC);
    }

    public void StopRecordSound()
    {
        // Does nothing unless StartRecordSound began a recording.
        if (!isRecording)
        {
            return;
        }
        // Ends the default device's recording, keeping what was captured so far in mRecordClip.
        Microphone.End(null);
        isRecording = false;
        curRecordStatus = EChatroom_Record_Status.Sending;
    }

    /// <summary>
    /// Sends the recorded voice to the channel on show; a short wait follows before the next.
    /// </summary>
    public void SendAudioData()
    {
        // Needs a clip from StartRecordSound, and the clip is let go at once, whatever happens
        // next.
        byte[] data = WaveManager.ClipToBytes(mRecordClip);
        mRecordClip = null;
        // Sends on the channel on show; the combined view and a closed screen both send to the
        // world channel.
        byte channel = ChatRoomUI != null ? ChatRoomUI.curChannael : (byte)EMessageType.World;
        if (channel == CHANNEL_ALL)
        {
            channel = (byte)EMessageType.World;
        }
        if (data.Length > 0 && CheckCanSend(channel, otherManID))
        {
            PushHead(channel, otherManID, EMessageKind.Audio, SenderName_Txt);
            // The length goes first, then each byte on its own.
            TPacket.PushDWord((uint)data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                TPacket.PushByte(data[i]);
            }
            GSocket.SendMsg(MSG_CHAT, SUB_SEND, true, null);
        }
        // Recording is blocked for three seconds afterwards, even when nothing was sent.
        curRecordStatus = EChatroom_Record_Status.Block;
        EndingBlockTime = Singleton<GData>.Inst.ServerDateTime.AddSeconds(3);
    }

    /// <summary>
    /// Fetches a voice message by its file name into Mp3Info.
    /// </summary>
    public IEnumerator LoadSound(string audioName, uint manID)
    {
        // Cleared first, so it stays null on an empty name or a failed download; run this as a
        // coroutine and read Mp3Info when it ends.
        Mp3Info = null;
        if (string.IsNullOrEmpty(audioName))
        {
            yield break;
        }
        WWW www = new WWW(WaveManager.GetAudioUrl(audioName, manID));
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Mp3Info = www.bytes;
        }
    }

    public void PlaySound(byte[] data, int idx, AudioSource source)
    {
        // Missing or empty data, or no source, plays nothing.
        if (data == null || data.Length == 0 || source == null)
        {
            return;
        }
        source.clip = WaveManager.BytesToClip(data);
        source.Play();
    }

    #endregion

    public void Clear()
    {
        // The channel lists are emptied but kept, while the talks, blocks, channel marks, names
        // and recording state are built fresh.
        mAllChannelList.Clear();
        for (int i = 0; i < mChatRoomInfoListAy.Length; i++)
        {
            mChatRoomInfoListAy[i].Clear();
        }
        InitPrivateInfo();
        mHasGetOtherManSimpleInfoDic.Clear();
        chatSettingData = new ChatSettingData();
        blockPersonInfoAy = new sSimpleInfo[0];
        blockChannelAy = new bool[CHANNEL_NUM];
        playTalkChannelAy = new bool[CHANNEL_NUM];
        isNewMSG = new bool[CHANNEL_NUM];
        otherManID = 0;
        SenderName_Txt = string.Empty;
        MSG_Txt = string.Empty;
        ClearBlockSetting();
        InitSound();
    }
}
