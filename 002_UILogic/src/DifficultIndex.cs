/// <summary>
/// Treasure difficulties, valued as ETreasureDifficult.
/// </summary>
public enum DifficultIndex
{
    Normal = 2,
}
