/// <summary>
/// Three members numbered 0 to 2: ShowFlag, MainTitle and SubTitle.
/// </summary>
public enum eLimitedProduct
{
    ShowFlag,
    MainTitle,
    SubTitle,
}
