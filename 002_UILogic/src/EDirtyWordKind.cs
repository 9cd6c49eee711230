/// <summary>
/// Has a single member, Same, which takes the default value 0.
/// </summary>
public enum EDirtyWordKind
{
    Same,
}
