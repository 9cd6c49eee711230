public enum EBattleChild
{
    ReqContinuousBattle,
    ReqCleanContinuousCount,
}
