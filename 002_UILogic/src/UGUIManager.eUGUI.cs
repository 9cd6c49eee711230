public partial class UGUIManager
{
    /// <summary>
    /// Pop-up screens opened by number.
    /// </summary>
    public enum eUGUI
    {
        UIPop_Skill,
    }
}
