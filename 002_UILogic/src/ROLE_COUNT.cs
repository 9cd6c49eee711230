/// <summary>
/// Role count kinds; BOSS_ADD_HP is the sole member, implicitly 0.
/// </summary>
public enum ROLE_COUNT
{
    BOSS_ADD_HP,
}
