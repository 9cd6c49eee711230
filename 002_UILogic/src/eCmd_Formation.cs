/// <summary>
/// Formation command. LockFormation is fixed at 1, so 0 has no name.
/// </summary>
public enum eCmd_Formation
{
    LockFormation = 1,
}
