/// <summary>
/// A pet's evolution stages (sSavePet.Evolution): 0 the first, then Blue, from which the acquired
/// skill opens (UI148: "usable from the first evolution").
/// </summary>
public enum EPetEvolution
{
    Blue = 1,
}
