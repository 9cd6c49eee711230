/// <summary>
/// UI (58) is the MsgNo paired with MsgType.PetRankUp for a PetSys handler.
/// </summary>
public enum MsgKind
{
    UI = 58,
}
