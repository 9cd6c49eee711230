/// <summary>
/// Two kinds: JUMP_ATTACK_CAMP is 0 and JUMP_BACK_GUILD_HOME is 1.
/// </summary>
public enum EJumpPortalKind
{
    JUMP_ATTACK_CAMP,
    JUMP_BACK_GUILD_HOME,
}
