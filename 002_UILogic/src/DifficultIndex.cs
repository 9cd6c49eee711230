public enum DifficultIndex
{
    Normal,
}
