/// <summary>
/// Notice type. sendmsg_push_notify_info is fixed at 1, not 0.
/// </summary>
public enum eNtfType
{
    sendmsg_push_notify_info = 1,
}
