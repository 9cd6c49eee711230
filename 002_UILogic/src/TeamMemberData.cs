/// <summary>
/// One team member as RecMsg_Team reads it; ID 0 marks an empty place.
/// </summary>
public class TeamMemberData
{
    public ushort Level;
    public ECampKind Camp;
    public string HeroName;
    public uint ID;
    public int Idx;
    public byte Online;
    public string SceneName;
}
