public partial class UGUIManager
{
    /// <summary>
    /// Pop-up screens opened by number: UIPop_Skill is UI039_SkillShow, which takes the three
    /// values UI027_RoleSkill opens it with (kind, skill number, skill level).
    /// </summary>
    public enum eUGUI
    {
        UIPop_Skill = 39,
    }
}
