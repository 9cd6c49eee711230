/// <summary>
/// Two members: eContestAtk is 0 and eTourneyAtk is 1.
/// </summary>
public enum eRoleCountConstant
{
    eContestAtk,
    eTourneyAtk,
}
