/// <summary>
/// Has no members, so any value it holds, including the default 0, is unnamed.
/// </summary>
public enum EItemCityGiftKind
{
}
