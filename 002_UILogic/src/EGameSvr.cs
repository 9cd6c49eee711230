public enum EGameSvr
{
    PetService,
}
