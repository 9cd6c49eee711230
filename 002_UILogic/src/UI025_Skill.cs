/// <summary>
/// The kinds the skill pop-up (UGUIManager.eUGUI.UIPop_Skill, screen UI039_SkillShow) is opened
/// with as its first value: UI027_RoleSkill's inheritance opens it as Star, the plain skill hint.
/// </summary>
public class UI025_Skill
{
    public enum eUIPopSkill
    {
        Star,
    }
}
