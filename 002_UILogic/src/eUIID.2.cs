// Named .2.cs: the compiler reads file names without case, and the other-case twin has the plain name.
public enum eUIID
{
    TownMain = 2,
    UI_Main = 2,
    UI002_Main = 2,
    UI_BagInventory = 71,
}
