public enum eResultID
{
    UPDATE_OK,
}
