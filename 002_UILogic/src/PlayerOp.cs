public enum PlayerOp
{
    Formation,
    ChangeTeam,
    SetFormationUse,
}
