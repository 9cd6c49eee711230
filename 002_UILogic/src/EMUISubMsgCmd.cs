/// <summary>
/// Sub numbers paired with PacketType.MAIN for two UI027_RoleSkill handlers in NetMsgTable.
/// </summary>
public enum EMUISubMsgCmd
{
    SMSG_004_69 = 69,
    SMSG_004_21 = 21,
}
