using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's team (screen 35): up to MAX_MEMBER members with the leader first, the team's kind
/// and level limit, invitations and requests to join, and the lists of teams to join. Requests go
/// out as team packets (main TEAM_MSG, sub TEAM_SUB, then the kind); the answers come back
/// through RecMsg_Team.
/// </summary>
public class TeamMemberSys : Singleton<TeamMemberSys>
{
    public enum TeamMemberKind : sbyte
    {
        Search = 0,
        Info = 1,
        Invite = 2,
        AnswerInvite = 3,
        RequestJoin = 4,
        AnswerRequest = 5,
        Leave = 6,
        ChangeLeader = 7,
        ChangeLimit = 8,
        ChangeTeamKind = 9,
        Menu = 10,
        SearchLeaderScene = 11,
    }

    public const byte TEAM_MSG = 7;
    public const byte TEAM_SUB = 6;
    public const int MAX_MEMBER = 3;

    private TeamMemberData[] mMemberAy = new TeamMemberData[MAX_MEMBER];
    private ushort[] mHeroAy = new ushort[MAX_MEMBER];
    private List<SimpleTeamData> mSimpleTeamList = new List<SimpleTeamData>();
    private bool mIsInit;
    private uint mInviteLeaderID;
    private uint mRequestRoleID;

    public ETeamKind TeamKind = ETeamKind.Normal;
    public ushort Limit;
    public int SimpleTeamType;

    public bool HaveTeam
    {
        get { return mMemberAy[0] != null && mMemberAy[0].ID != 0; }
    }

    public bool isLeader
    {
        get { return HaveTeam && mMemberAy[0].ID == Singleton<GPlayerData>.Inst.ManID; }
    }

    public bool isBeTrain
    {
        get { return HaveTeam && TeamKind == ETeamKind.BeTrain; }
    }

