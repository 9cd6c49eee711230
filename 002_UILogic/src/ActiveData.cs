/// <summary>
/// Holds one celebration activity entry. The constructor stores the given id and state, looks up
/// ActID through CelebrationActiveSys, and leaves mInfo and ActName unset until ReSetInfo supplies
/// a package. ReSetState only replaces the state.
/// </summary>
public class ActiveData
{
    public byte ID;

    public string ActName;

    public ushort ActID;

    public ActiveState State;

    public ActivePackage mInfo;

    public ActiveData(byte celID, ActiveState state)
    {
        this.ID = celID;
        this.ActID = Singleton<CelebrationActiveSys>.Inst.GetCelebrationByActID(celID);
        this.State = state;
        this.mInfo = null;
    }

    public void ReSetInfo(ActivePackage info)
    {
        this.mInfo = info;
        this.ActName = info.GetActName();
    }

    public void ReSetState(ActiveState state)
    {
        this.State = state;
    }
}
