/// <summary>
/// Has a single member, BELOW_TOP, which takes the default value 0.
/// </summary>
public enum EffectOrderType
{
    BELOW_TOP,
}