    private UI035_TeamMember UI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(35) as UI035_TeamMember; }
    }

    /// <summary>
    /// Asks the team's state once, the first time the team screen opens.
    /// </summary>
    public void CheckInit()
    {
        if (mIsInit)
        {
            return;
        }
        mIsInit = true;
        SendKind(TeamMemberKind.Info);
    }

    public TeamMemberData GetMemberData(int idx)
    {
        if (idx < 0 || idx >= MAX_MEMBER || mMemberAy[idx] == null)
        {
            return new TeamMemberData();
        }
        return mMemberAy[idx];
    }

    public Sprite GetHeroIcon(int idx)
    {
        return idx >= 0 && idx < MAX_MEMBER && mHeroAy[idx] != 0 ? GFunction.GetWarriorIcon(mHeroAy[idx]) : null;
    }

    public bool CheckIsSameTeam(uint manID)
    {
        for (int i = 0; i < MAX_MEMBER; i++)
        {
            if (mMemberAy[i] != null && mMemberAy[i].ID != 0 && mMemberAy[i].ID == manID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The number of members shown on the main screen.
    /// </summary>
    public int CheckTeamMemberNum()
    {
        int num = 0;
        for (int i = 0; i < MAX_MEMBER; i++)
        {
            if (mMemberAy[i] != null && mMemberAy[i].ID != 0)
            {
                num++;
            }
        }
        return num;
    }

    public SimpleTeamData GetSimpleTeamMenuData(int idx)
    {
        return idx >= 0 && idx < mSimpleTeamList.Count ? mSimpleTeamList[idx] : new SimpleTeamData();
    }

    public void SetSimpleTeamDataToUI()
    {
        if (UI != null)
        {
            UI.SetSimpleTeamInfoList(mSimpleTeamList.ToArray());
            UI.UpdateTeamMemberInfo();
        }
    }

    #region requests

    private void SendKind(TeamMemberKind kind)
    {
        TPacket.PushByte((sbyte)kind);
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
    }

    /// <summary>
    /// Asks one of the lists of teams (SimpleTeamTagType).
    /// </summary>
    public void SendSimpleTeamMenu(int type)
    {
        SimpleTeamType = type;
        TPacket.PushByte((sbyte)TeamMemberKind.Menu);
        TPacket.PushByte((byte)type);
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
    }

    /// <summary>
    /// The member in place idx leaves (the player himself, or one the leader puts out).
    /// </summary>
    public void LeaveTeam(int idx)
    {
        TeamMemberData member = GetMemberData(idx);
        if (member.ID == 0)
        {
            return;
        }
        TPacket.PushByte((sbyte)TeamMemberKind.Leave);
        TPacket.PushDWord(member.ID);
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
    }

    public void ChangeLeader(int idx)
    {
        TeamMemberData member = GetMemberData(idx);
        if (!isLeader || member.ID == 0 || idx == 0)
        {
            return;
        }
        TPacket.PushByte((sbyte)TeamMemberKind.ChangeLeader);
        TPacket.PushDWord(member.ID);
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
    }

    public void SendChangeLimit(int limit)
    {
        if (!isLeader)
        {
            return;
        }
        TPacket.PushByte((sbyte)TeamMemberKind.ChangeLimit);
        TPacket.PushWord((ushort)limit);
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
    }

    public void SendChangeTeamKind()
    {
        if (!isLeader)
        {
            return;
        }
        TPacket.PushByte((sbyte)TeamMemberKind.ChangeTeamKind);
        TPacket.PushByte((byte)(TeamKind == ETeamKind.Normal ? ETeamKind.BeTrain : ETeamKind.Normal));
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
    }

    public void SendInviteTeamMember(uint manID)
    {
        if (manID == 0 || CheckIsSameTeam(manID))
        {
            return;
        }
        TPacket.PushByte((sbyte)TeamMemberKind.Invite);
        TPacket.PushDWord(manID);
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
    }

    /// <summary>
    /// Finds where the leader of an invitation's team is, to go to him.
    /// </summary>
    public void SearchTeamLeaderScene(uint leaderID, string name)
    {
        TPacket.PushByte((sbyte)TeamMemberKind.SearchLeaderScene);
        TPacket.PushDWord(leaderID);
        TPacket.PushString(name ?? string.Empty);
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
    }

    /// <summary>
    /// Someone asks to join (shown as a question); the answer is RequestClickEvent.
    /// </summary>
    public void RequestJoinTeam(uint roleID, string name, ushort sceneID)
    {
        mRequestRoleID = roleID;
    }

    /// <summary>
    /// The leader's answer to a request to join: 2 agrees, 0 refuses.
    /// </summary>
    public void RequestClickEvent(GameObject obj, int answer)
    {
        if (mRequestRoleID == 0)
        {
            return;
        }
        TPacket.PushByte((sbyte)TeamMemberKind.AnswerRequest);
        TPacket.PushDWord(mRequestRoleID);
        TPacket.PushByte((byte)answer);
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
        mRequestRoleID = 0;
    }

    /// <summary>
    /// An invitation: kind 6 keeps the inviting leader; kind 0 is the answer, taking it back.
    /// </summary>
    public void AnswerInviteTeamMember(byte kind, uint leaderID)
    {
        if (kind == 6)
        {
            mInviteLeaderID = leaderID;
            return;
        }
        if (mInviteLeaderID == 0)
        {
            return;
        }
        TPacket.PushByte((sbyte)TeamMemberKind.AnswerInvite);
        TPacket.PushDWord(mInviteLeaderID);
        TPacket.PushByte(kind);
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
        mInviteLeaderID = 0;
    }

    /// <summary>
    /// A team of the list chosen: asks to join it.
    /// </summary>
    public void JoinSimpleTeamClickEvent(GameObject obj, int idx)
    {
        SimpleTeamData team = GetSimpleTeamMenuData(idx);
        if (string.IsNullOrEmpty(team.CaptainName))
        {
            return;
        }
        TPacket.PushByte((sbyte)TeamMemberKind.RequestJoin);
        TPacket.PushString(team.CaptainName);
        GSocket.SendMsg(TEAM_MSG, TEAM_SUB, true, null);
    }

    #endregion

    /// <summary>
    /// The team's state: kind, limit, and each member (place, id, online, hero, level, camp,
    /// name, scene); a count of 0 means no team. Or a list of teams (kind Menu).
    /// </summary>
    public void RecMsg_Team(ref TNetMsg Msg)
    {
        TeamMemberKind kind = (TeamMemberKind)TPacket.GetBufToByte(ref Msg.Value);
        if (kind == TeamMemberKind.Menu)
        {
            mSimpleTeamList.Clear();
            byte teams = TPacket.GetBufToByte(ref Msg.Value);
            for (int i = 0; i < teams; i++)
            {
                SimpleTeamData team = new SimpleTeamData();
                team.WarriorID = TPacket.GetBufToWord(ref Msg.Value);
                team.EvoModule = TPacket.GetBufToByte(ref Msg.Value);
                team.Level = TPacket.GetBufToWord(ref Msg.Value);
                team.SceneID = TPacket.GetBufToWord(ref Msg.Value);
                team.Relation = TPacket.GetBufToByte(ref Msg.Value);
                team.Status = TPacket.GetBufToByte(ref Msg.Value);
                team.TeamStatus = TPacket.GetBufToByte(ref Msg.Value);
                team.CaptainName = TPacket.GetBufToStr(ref Msg.Value);
                mSimpleTeamList.Add(team);
            }
            SetSimpleTeamDataToUI();
            return;
        }

        TeamKind = (ETeamKind)TPacket.GetBufToByte(ref Msg.Value);
        Limit = TPacket.GetBufToWord(ref Msg.Value);
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        mMemberAy = new TeamMemberData[MAX_MEMBER];
        mHeroAy = new ushort[MAX_MEMBER];
        for (int i = 0; i < count; i++)
        {
            TeamMemberData member = new TeamMemberData();
            member.Idx = TPacket.GetBufToByte(ref Msg.Value);
            member.ID = TPacket.GetBufToDWord(ref Msg.Value);
            member.Online = TPacket.GetBufToByte(ref Msg.Value);
            ushort hero = TPacket.GetBufToWord(ref Msg.Value);
            member.Level = TPacket.GetBufToWord(ref Msg.Value);
            member.Camp = (ECampKind)TPacket.GetBufToByte(ref Msg.Value);
            member.HeroName = TPacket.GetBufToStr(ref Msg.Value);
            member.SceneName = GFunction.GetSceneName(TPacket.GetBufToWord(ref Msg.Value));
            if (member.Idx >= 0 && member.Idx < MAX_MEMBER)
            {
                mMemberAy[member.Idx] = member;
                mHeroAy[member.Idx] = hero;
            }
        }
        if (UI != null)
        {
            if (count == 0)
            {
                UI.TeamDisbanded();
            }
            else
            {
                UI.UpdateTeamMemberInfo();
            }
        }
    }

    public void Clear()
    {
        mMemberAy = new TeamMemberData[MAX_MEMBER];
        mHeroAy = new ushort[MAX_MEMBER];
        mSimpleTeamList.Clear();
        mIsInit = false;
        mInviteLeaderID = 0;
        mRequestRoleID = 0;
        TeamKind = ETeamKind.Normal;
        Limit = 0;
        SimpleTeamType = 0;
    }
}
