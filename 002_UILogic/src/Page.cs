/// <summary>
/// Page numbers, each explicitly valued and not in numeric order: 13, 2, 29, 28.
/// </summary>
public enum Page
{
    Formation = 13,
    Main = 2,
    Formation_List = 29,
    Formation_LvUp = 28,
}
