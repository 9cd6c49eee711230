/*
 * Pub visit record: a kind, a general ID, an end time, a feeling value, a gift flag and role info.
 */
using System;

[System.Serializable]
public struct sPubInfo
{
    public byte kind;
    public ushort WarriorID;
    public DateTime EndingTime;
    public ushort Feeling;
    public bool GetGift;
  
    public RoleInfoUnit.SRoleInfoUnit role;

    public sPubInfo(bool flag)
    {
        kind = 0;
        WarriorID = 0;
        // The end time starts at the current server time read from the GData singleton.
        EndingTime = Singleton<GData>.Inst.ServerDateTime;
        Feeling = 0;
        GetGift = false;
        role = new RoleInfoUnit.SRoleInfoUnit();
    }
}
