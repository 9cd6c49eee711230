public enum PageIdx
{
    NewHandBook,
    Notice,
}
