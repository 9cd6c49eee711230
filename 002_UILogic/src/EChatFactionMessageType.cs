/// <summary>
/// Has a single member, FactionRecruit, which takes the default value 0.
/// </summary>
public enum EChatFactionMessageType
{
    FactionRecruit,
}
