/// <summary>
/// Client message numbers: main message groups and the attack-city sub messages.
/// </summary>
public static class ClientMain
{
    public enum EMsgSC_Big
    {
        AttackCity,
    }

    public enum EMsgSC_AttackCity
    {
        AttackCity,
        GetNowAttackCity,
    }
}
