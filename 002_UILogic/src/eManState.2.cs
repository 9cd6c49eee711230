// Named .2.cs: the compiler reads file names without case, and the other-case twin has the plain name.
public enum eManState
{
    MSTATE_FIGHT,
}
