/// <summary>
/// PetRankUp (1) forms slot [58, 1] with MsgKind.UI, handled by PetSys.RecMsg_Reinforce.
/// </summary>
public enum MsgType
{
    PetRankUp = 1,
}
