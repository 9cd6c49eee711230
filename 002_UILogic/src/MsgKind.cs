public enum MsgKind
{
    UI,
}
