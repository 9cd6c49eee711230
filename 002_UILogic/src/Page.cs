public enum Page
{
    Formation,
    Main,
    Formation_List,
    Formation_LvUp,
}
