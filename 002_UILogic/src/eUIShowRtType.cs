/// <summary>
/// Three members numbered 0 to 2: RankUp_PetOrg, RankUp_PetNext and Evolution.
/// </summary>
public enum eUIShowRtType
{
    RankUp_PetOrg,
    RankUp_PetNext,
    Evolution,
}
