using System.Collections.Generic;

/// <summary>
/// The parties of the players in the scene, as the server tells them: whether the player is in
/// one (and which), and whether a player's warrior walks with him (not while he is in a party).
/// </summary>
public class ScenesSimplePartySys : Singleton<ScenesSimplePartySys>
{
    private List<sSimplePartyType> mPartyList = new List<sSimplePartyType>();

    /// <summary>
    /// The scene's parties: a count, then each party's kind and members.
    /// </summary>
    public void RecMsg_ScenesParty(ref TNetMsg Msg)
    {
        mPartyList.Clear();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            sSimplePartyType party = new sSimplePartyType();
            party.TeamKind = (ETeamKind)TPacket.GetBufToByte(ref Msg.Value);
            byte members = TPacket.GetBufToByte(ref Msg.Value);
            party.PartyAy = new uint[members];
            for (int m = 0; m < members; m++)
            {
                party.PartyAy[m] = TPacket.GetBufToDWord(ref Msg.Value);
            }
            mPartyList.Add(party);
        }
    }

    private bool TryGetParty(uint manID, out sSimplePartyType party)
    {
        for (int i = 0; i < mPartyList.Count; i++)
        {
            if (mPartyList[i].PartyAy != null && System.Array.IndexOf(mPartyList[i].PartyAy, manID) >= 0)
            {
                party = mPartyList[i];
                return true;
            }
        }
        party = new sSimplePartyType();
        return false;
    }

    /// <summary>
    /// The player is in a party of the scene.
    /// </summary>
    public bool CheckAllHaveSelf()
    {
        sSimplePartyType party;
        return CheckAllHaveSelf(out party);
    }

    public bool CheckAllHaveSelf(out sSimplePartyType party)
    {
        return TryGetParty(Singleton<GPlayerData>.Inst.ManID, out party);
    }

    public bool CheckRoleShowWarrior(uint manID)
    {
        sSimplePartyType party;
        return !TryGetParty(manID, out party);
    }
}
