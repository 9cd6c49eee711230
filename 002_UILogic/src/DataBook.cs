/// <summary>
/// Design-book indexes: the main-screen function slots.
/// </summary>
public static class DataBook
{
    public static class Tab_Func
    {
        public enum EFunc_Idx
        {
            eFunc_Idx33 = 33,
        }
    }
}
