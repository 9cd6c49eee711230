public enum EMUISubMsgCmd
{
    SMSG_004_69,
    SMSG_004_21,
}
