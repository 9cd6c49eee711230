/// <summary>
/// PetService (59) is the MsgNo paired with EMsgPetService.PetIncubatorCommand in NetMsgTable.
/// </summary>
public enum EGameSvr
{
    PetService = 59,
}
