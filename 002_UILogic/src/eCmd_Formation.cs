public enum eCmd_Formation
{
    LockFormation,
}
