/// <summary>
/// An empty class, so its instances carry no data of their own.
/// </summary>
public class EventContext
{
}
