public enum MsgType
{
    PetRankUp,
}
