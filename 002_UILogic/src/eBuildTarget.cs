/// <summary>
/// Each target's Order attribute (0 to 2) is separate from its int value (5, 9, 13).
/// </summary>
public enum eBuildTarget
{
    [EnumOrderAttribute(Order = 0)]
    StandaloneWindows = 5,
    [EnumOrderAttribute(Order = 1)]
    iOS = 9,
    [EnumOrderAttribute(Order = 2)]
    Android = 13
}
