/// <summary>
/// Pairs an EUIAct with an int UID.
/// </summary>
public struct sUIEvent
{
    public EUIAct Action;
    public int UID;
}
