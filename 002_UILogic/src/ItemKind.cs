/// <summary>
/// Item kinds FormationSys picks from the bag, numbered as Item_C's Kind (ItemSys.eItemKind).
/// </summary>
public enum ItemKind
{
    /// <summary>A formation book (ItemSys.eItemKind.FormationBook_151).</summary>
    Formation = 151,
}
