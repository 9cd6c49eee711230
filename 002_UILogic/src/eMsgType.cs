/// <summary>
/// SYSTEM is 0, and sendmsg_push_notify is fixed at 56.
/// </summary>
public enum eMsgType
{
    SYSTEM,
    sendmsg_push_notify = 56,
}
