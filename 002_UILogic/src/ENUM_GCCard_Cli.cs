public enum ENUM_GCCard_Cli
{
    GCCardmsg_LevelUp,
    GCCardmsg_Equip,
}
