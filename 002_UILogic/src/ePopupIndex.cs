/// <summary>
/// Popup numbers: Skill_ShowHint is 39 and SpecialSkill is 131.
/// </summary>
public enum ePopupIndex
{
    Skill_ShowHint = 39,
    SpecialSkill = 131,
}
