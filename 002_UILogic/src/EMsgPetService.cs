public enum EMsgPetService
{
    PetIncubatorCommand,
}
