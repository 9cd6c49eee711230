public enum EUILocate
{
    Middle,
}
