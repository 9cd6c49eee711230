/// <summary>
/// Clean sets Name to empty, whereas default leaves it null.
/// </summary>
public struct sDupInformationMan
{
    public string Name;

    public void Clean()
    {
        Name = string.Empty;
    }
}
