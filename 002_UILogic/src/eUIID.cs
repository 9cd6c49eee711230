public enum eUIID
{
    TownMain,
    UI_Main = 2,
    UI002_Main = 2,
    UI_BagInventory = 71,
}
