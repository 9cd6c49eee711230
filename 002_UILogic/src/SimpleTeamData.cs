/// <summary>
/// Data holder with public fields and no logic; both statuses are stored as plain ints.
/// </summary>
public class SimpleTeamData
{
    public ushort WarriorID;
    public byte EvoModule;
    public ushort Level;
    public string Area;
    public string CaptainName;
    public int Relation;
    public ushort SceneID;
    public int Status;
    public int TeamStatus;
}
