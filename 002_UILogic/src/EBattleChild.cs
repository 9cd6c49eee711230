/// <summary>
/// Sub numbers under EPeer.BattleChild; only ReqCleanContinuousCount (2) gets a handler in
/// NetMsgTable.
/// </summary>
public enum EBattleChild
{
    ReqContinuousBattle = 1,
    ReqCleanContinuousCount = 2,
}
