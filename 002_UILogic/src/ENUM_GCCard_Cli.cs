/// <summary>
/// GCCardmsg_LevelUp is 2 and GCCardmsg_Equip is 3; no member has the value 1.
/// </summary>
public enum ENUM_GCCard_Cli
{
    GCCardmsg_LevelUp = 2,
    GCCardmsg_Equip = 3,
}
