public enum eGoodPage
{
    RoleInfo,
    RoleSkill,
}
