public enum EditType
{
}
