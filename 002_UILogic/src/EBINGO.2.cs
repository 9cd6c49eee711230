// Named .2.cs: the compiler reads file names without case, and the other-case twin has the plain name.
public static class EBINGO
{
    public const int MAIN_ID = 49;
}
