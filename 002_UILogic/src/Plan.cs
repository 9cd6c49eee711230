/// <summary>
/// Notification sent through NotifyManager to the plan watchers.
/// </summary>
public struct Plan
{
}
