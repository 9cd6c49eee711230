/// <summary>
/// Item detail kinds; GData names the celebration kinds through an alias.
/// </summary>
public static class CItemDetails
{
    public enum eCelebrationType
    {
    }
}
