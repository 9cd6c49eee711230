public enum ItemKind
{
    Formation,
}
