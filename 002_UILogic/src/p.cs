/// <summary>
/// Packet numbers of the attack-city requests.
/// </summary>
public static class p
{
    public enum C_PackID
    {
        E_ATTACK_CITY_NO = 45,
    }

    public enum C_AttackCity
    {
        E_NUMBERINFO_REQUEST = 1,
    }
}
