/// <summary>
/// Player operation numbers 1 to 3: Formation, ChangeTeam, SetFormationUse.
/// </summary>
public enum PlayerOp
{
    Formation = 1,
    ChangeTeam = 2,
    SetFormationUse = 3,
}
