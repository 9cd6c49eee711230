/// <summary>
/// Pet operations: the reinforce requests.
/// </summary>
public static class PetOp
{
    public enum ReinforceType
    {
        RankUp,
        Evolution,
    }
}
