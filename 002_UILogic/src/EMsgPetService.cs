/// <summary>
/// Sub number 1 under EGameSvr.PetService, routed to PetSys.RecMsg_Incubator in NetMsgTable.
/// </summary>
public enum EMsgPetService
{
    PetIncubatorCommand = 1,
}
