public enum ePopupIndex
{
    Skill_ShowHint,
    SpecialSkill,
}
