/// <summary>
/// Has a single member, FirstPurchase, which takes the default value 0.
/// </summary>
public enum EnumSwitch
{
    FirstPurchase,
}
