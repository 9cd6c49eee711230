/// <summary>
/// Single member LimitedProduct, which is 0 and therefore the default value.
/// </summary>
public enum eCashFlowKind
{
    LimitedProduct,
}
