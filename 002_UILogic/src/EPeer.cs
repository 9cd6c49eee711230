/// <summary>
/// BattleChild (53) is the MsgNo paired with EBattleChild sub numbers in NetMsgTable.
/// </summary>
public static class EPeer
{
    public const int BattleChild = 53;
}
