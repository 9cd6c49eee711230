/// <summary>
/// Client message numbers: main message groups and the attack-city sub messages.
/// </summary>
public static class ClientMain
{
    public enum EMsgSC_Big
    {
        AttackCity = 44,
    }

    public enum EMsgSC_AttackCity
    {
        AttackCity = 1,
        GetNowAttackCity = 2,
    }
}
