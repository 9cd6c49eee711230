/// <summary>
/// NONE is 0 and so the default, and REGISTRATION is 1.
/// </summary>
public enum ePushNotifyKind
{
    NONE,
    REGISTRATION,
}
