/// <summary>
/// Contract for any type that can return an array of uint text IDs.
/// </summary>
public interface GetAllTextID
{
    uint[] GetAllTextID();
}
